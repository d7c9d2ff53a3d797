/// <summary>
/// List of IAP-Related events
/// </summary>
public enum DDSportsEvents
{
    /// <summary>
    /// Members have no explicit numbers, so each value is its position counting from zero:
    /// Feel_Good is 0 and ResumeCounters is 26, and inserting a member shifts every later value.
    /// </summary>
    Feel_Good,
    Game_Won_Against_AI,
    Game_Lost_Against_AI,
    Saw_Car_For_First_Time,
    Special_Offer,
    BuyItem,
    Saw_AI_Car,
    Car_Unlocked,
    ItemBought,
    IAPTimeEnded,
    Level_Unlocked,
    Level_Gained,
    MaxTickets_Gained,
    Car_Gained,
    Upgrade_Points_Gained,
    Car_Skin_Gained,
    Car_Outfit_Gained,
    Car_Unlocked_Directly,
    Level_Unlocked_Directly,
    FTUE,
    Navigate,
    Show_Special_Offer_Dialog,
    Car_Spawned,
    Store_Answered,
    FreeSpinsUpdated,
    HoldCounters,
    ResumeCounters
}
