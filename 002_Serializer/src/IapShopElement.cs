/*
 * Base shop element whose enable and disable hooks do nothing unless overridden.
 */
using UnityEngine;

public class IapShopElement : MonoBehaviour
{

    public virtual void EnableIAPShopElement()
    {

    }
    public virtual void DisableIAPShopElement()
    {

    }
}
