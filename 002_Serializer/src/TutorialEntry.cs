/*
 * Serializable inspector data that pairs a trigger event name with a list of tutorial event names,
 * both exposed through read-only getters.
 */
using UnityEngine;

[System.Serializable]
public struct TutorialEntry 
{
    [SerializeField]
    private string _triggerEvent;

    [SerializeField]
    private string[] _tutorialEvents;

    public string TriggeringLorvaRel
    {
        get
        {
            return _triggerEvent;
        }
    }

    public string[] TutorialEvents
    {
        get
        {
            return _tutorialEvents;
        }
    }
}
