/*
 * Bool asset that combines other bool assets and is true only when every listed value is true.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ScriptableAnd", menuName = "ScriptableVariables/Functions/And")]
public class ScriptableFunctionAnd : ScriptableBoolValue
{
    [SerializeField] private List<ScriptableBoolValue> ValuesToAnd;
    protected override bool getValue()
    {
        // A null or empty list gives false; otherwise each value is compared to the first, so
        // [true, false] returns false at index 1 and [false, false] falls through to false.
        if(ValuesToAnd==null || ValuesToAnd.Count == 0) return false;

        bool firstValue = ValuesToAnd[0].GetValue();
        
        for (int i = 0; i < ValuesToAnd.Count; i++)
        {
            if (ValuesToAnd[i].GetValue() != firstValue)
            {
                return false;
            }
        }

        if (firstValue) return true;
        
        return false;

    }
}
