/*
 * Base for bool assets: subclasses supply getValue, and callers read GetValue, which negates the
 * result when Invert is set.
 */
using UnityEngine;

public abstract class ScriptableBoolValue : ScriptableVariable
{
    [SerializeField] private bool Invert;

    protected abstract bool getValue();
    
    public bool GetValue()
    {
        if (Invert)
        {
            return !getValue();
        }

        return getValue();
    }
}
