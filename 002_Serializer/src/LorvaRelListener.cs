using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Unity Event System: Add this script to an object to call a function from the inspector.
/// This approach has the advantage of the editing the function in the Inspector the same way as an
/// Unity UI or Button implementation.
///
/// This class is an event listener and should only be setup to listen for events.
/// 
/// </summary>
public class LorvaRelListener : MonoBehaviour , ILorvaRelObserver {

	[SerializeField]
	string _eventName;

	[SerializeField]
	UnityEvent _OnEventHappened;


	#region UnityMonoBehaviors
	//-----------------------------------------------------------------------------
	void OnEnable()
	{
		// Registration follows the enabled state, so a disabled object gets no events; _eventName
		// should not change while enabled or removal will use a different name.
		LorvaRelManager<DDSportsEventManager>.AddObserver(this, _eventName);
	}
	//-----------------------------------------------------------------------------
	void OnDisable()
	{
		LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, _eventName);
	}
	#endregion
	//-----------------------------------------------------------------------------
	public void EventHappened(LorvaRel se)
	{
		// The event argument is ignored; listeners set in the inspector get no data.
		_OnEventHappened.Invoke();
	}

	//-----------------------------------------------------------------------------
	public string ObserverId()
	{
		// The GameObject name is the observer id, so objects with the same name share one id.
		return this.gameObject.name;
	}

}
