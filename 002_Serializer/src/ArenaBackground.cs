using UnityEngine;

/// <summary>
/// The root of an arena's background (stadium, crowd), loaded beside the arena by
/// FootballScene.LoadLevelBackground; a LAN client mirrors it.
/// </summary>
public class ArenaBackground : MonoBehaviour
{
}
