/// <summary>
/// Each member names an action a promotional panel parameter triggers.
/// </summary>
public enum BobbleheadParameterType
{
    none,       //default
    url,        //platform agnostic
    urlPlatformSpecific,    //platform specific
    DACrosspromo,
    ARCrosspromo,
    Facebook,
    WhatsNew,
    Navigate
}
