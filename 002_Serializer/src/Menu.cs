using UnityEngine;


/// <summary>
/// Self-referencing generic so each subclass names its own type; the non-generic base allows
/// handling all menus together.
/// </summary>
public abstract class Menu<T> : Menu where T : Menu<T>
{
}

public abstract class Menu : MonoBehaviour
{
}
