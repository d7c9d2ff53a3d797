/// <summary>
/// Orders five rarity tiers, from Common at zero up to Legendary at four.
/// </summary>
public enum Rarity
{
    Common,
    SemiCommon,
    Rare,
    Epic,
    Legendary
}
