/*
 * On each enable, deactivates its own GameObject when the running platform is in the list;
 * otherwise the object stays active.
 */
using UnityEngine;

public class DisableGameObjectOnPlatform : MonoBehaviour
{
    [SerializeField]
    private RuntimePlatform[] _platformToDisableOn;

    void OnEnable()
    {
        bool result = true;
        for (int i = 0; i < _platformToDisableOn.Length; i++)
        {
            if (_platformToDisableOn[i] == Application.platform)
            {
                result = false;
                break;
            }
        }
        gameObject.SetActive(result);
    }
}
