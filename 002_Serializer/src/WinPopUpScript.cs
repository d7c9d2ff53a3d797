/*
 * Win pop-up behaviour: while enabled it blocks the casino menu's buttons, and when disabled it
 * restores them and the side-bar buttons. Each frame it plays its Animator at 4x or normal speed
 * from the speedUp flag, and it shows a white flash with particles only for car or level wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPopUpScript : MonoBehaviour {
    public Button btn;

    public Button disableWhileActive;

    public bool speedUp;

    public CasinoMenu menu;

    public bool isCarOrLevel;

    public FlashWhite WhiteFlashScript;

    public GameObject uiParticleEffect;

    public void Update() {
        if (speedUp) {
            // Reapplied every frame, so a SpeedUp call takes effect on the next frame.
            GetComponent<Animator>().speed = 4.0f;
        } else {
            GetComponent<Animator>().speed = 1.0f;
        }
    }

    public void EnableButton() {
        btn.enabled = true;
    }

    public void DisableButton() {
        btn.enabled = false;
    }

    public void OnDisable() {
        this.menu.SetCasinoButtonsInteractable(true);
        this.menu.EnableSideBarButtons();
        // Leaves the button off, so a later showing needs EnableButton again.
        btn.enabled = false;
    }

    public void OnEnable() {
        this.menu.SetCasinoButtonsInteractable(false);       
    }

    public void SpeedUp(bool speedUp) {
        this.speedUp = speedUp;
    }

    public void FlashWhiteRedirect() {
        if(isCarOrLevel) {
            WhiteFlashScript.Flash();
            uiParticleEffect.SetActive(true);
        }
        else {
            // Hides particles left active by an earlier car or level win.
            uiParticleEffect.SetActive(false);
        }
    }
}
