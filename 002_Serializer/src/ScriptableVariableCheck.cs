/*
 * At Start, reads the assigned bool asset once and invokes OnTrue or OnFalse to match. With no
 * asset assigned neither fires, and later changes to the value are not observed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;

public class ScriptableVariableCheck : MonoBehaviour
{
    [SerializeField]
    private ScriptableBoolValue ValueToCheck;

    [SerializeField]
    private UnityEvent OnTrue;
    [SerializeField]
    private UnityEvent OnFalse;

    private void Start()
    {
        if(this.ValueToCheck != null)
        {
            if (this.ValueToCheck.GetValue())
            {
                this.OnTrue.Invoke();
            }
            else
            {
                this.OnFalse.Invoke();
            }
        }
    }
}
