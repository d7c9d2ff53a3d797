/// <summary>
/// Lists fifteen language codes; EN is first, so it is the default zero value.
/// </summary>
public enum LanguageType
{
    EN,
    FR,
    CN,
    TW,
    DA,
    DE,
    ITA,
    JPN,
    KOR,
    PL,
    PTBR,
    RU,
    ES,
    TR,
    VI
}
