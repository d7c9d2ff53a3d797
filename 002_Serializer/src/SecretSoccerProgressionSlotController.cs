using UnityEngine;
using UnityEngine.UI;


public class SecretSoccerProgressionSlotController : MonoBehaviour
{
    /// <summary>
    /// Subscribes in Start and OnEnable and unsubscribes in OnDisable, so it listens again
    /// after being disabled and enabled again.
    /// </summary>
    private void OnEnable()
    {
        SubscribeToGameModeMenuEvents(true);
    }


    private void Start()
    {
        SubscribeToGameModeMenuEvents(true);
        RefreshSlots();
    }


    private void OnDisable()
    {
        SubscribeToGameModeMenuEvents(false);
    }


    /// <summary>
    /// Subscribe or unsubscribe to the GameMode menu events
    /// </summary>
    private void SubscribeToGameModeMenuEvents(bool subscribe)
    {
        var secretSoccerPage = GetComponentInParent<SuperSoccerModeMenu>();

        if (secretSoccerPage != null)
        {
            // Removing first keeps repeated calls from adding the handler twice.
            secretSoccerPage.OnGameModeMenuEvent -= OnGameModeMenuEvent;
            if (subscribe)
            {
                secretSoccerPage.OnGameModeMenuEvent += OnGameModeMenuEvent;
            }
        }
    }

    /// <summary>
    /// Refresh info when GameModeMenu event is called
    /// </summary>
    private void OnGameModeMenuEvent()
    {
        RefreshSlots();
    }

    /// <summary>
    /// Show filled slots, based on current Secret Soccer progression
    /// </summary>
    private void RefreshSlots()
    {
        int slotsCount = SingletonBase<GameManager>.Instance.PlayerData.superSoccerStreak;

        var slots = this.GetComponentsInChildren<ProgressionSlot>();
        for (int i = 0; i < slots.Length; i++)
        {
            // The first superSoccerStreak slots in hierarchy order are filled; a streak of zero or
            // less leaves all of them empty.
            slots[i].IsSlotEnabled = (i + 1) <= slotsCount; 
        }
    }
}
