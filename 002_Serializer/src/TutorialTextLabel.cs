/*
 * Sets a UI Text to a configured string when a matching tutorial event starts. Start builds a
 * lookup from the serialized pairs of event name and text. OnTutorialEventStartAction replaces the
 * Text component's text only when the event name is in that lookup, and leaves the text unchanged
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialTextLabel : TutorialElement
{
    [SerializeField]
    private TextTutorialEntry[] _textEntries;

    private Dictionary<string, string> _tutorialTexts = new Dictionary<string, string>();

    protected override IEnumerator Start()
    {
        base.Start();

        CreateTutorialTextDict();

        yield return null;
    }

    private void CreateTutorialTextDict()
    {
        for (int i = 0; i < _textEntries.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so each entry's event name must be unique.
            _tutorialTexts.Add(_textEntries[i].EventName, _textEntries[i].TutorialText);
        }
    }

    public override void OnTutorialEventStartAction(string eventName)
    {
        if (_tutorialTexts.ContainsKey(eventName))
            GetComponent<Text>().text = _tutorialTexts[eventName];
    }

    [System.Serializable]
    private struct TextTutorialEntry
    {
        [SerializeField]
        private string _eventName;

        [SerializeField]
        private string _text;

        public string EventName { get { return _eventName; } }
        public string TutorialText { get { return _text; } }
    }
    
}
