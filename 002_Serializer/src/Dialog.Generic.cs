/*
 * Adds no members; the constraint makes T the deriving dialog type.
 */
using UnityEngine;

public abstract class Dialog<T> : Dialog where T : Dialog<T>
{
}
