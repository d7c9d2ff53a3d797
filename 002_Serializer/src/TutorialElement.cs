using System.Collections;
using UnityEngine;

/// <summary>
/// A part of the screen that changes with the tutorial: while enabled, each of its tutorial events
/// that fires is passed to OnTutorialEventStartAction.
/// </summary>
public class TutorialElement : MonoBehaviour, ILorvaRelObserver
{
	[SerializeField]
	private string[] _tutorialEvents = new string[0];

	protected virtual void OnEnable()
	{
		for (int i = 0; i < _tutorialEvents.Length; i++)
		{
			LorvaRelManager<DDSportsEventManager>.AddObserver(this, _tutorialEvents[i]);
		}
	}

	protected virtual void OnDisable()
	{
		for (int i = 0; i < _tutorialEvents.Length; i++)
		{
			LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, _tutorialEvents[i]);
		}
	}

	protected virtual IEnumerator Start()
	{
		yield return null;
	}

	public virtual void OnTutorialEventStartAction(string eventName)
	{
	}

	public void EventHappened(LorvaRel se)
	{
		OnTutorialEventStartAction(se.EventName);
	}

	public string ObserverId()
	{
		return "TutorialElement " + gameObject.name;
	}
}
