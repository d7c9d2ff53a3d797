using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Animator each time the object is enabled.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuSlider : MonoBehaviour {

    Animator myAnimator;
    bool visible; //the menu has been toggled on or off

    void OnEnable() {
        myAnimator = GetComponent<Animator>();
    }

    public void Toggle() {

        
        
    }



}
