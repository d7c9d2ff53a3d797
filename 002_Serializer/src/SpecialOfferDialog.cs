/*
 * A queued dialog for a special offer. Show places the offer's GameObject in the offer area,
 * writes the price, stores the yes and no callbacks and queues the dialog with DialogManager.
 * Clicks on child BooleanDialogButtons go through OnBooleanButtonOnClick, which runs the matching
 * callback and closes the dialog. The back button is handled as a "no".
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferDialog : Dialog<SpecialOfferDialog>
{
    #region Events

    public delegate void OnClickYes();
    public delegate void OnClickNo();

    #endregion

    #region Serialized Fields

    [SerializeField]
    private GameObject SpecialOfferArea;

    [SerializeField]
    private Text PriceText;

    #endregion

    #region Private Fields

    private SKUEnum _sku;

    #endregion

    #region Private Callbacks

    private OnClickYes DoOnClickYes;
    private OnClickNo DoOnClickNo;

    #endregion

    #region Public Methods

    public void Show(GameObject specialOfferObject, SKUEnum sku, OnClickYes onYes, OnClickNo onNo, string price)
    {
        // SetParent with false keeps the object's local layout, and zeroing offsetMin and
        // offsetMax makes the RectTransform fill its anchor area. This requires the object to have
        // a RectTransform.
        specialOfferObject.transform.SetParent(SpecialOfferArea.transform, false);
        specialOfferObject.transform.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        specialOfferObject.GetComponent<RectTransform>().offsetMax = new Vector2(0.0f, 0.0f);
        specialOfferObject.GetComponent<RectTransform>().offsetMin = new Vector2(0.0f, 0.0f);
        SubscribeToButtons(true);
        DoOnClickYes = onYes;
        DoOnClickNo = onNo;
        _sku = sku;
        PriceText.text = price;

        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Always removes the handler first, so repeated subscribe calls attach it only once per
    /// button; passing false only removes it.
    /// </summary>
    private void SubscribeToButtons(bool subscribe)
    {
        BooleanDialogButton[] buttons = GetComponentsInChildren<BooleanDialogButton>();

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].OnBooleanDialogButtonOnClick -= OnBooleanButtonOnClick;

            if (subscribe)
            {
                buttons[i].OnBooleanDialogButtonOnClick += OnBooleanButtonOnClick;
            }
        }
    }

    protected void OnBooleanButtonOnClick(bool buttonValue)
    {
        if (buttonValue)
        {
            if (DoOnClickYes != null)
            {
                DoOnClickYes();
            }
        }
        else
        {
            if (DoOnClickNo != null)
            {
                DoOnClickNo();
            }
        }

        SingletonBase<DialogManager>.Instance.CloseDialog();
    }

    /// <summary>
    /// Unhooks the button events before the base class tears the dialog down.
    /// </summary>
    protected override void DestroyDialog()
    {
        SubscribeToButtons(false);
        base.DestroyDialog();
    }

    public override void CloseDialogWithBackButton()
    {
        OnBooleanButtonOnClick(false);
    }

    #endregion

}
