/*
 * Shows the opponent's name in a Text. It reads the stored string once at Start, treating null as
 * empty, and refreshes it whenever an OpponentNameChanged event arrives while the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentName : MonoBehaviour, ILorvaRelObserver
{
    [SerializeField]
    private Text opponentNameText;

    private void Start()
    {
        string opponentNameString = GameManager.Instance.GetString(DatabaseVariables.VariableString.OpponentName);

        if (opponentNameString == null)
            opponentNameString = "";

        opponentNameText.text = opponentNameString;
    }

    private void OnEnable()
    {
        // Registration lasts only while enabled, so a name change made while disabled is not shown
        // until a later event.
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, "OpponentNameChanged");
    }

    private void OnDisable()
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, "OpponentNameChanged");
    }

    public void EventHappened(LorvaRel se)
    {
        if(se.EventName == "OpponentNameChanged")
        {
            opponentNameText.text = GameManager.Instance.GetString(DatabaseVariables.VariableString.OpponentName);
        }
    }

    public string ObserverId()
    {
        return "OpponentNameScript";
    }
}
