/*
 * Shows a content text, a description text and an optional button action on a UI panel. Init and
 * setButtonDelegate store the values, and OnEnable pushes them into the Text components and wires
 * the button. OnDisable clears the action and all listeners, so texts set while the object is
 * enabled appear only on the next enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// Very bare functionality right now
public class Slider : MonoBehaviour
{
    public delegate void BtnDelegate();

    BtnDelegate btnDelegate = null;

    public GameObject contentTextObj;
    public GameObject descriptionTextObj;
    public GameObject buttonObj;

    //~ Member variables ------------------------------------------------------
    private string content;
    private string description;

    // Use this for initialization
    void OnEnable()
    {
        if (contentTextObj != null)
            contentTextObj.GetComponent<Text>().text = content;

        if (descriptionTextObj != null)
            descriptionTextObj.GetComponent<Text>().text = description;

        if (buttonObj != null && btnDelegate != null)
        {
            var button = buttonObj.GetComponent<Button>();
            // The lambda reads the field at click time, so setButtonDelegate while enabled swaps
            // the action. That only works if a delegate was already present when this listener was
            // added.
            button.onClick.AddListener(
                () =>
                {
                    btnDelegate();
                });
        }
    }

    void OnDisable()
    {
        // After a disable, the next enable needs a fresh delegate from Init or setButtonDelegate.
        btnDelegate = null;
        if (buttonObj != null)
            buttonObj.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public void Init(string content = "", string description = "", BtnDelegate btnDelegate = null)
    {
        this.content = content;
        this.description = description;
        this.btnDelegate = btnDelegate;
    }

    public void setButtonDelegate(BtnDelegate btnDelegate)
    {
        this.btnDelegate = btnDelegate;
    }
}
