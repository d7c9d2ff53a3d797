/*
 * Empty common base type for the scriptable variable assets, such as ScriptableBoolValue.
 */
using UnityEngine;

public class ScriptableVariable : ScriptableObject
{
}
