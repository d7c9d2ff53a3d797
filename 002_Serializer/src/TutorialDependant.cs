/*
 * Removes this component once the named tutorial is done. On enable it destroys itself if the
 * player data already lists the tutorial as completed. Otherwise it observes events under that
 * name and destroys itself when one arrives.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialDependant : MonoBehaviour, ILorvaRelObserver
{

    [SerializeField]
    private string _tutorialName;

    private void OnEnable()
    {
        IsTutorialCompleted();
    }

    private void OnDisable()
    {
        SubscribeToTutorialEvents(false);
    }

    private void SubscribeToTutorialEvents(bool subscribe)
    {
        // Removing first keeps repeated enables from adding a second observer.
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, _tutorialName);
        if (subscribe)
            LorvaRelManager<DDSportsEventManager>.AddObserver(this, _tutorialName);
    }

    private void IsTutorialCompleted()
    {

        if (GameManager.Instance.PlayerData.CompletedTutorials.Contains(_tutorialName))
        {
            Destroy(this);
        }
        else
            SubscribeToTutorialEvents(true);
    }

    public void EventHappened(LorvaRel se)
    {
        if(se.EventName == _tutorialName)
            Destroy(this);
    }

    public string ObserverId()
    {
        return "Tutorial Dependant: " + gameObject.name;
    }
}
