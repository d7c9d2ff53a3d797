using UnityEngine;

/// <summary>
/// Component holding a private SportsNode reference; it defines no behaviour.
/// </summary>
public class NodeEditorHelper : MonoBehaviour {

    SportsNode node;
}
