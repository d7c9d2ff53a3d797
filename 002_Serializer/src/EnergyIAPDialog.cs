/*
 * Fills the energy purchase dialog from the IAP info of the configured product. It tags the buy
 * and close buttons with where it was opened from, logs the opening to analytics, and queues
 * itself with the dialog manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyIAPDialog : Dialog<EnergyIAPDialog>
{
    [SerializeField] private Text IAPTitle;
    [SerializeField] private Text IAPText;
    [SerializeField] private SKUEnum EnergyProduct;
    [SerializeField] private IAPSlotDirectBuy DirectBuy;
    [SerializeField] private CloseSpecialOfferButton CloseBuy;

    public void Show(string location)
    {
        DirectBuy.Location = location;
        CloseBuy.Location = location;

        IAPInfo iapInfo = SingletonBase<NewIAPSetup.IAPManager>.Instance.GetIapInfo(EnergyProduct);

        IAPTitle.text = SingletonBase<LocalizationManager>.Instance.GetString(iapInfo.LocalizationKey);

        // Only the first content entry with positive energy sets the text; if none has any,
        // IAPText keeps whatever it held before.
        foreach (IAPContent content in iapInfo.ContentPackage)
        {
            if (content.Energy > 0)
            {
                IAPText.text = SingletonBase<LocalizationManager>.Instance.GetFormattedString("Get_x_energy_with_this_pack", content.Energy.ToString());
                break;
            }
        }

        SingletonBase<AnalyticsManager>.Instance.LogEventProduct(location, AnalyticsManager.ProductStateEnum.PurchaseOpened, EnergyProduct.ToString());
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }
}
