/// <summary>
/// Names three reward kinds: coins, energy or a random new skin part.
/// </summary>
public enum RewardType
{
    Coin,
    Energy,
    RandomNewSkinPart
}
