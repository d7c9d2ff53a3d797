/*
 * Shows a list of localized messages in a tutorial bubble one at a time and then marks the
 * component completed. Setup subscribes to the bubble controller's message-complete event, and
 * Start writes the first message. Each completion moves to the next index, waiting one second
 * before writing it. After the last message, IsCompleted is set at once, or after _waitToComplete
 * seconds if that is positive. Release unsubscribes and resets the index to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialBubbleTutorialComponent : TutorialComponent
{

    [SerializeField]
    private string[] _messages;
    [SerializeField]
    private float _waitToComplete;

    private int _currentMessage;

    [SerializeField]
    private TutorialBubbleController _tutorialBubbleController;

    public override void SetupTutorialComponent()
    {
        SubscribeToTutorialBubble(true);
    }

    public override void StartTutorialComponent()
    {
        ProcessMessage();
    }

    public override void ReleaseTutorialComponent()
    {
        SubscribeToTutorialBubble(false);
        _currentMessage = 0;
    }

    private void SubscribeToTutorialBubble(bool subscribe)
    {
        // Removing first means a repeated subscribe cannot register the handler twice.
        _tutorialBubbleController.OnMessageComplete -= OnMessageComplete;
        if (subscribe)
            _tutorialBubbleController.OnMessageComplete += OnMessageComplete;
    }

    private void ProcessMessage()
    {
        _tutorialBubbleController.WriteText(LocalizationManager.Instance.GetString(_messages[_currentMessage]));
    }

    private void OnMessageComplete()
    {
        _currentMessage++;

        if (_currentMessage >= _messages.Length)
        {
            if (_waitToComplete > 0)
                StartCoroutine(WaitToComplete());
            else
                IsCompleted = true;
        }
        else
            StartCoroutine(WaitToWrite());
    }

    private IEnumerator WaitToComplete()
    {
        yield return new WaitForSeconds(_waitToComplete);
        IsCompleted = true;
    }

    private IEnumerator WaitToWrite()
    {
        yield return new WaitForSeconds(1f);
        ProcessMessage();
    }
}
