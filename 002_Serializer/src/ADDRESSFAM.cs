/// <summary>
/// Names the two IP address families as enum values, IPv4 and IPv6.
/// </summary>
public enum ADDRESSFAM
{
    IPv4,
    IPv6
}
