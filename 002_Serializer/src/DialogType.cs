/// <summary>
/// Lists dialog kinds: energy and coin purchases, customization and settings.
/// </summary>
public enum DialogType
{
    EnergyIAP,
    CoinIAP,
    Player1Customization,
    GeneralSettings,
    LanguageSettings
}
