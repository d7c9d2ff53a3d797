/*
 * Bool asset whose value comes from the remote settings manager's GetBool for the configured
 * string key, passing false.
 */
using static DatabaseVariables;
using UnityEngine;

[CreateAssetMenu(fileName = "RemoteBool", menuName = "ScriptableVariables/RemoteVariables/Bool")]
public class RemoteScriptableBool : ScriptableBoolValue
{
    [SerializeField] private string key;

    protected override bool getValue()
    {
        return PribevikRemoteSettingsManager.Instance.GetBool(key, false);
    }
}
