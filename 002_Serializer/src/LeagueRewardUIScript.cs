using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward shown in the league's reward lists (coins, tickets, upgrade points...): its amount,
/// and a second value that a kind of reward may need (-1 for none).
/// </summary>
public class LeagueRewardUIScript : MonoBehaviour
{
    [SerializeField]
    private Text _amountText;

    public virtual void Setup(int param1, int param2 = -1)
    {
        _amountText.text = param1.ToString();
    }
}
