using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A progress slot that swaps between full and empty sprites whenever it is enabled or disabled.
/// </summary>
public class ProgressionSlot : MonoBehaviour
{
   
    /// <summary>
    /// Sets to true when the slot is unlocked
    /// </summary>
    public bool IsSlotEnabled
    {
        get
        {
            return _isSlotEnabled;
        }
        // Setting the value also refreshes the Image on the same GameObject, so that component is
        // required.
        set
        {
            _isSlotEnabled = value;
            UpdateSlotVisuals();
        }
    }


    [SerializeField]
    private Sprite _fullSlotSprite;

    [SerializeField]
    private Sprite _emptySlotSprite;

    private bool _isSlotEnabled;

    private void UpdateSlotVisuals()
    {
        // Set image based on IsSlotEnabled
        this.GetComponent<Image>().sprite = 
            _isSlotEnabled ? 
            _fullSlotSprite : _emptySlotSprite;      

    }


}
