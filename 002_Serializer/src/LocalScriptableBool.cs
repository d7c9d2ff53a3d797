/*
 * Bool asset whose value is the game flag stored under the chosen VariableFlag key in GameManager.
 */
using static DatabaseVariables;
using UnityEngine;

[CreateAssetMenu(fileName = "LocalBool", menuName = "ScriptableVariables/LocalVariables/Bool")]
public class LocalScriptableBool : ScriptableBoolValue
{
    [SerializeField] private VariableFlag key;

    protected override bool getValue()
    {
        return GameManager.Instance.GetFlag(key);
    }
}
