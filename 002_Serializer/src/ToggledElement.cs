/*
 * Shows or hides its GameObject from the bool passed to ToggleElement.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggledElement : MonoBehaviour {
    public void ToggleElement(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
