/*
 * Scores a goal when an object tagged "Football" enters this trigger while the goal is enabled, by
 * raising the static OnGoalEvent with this goal's configured player. While the component is
 * enabled it is registered with DDSportsEventManager for two gameplay events, and EventHappened
 * sets _isGoalEnabled when one of them arrives. The events are picked crosswise: a goal set to
 * Player1 listens to the Player2 enable and disable events, and any other player value listens to
 * the Player1 ones.
 */
using UnityEngine;

public class Goal : MonoBehaviour, ILorvaRelObserver
{
    public delegate void DoOnGoalEvent(PlayerType player);
    /// <summary>
    /// Starts with an empty delegate, so raising it with no subscribers does not throw.
    /// </summary>
    public static event DoOnGoalEvent OnGoalEvent = delegate { };

    [SerializeField]
    private PlayerType _player;
    [SerializeField]
    bool _isGoalEnabled = true;

    private void OnEnable()
    {
        SubscribeToGameplayEvents(true);
    }

    private void OnDisable()
    {
        SubscribeToGameplayEvents(false);
    }

    private void SubscribeToGameplayEvents(bool subscribe)
    {
        DDSportsGameplayEvents enableGoal = _player == PlayerType.Player1 ? DDSportsGameplayEvents.EnableGoalForPlayer2 : DDSportsGameplayEvents.EnableGoalForPlayer1;
        DDSportsGameplayEvents disableGoal = _player == PlayerType.Player1 ? DDSportsGameplayEvents.DisableGoalForPlayer2 : DDSportsGameplayEvents.DisableGoalForPlayer1;
        if (subscribe)
        {
            DDSportsEventManager.AddObserver(this, enableGoal);
            DDSportsEventManager.AddObserver(this, disableGoal);
        }
        else
        {
            DDSportsEventManager.RemoveObserver(this, enableGoal);
            DDSportsEventManager.RemoveObserver(this, disableGoal);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (_isGoalEnabled && other.CompareTag("Football"))
        {
            if (OnGoalEvent != null) {
                OnGoalEvent(_player);
            }   
        }
    }

    public void EventHappened(LorvaRel se)
    {
        DDSportsGameplayEvents enableGoal = _player == PlayerType.Player1 ? DDSportsGameplayEvents.EnableGoalForPlayer2 : DDSportsGameplayEvents.EnableGoalForPlayer1;
        DDSportsGameplayEvents disableGoal = _player == PlayerType.Player1 ? DDSportsGameplayEvents.DisableGoalForPlayer2 : DDSportsGameplayEvents.DisableGoalForPlayer1;

        // Events are matched by comparing the event name string with the enum member's name; any
        // other event leaves the flag unchanged.
        if (se.EventName == enableGoal.ToString())
        {
            _isGoalEnabled = true;
        }
        else if (se.EventName == disableGoal.ToString())
        {
            _isGoalEnabled = false;
        }
    }

    public string ObserverId()
    {
        return "Goal";
    }
}
