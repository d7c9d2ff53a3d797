/// <summary>
/// Declares event enums for a spinner, prize claims and offers, plus a static holder of enums that
/// name flag, string and int variables.
/// </summary>
public enum CalveViaSpinnerEvents
{
    Ignore = 0,
    UnlockByAd,
    Spin,
    Unlock
}

public enum CalveViaClaimPrizeEvents
{
    /// <summary>
    /// ClaimNone is -1, so ClaimPrize1 through ClaimPrize9 take 0 to 8 and ClaimAll takes 9.
    /// </summary>
    ClaimNone = -1,
    ClaimPrize1 = 0,
    ClaimPrize2 = 1,
    ClaimPrize3,
    ClaimPrize4,
    ClaimPrize5,
    ClaimPrize6,
    ClaimPrize7,
    ClaimPrize8,
    ClaimPrize9,
    ClaimAll
}

public enum CalveViaOfferEvents
{
    OfferChanged = 0,
    OfferOpened,
    OfferClosed,
    OfferAccepted,
    OfferDeclined,
}

public static class DatabaseVariables
{
    public enum VariableFlag
    {
        SuperSoccerOnly,
        UpdatedSaveFile
    }

    public enum VariableString
    {
        OpponentName, OpponentSkin, SeasonName
    }

    public enum VariableInt
    {
        RatingPrompted
    }
}
