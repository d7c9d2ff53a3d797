using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestInput : MonoBehaviour {
	private EventSystem _eventSystem;
	public Text inputName;
	
	void Awake()
	{
		_eventSystem = FindObjectOfType<EventSystem>();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Both the axis and the button are read by the same P2 horizontal name, so that name must
		// exist as a virtual button and as an axis in the input settings.
		inputName.text = "Axis: " + Input.GetAxis( GameUI.P2HorizontalVirtualAxisName ) + "\nButton:" + Input.GetButton( GameUI.P2HorizontalVirtualAxisName );
	}
}
