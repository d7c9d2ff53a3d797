/*
 * When no triggering event is set, uses another tutorial's name as the trigger before the base
 * enable runs.
 */
using Firebase.Analytics;
using UnityEngine;

public class TutorialDependedTutorial : Tutorial
{
    [SerializeField]
    private Tutorial _dependedTutorial;

    protected override void OnEnable()
    {
        if (_triggeringEvent.Length <= 0)
        {
            _triggeringEvent = _dependedTutorial.TutorialName;
        }
        
        base.OnEnable();
    }
}
