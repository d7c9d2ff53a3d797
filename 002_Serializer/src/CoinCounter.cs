/*
 * Drives the pair of coin buttons that open the in-app purchase shop, along with their glow and
 * exclamation-bubble highlight. Start clears the highlight once the starter pack promo is recorded
 * as seen. SetButtonEnabled swaps both buttons' sprites and clickability together. OnClickIap
 * routes a click to the shop menu.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinCounter : MonoBehaviour {
    public Sprite disabledCoinButton;
    public Sprite enabledCoinButton;

    public GameObject Button;
    public GameObject Button2;

    public GameObject glow;
    public GameObject exclamationMarkBubble;

    void Start () {
        if (GameManager.Instance.PlayerData.seenGuideItems.Contains("starter_pack_promo")) {
            glow.SetActive(false);
            exclamationMarkBubble.SetActive(false);
        }
    }

    public void Show () {
        gameObject.SetActive(true);
    }

    public void Hide () {
        gameObject.SetActive(false);
    }

    public void OnClickIap () {
        // Clicks do nothing until the player's game phase reaches 5.
        if (GameManager.Instance.PlayerData.gamePhase < 5) {
            return;
        }
        MenuHandler menuHandler = GetComponentInParent<MenuHandler>();
        if (menuHandler != null) {
            // Transitions only when the shop isn't already showing, so repeat clicks don't replay
            // the sound.
            if (menuHandler.GetCurrentMenu() != menuHandler.GetMenu(Utils.Menus.IAPShop)) {
                AudioManager.Instance.FXPlayOneShot("menu_shop_button", 0.5f, 1f, 0f, true);
                menuHandler.TransitionToNextScreen(Utils.Menus.IAPShop);
            }
            // The highlight is cleared even when the shop was already open.
            glow.SetActive(false);
            exclamationMarkBubble.SetActive(false);
        }
    }

    public void SetButtonEnabled (bool enabled) {
        if (enabled) {
            Button.GetComponent<Image>().sprite = enabledCoinButton;
            Button2.GetComponent<Image>().sprite = enabledCoinButton;
            glow.SetActive(true);
            exclamationMarkBubble.SetActive(true);
        } else {
            Button.GetComponent<Image>().sprite = disabledCoinButton;
            Button2.GetComponent<Image>().sprite = disabledCoinButton;
            glow.SetActive(false);
            exclamationMarkBubble.SetActive(false);
        }
        // The clickable Button is the first child of each holder object.
        Button.transform.GetChild(0).GetComponent<Button>().interactable = enabled;
        Button2.transform.GetChild(0).GetComponent<Button>().interactable = enabled;
    }
}
