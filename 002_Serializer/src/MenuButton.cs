using UnityEngine;
using Utils;

public class MenuButton : MonoBehaviour {

    //will the button simply go to previous screen
    public bool isBackButton;

    //when not a backbutton, what menu it will transition
    public Menus targetMenu;

    //ref to the canvas' IMenuScreen
    private IMenuScreen parentScreen;

    

    /// <summary>
    /// Looked up in Start, so Transition called before Start, or with no IMenuScreen parent, hits a
    /// null reference.
    /// </summary>
    void Start() {
        //fetch reference 
        parentScreen = GetComponentInParent<IMenuScreen>();
        if(parentScreen == null) {
            Debug.LogError("IMenuScreen was not found. One of the MenuButton parents needs to have an IMenuScreen component");
        }
    }

    /// <summary>
    /// Meant to be wired to a Button's click; the back flag wins over the target menu.
    /// </summary>
    public void Transition() {
        if (isBackButton) {
            parentScreen.TransitionToPreviousScreen();
        } else {
            parentScreen.TransitionToNextScreen(targetMenu);
        }

        
    }
}
