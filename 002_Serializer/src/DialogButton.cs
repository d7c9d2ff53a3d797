/*
 * Opens one dialog per press: the serialized dialog type picks which dialog is fetched from the
 * DialogManager singleton and shown, with fixed arguments for some types.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Opens the assigned dialog when the assigned UI button is pressed.
/// </summary>
public class DialogButton : MonoBehaviour {

    [SerializeField] private DialogType _dialogType;

    private UnityEngine.Events.UnityAction _onClickAction;

    private void OnEnable()
    {
        // The listener is created once and kept, so OnDisable removes the same delegate instance
        // that OnEnable added; a fresh lambda each time would not match in RemoveListener.
        if (_onClickAction == null)
        {
            _onClickAction = () => { GetDialog(); };
        }

        GetComponent<Button>().onClick.AddListener(_onClickAction);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(_onClickAction);
    }

    private void GetDialog()
    {
        switch (_dialogType)
        {
            case DialogType.EnergyIAP:
                SingletonBase<DialogManager>.Instance.GetDialog<EnergyIAPDialog>().Show("ResourceBar");
                break;

            case DialogType.CoinIAP:
                SingletonBase<DialogManager>.Instance.GetDialog<CoinPackDialog>().Show();
                break;
            
            // Customization always opens for CarID.formula with the flag set to true.
            case DialogType.Player1Customization:
                
                SingletonBase<DialogManager>.Instance.GetDialog<CustomizeSkinDialog>().Show(CarID.formula,true);
                break;
            
            case DialogType.GeneralSettings:
                SingletonBase<DialogManager>.Instance.GetDialog<GeneralSettingsDialog>().Show();
                break;
            case DialogType.LanguageSettings:
                SingletonBase<DialogManager>.Instance.GetDialog<LanguageSettingsDialog>().Show();
                break;
            // Any other dialog type does nothing on press.
            default:
                break;

        }
    }
}
