using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// this class will trigger the tut overlay from the back end, once.
/// </summary>
public class StartTutorial : MonoBehaviour
{
    [SerializeField]
    private string _tutorialName;

    IEnumerator Start()
    {
        // Waits one frame so listeners added in other Start methods are in place before the event
        // fires.
        yield return null;

        // Fires only if not yet done, then records it. Recording happens right after firing, not
        // when the tutorial ends.
        if(!SingletonBase<GameManager>.Instance.PlayerData.CompletedTutorials.Contains(_tutorialName))
        {
            LorvaRelManager<DDSportsEventManager>.AddGenericEvent(_tutorialName);
            SingletonBase<GameManager>.Instance.PlayerData.CompletedTutorials.Add(_tutorialName);
        }
    }
}
