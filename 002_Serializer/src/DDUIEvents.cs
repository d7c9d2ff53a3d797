/// <summary>
/// Single-member UI enum; ThemeChanged is its only value, zero.
/// </summary>
public enum DDUIEvents
{
    ThemeChanged
}
