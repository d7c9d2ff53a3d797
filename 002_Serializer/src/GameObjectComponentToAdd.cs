using UnityEngine;

/// <summary>
/// Empty component, added only so hand-built objects carry one script like the prefab path.
/// </summary>
public class GameObjectComponentToAdd : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
