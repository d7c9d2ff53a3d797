/*
 * Serializable reward entry holding a reward kind (coins, tickets or upgrade points), an amount
 * and a string parameter. All three are set in the inspector and exposed read-only through
 * properties.
 */
using UnityEngine;

[System.Serializable]
public class SportsNodeReward {

    #region Public Enums
    public enum RewardType
    {
        Coins, 
        Tickets,
        UpgradePoints
    }
    #endregion

    #region Public Properties
    public RewardType RType
    {
        get
        {
            return rType;
        }
    }

    public int Amount
    {
        get
        {
            return amount;
        }
    }

    public string Parameter
    {
        get { return parameter; }
    }
    #endregion
    #region Private Serialized Fields
    [SerializeField]
    private RewardType rType;
    [SerializeField]
    private int amount;
    [SerializeField]
    private string parameter;
    #endregion
}
