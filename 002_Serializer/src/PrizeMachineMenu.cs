using UnityEngine;

/// <summary>
/// Menu subclass with no members, passing itself as Menu's type argument.
/// </summary>
public class PrizeMachineMenu : Menu<PrizeMachineMenu>
{
}
