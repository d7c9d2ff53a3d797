using UnityEngine;

/// <summary>
/// Base for scroll view items; subclasses override Awake and Start.
/// </summary>
public class ScrollViewItem : MonoBehaviour {

	
	// Use this for initialization
	protected virtual void Awake() { 	}
	
	// Use this for initialization
	protected virtual void Start() {
	}

}
