using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Tutorials as a scene holds them: a Tutorial with a speech-bubble part, shown by the
// TutorialManager when its triggering event fires.
public class TutorialTests
{
    // A "FirstMatch" tutorial triggered by "MatchStart" that says one line in the bubble.
    static Text TutorialWithBubble()
    {
        var bubble = new GameObject("Bubble", typeof(Text)).AddComponent<TutorialBubbleController>();
        World.Set(bubble, "_text", bubble.GetComponent<Text>());

        var tutorialObject = new GameObject("Tutorial");
        tutorialObject.SetActive(false);
        Tutorial tutorial = tutorialObject.AddComponent<Tutorial>();
        World.Set(tutorial, "_tutorialName", "FirstMatch");
        World.Set(tutorial, "_triggeringEvent", "MatchStart");
        var part = new GameObject("Part").AddComponent<TutorialBubbleTutorialComponent>();
        part.transform.SetParent(tutorialObject.transform);
        World.Set(part, "_messages", new[] { "Score a goal!" });
        World.Set(part, "_tutorialBubbleController", bubble);
        tutorialObject.SetActive(true);
        return bubble.GetComponent<Text>();
    }

    [Fact]
    public void ATutorialShowsOnItsEventAndNotAgainOnceCompleted()
    {
        World.NewRun();
        // The managers start as the loader starts them.
        AnalyticsManagerV2.Instance.StartCoroutine(AnalyticsManagerV2.Instance.Init());
        TutorialManager.Instance.StartCoroutine(TutorialManager.Instance.Init());
        World.Frames(2);
        Text bubble = TutorialWithBubble();
        World.Frames(1);

        LorvaRelManager<DDSportsEventManager>.AddGenericEvent("MatchStart", null);
        World.Frames(60);

        Assert.Equal("Score a goal!", bubble.text);
        Assert.Contains("FirstMatch", GameManager.Instance.PlayerData.CompletedTutorials);

        Text again = TutorialWithBubble();
        World.Frames(1);
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent("MatchStart", null);
        World.Frames(60);

        Assert.True(string.IsNullOrEmpty(again.text));
    }
}
