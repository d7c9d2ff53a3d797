/*
 * Tracks tutorial objects by the event that triggers them, listens for those events and shows the
 * matching tutorial. Tutorials announce themselves through static events, and the manager
 * registers or unregisters them and observes their triggering events. On completion it records the
 * tutorial's name in player data, saves, and broadcasts the name as an event, so a tutorial whose
 * trigger is another tutorial's name follows on from it. Init must run before completed tutorials
 * are recognised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SingletonBase<TutorialManager>, ILorvaRelObserver
{
	private Dictionary<string, Tutorial> _tutorialEventsDict = new Dictionary<string, Tutorial>();
	private bool _isInitialised = false;

	private void OnEnable()
	{
		SubscribeToTutorialEvents(true);
	}

	private void OnDisable()
	{
		SubscribeToTutorialEvents(false);
	}

	/// <summary>
	/// Until this runs, IsTutorialShown reports false, so every tutorial that became available
	/// earlier was registered. This pass destroys the completed ones, waits a frame, then re-raises
	/// triggers that name completed tutorials so follow-on tutorials still appear.
	/// </summary>
	public IEnumerator Init()
	{
        _isInitialised = true;
        var tutorials = new List<Tutorial>(_tutorialEventsDict.Values);
		// Iterates backwards so RemoveAt does not shift unvisited entries.
		for(var index = tutorials.Count - 1; index >= 0; index--)
		{
			if (IsTutorialShown(tutorials[index].TutorialName))
			{
				var tutorial = tutorials[index];
                tutorials.RemoveAt(index);
				tutorial.DestroyTutorial();
				
			}
		}
        yield return null;
        for (int index = 0; index < tutorials.Count; index++)
        {
            if (!IsTutorialShown(tutorials[index].TutorialName) && IsTutorialShown(tutorials[index].TriggeringEvent))
                LorvaRelManager<DDSportsEventManager>.AddGenericEvent(tutorials[index].TriggeringEvent,null);
        }
	}

	/// <summary>
	/// Always unsubscribes first, so repeated enables never attach a handler twice.
	/// </summary>
	private void SubscribeToTutorialEvents(bool subscribe)
	{
		Tutorial.OnTutorialAvailable -= OnTutorialAvailable;
		Tutorial.OnTutorialUnavailable -= OnTutorialUnavailable;
		Tutorial.OnTutorialCompleted -= OnTutorialCompleted;
		Tutorial.OnTutorialDestroyed -= OnTutorialDestroyed;
		if (subscribe)
		{
			Tutorial.OnTutorialAvailable += OnTutorialAvailable;
			Tutorial.OnTutorialUnavailable += OnTutorialUnavailable;
			Tutorial.OnTutorialCompleted += OnTutorialCompleted;
			Tutorial.OnTutorialDestroyed += OnTutorialDestroyed;
		}
	}


	/// <summary>
	/// Only the first tutorial for a given triggering event is kept; later ones with the same
	/// trigger are ignored.
	/// </summary>
	private void AddTutorial(Tutorial tutorial)
	{
		if (!_tutorialEventsDict.ContainsKey(tutorial.TriggeringEvent))
		{
			_tutorialEventsDict.Add(tutorial.TriggeringEvent, tutorial);
			LorvaRelManager<DDSportsEventManager>.AddObserver(this, tutorial.TriggeringEvent);

			// The trigger is already a completed tutorial's name, so that event will not arrive
			// again; it is re-raised after 0.1 seconds.
			if (IsTutorialShown(tutorial.TriggeringEvent))
			{
				StartCoroutine(DelayedMessageRoutine(tutorial.TriggeringEvent, 0.1f));
			}
		}
	}

	private void RemoveTutorial(string triggeringEvent)
	{
		if (_tutorialEventsDict.ContainsKey(triggeringEvent))
		{
			_tutorialEventsDict.Remove(triggeringEvent);
			LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, triggeringEvent);
		}
	}


	/// <summary>
	/// Checks player data's completed list, which holds tutorial names; it is also called with
	/// triggering events to test chained tutorials.
	/// </summary>
	private bool IsTutorialShown(string tutorialName)
	{
        if (!_isInitialised)
            return false;
		return SingletonBase<GameManager>.Instance.PlayerData.CompletedTutorials.Contains(tutorialName);
	}

	public void EventHappened(LorvaRel se)
	{
		//this must be a tutorial message so pass it on
		if (_tutorialEventsDict.ContainsKey(se.EventName))
		{
			Debug.Log("TutorialManager contains tutorial for: " + se.EventName);
			_tutorialEventsDict[se.EventName].ShowTutorial();
		}
	}

	void OnTutorialAvailable(Tutorial tutorial)
	{
		if (IsTutorialShown(tutorial.TutorialName))
		{
			tutorial.DestroyTutorial();
		}
		else
		{
			AddTutorial(tutorial);
		}
	}

	void OnTutorialUnavailable(Tutorial tutorial)
	{
		RemoveTutorial(tutorial.TriggeringEvent);
	}

	void OnTutorialCompleted(Tutorial tutorial)
	{
        // Analytics are sent only the first time a tutorial is completed.
        if (!SingletonBase<GameManager>.Instance.PlayerData.CompletedTutorials.Contains(tutorial.TutorialName))
            SingletonBase<AnalyticsManagerV2>.Instance.TutorialStep(tutorial.TutorialName, tutorial.TutorialStep, (int)tutorial.TutorialGroup);
        
        SingletonBase<GameManager>.Instance.PlayerData.CompletedTutorials.Add(tutorial.TutorialName);
		SingletonBase<GameManager>.Instance.SaveGame();
		RemoveTutorial(tutorial.TriggeringEvent);
		// Broadcasting the name after removal lets a tutorial triggered by this one's name start.
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent(tutorial.TutorialName,null);
	}

	void OnTutorialDestroyed(Tutorial tutorial)
	{
		RemoveTutorial(tutorial.TriggeringEvent);
	}

    IEnumerator DelayedMessageRoutine(string msg, float time)
    {
        yield return new WaitForSeconds(time);

        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(msg, null);
    }

	public string ObserverId()
	{
		return "Tutorial Manager";
	}
}
