/*
 * Runs a daily free-spin popup. On its first frame it opens the casino drone menu with only the
 * prize machine shown. One frame later it rewires the casino start button so that the first press
 * runs a free spin. During that spin the popup's OK and store buttons are disabled and the first
 * text scales out. When the casino menu raises its done event, the buttons come back and a second
 * text and both buttons scale in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class DailySpinScript : MonoBehaviour {
    public AnimationCurve animationIn;
    public AnimationCurve animationOut;

    public GameObject text1;
    public GameObject text2;

    public Button okButton;
    public Button storeButton;

    /// <summary>
    /// Cleared in OnDisable so every running scale coroutine breaks out on its next frame.
    /// </summary>
    private bool _active;
    private bool init;
    /// <summary>
    /// Makes the reveal in OnSpinDone happen only once, even if the done event fires again.
    /// </summary>
    private bool freeSpinDone;

    private GameObject CasinoDrone;

    GameObject casinoDrone;
    DroneMenuHandler dh;

    CasinoMenu cm;

    private void Start() {

        _active = true;
        ShowText();
    }

    /// <summary>
    /// Unsubscribing here keeps the casino menu from calling back into a disabled popup.
    /// </summary>
    private void OnDisable() {
        _active = false;
        if (cm != null) {
            cm._done -= OnSpinDone;
        }
    }
    private void Update() {

        // The init flag makes this setup run once, on the first Update rather than in Start.
        if (!init) {
            init = true;
            dh = FindObjectOfType<DroneMenuHandler>();
            dh.SetLayoutIndex(0);
            dh.GetDroneObject(DroneMenuHandler.DroneType.Casino).GetComponent<DroneMenuItem>().hideDirection = DroneMenuItem.Direction.Right;
            casinoDrone = dh.EnterMenuItem(DroneMenuHandler.DroneType.Casino, 0);
            casinoDrone.GetComponent<ShopMenuHandler>().HideShopAndShowJustPrizeMachine();
            StartCoroutine(SetupDelegates());
        }
        
    }

    IEnumerator SetupDelegates() {

        // Waits one frame before looking for the CasinoMenu under the drone object that was just
        // entered.
        yield return null;

        cm = casinoDrone.GetComponentInChildren<CasinoMenu>();
        // Clearing the listeners first stops the menu's normal handler from also firing on the
        // free-spin press.
        cm.startButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(delegate {
            GetComponent<Popup>().Hide();
            

        });
        storeButton.onClick.AddListener(delegate {
            GetComponent<Popup>().Hide();

            FindObjectOfType<MenuHandler>().Sidebar.GetComponent<SidebarScript>().OnClick(6);

        });
        cm.startButton.onClick.AddListener(delegate {

            
            cm.FreeSpin();
            storeButton.interactable = false;
            okButton.interactable = false;
            // Puts back the menu's own OnStartButtonClick, so later presses act as normal spins.
            cm.startButton.onClick.RemoveAllListeners();
            cm.startButton.onClick.AddListener(cm.OnStartButtonClick);
            cm.startButton.targetGraphic.gameObject.GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("button_casino_spin_free_down", false);
            StartCoroutine(AnimateWithCurve(animationOut, 0.8f, text1, true));

            cm.startButton.GetComponent<PulseButton>().OnDisable();
            // OnSpinDone is only hooked once the free spin has started.
            cm._done += OnSpinDone;

        });
        cm.startButton.targetGraphic.gameObject.GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("button_casino_spin_free_up", false);
        UnityEngine.UI.SpriteState state = new UnityEngine.UI.SpriteState();
        state.pressedSprite = SingletonBase<AssetManager>.Instance.GetSprite("button_casino_spin_free_down", false);
        state.disabledSprite = SingletonBase<AssetManager>.Instance.GetSprite("button_casino_spin_free_down", false);
        cm.startButton.spriteState = state;
        cm.startButton.GetComponent<PulseButton>().Pulse();
    }

    public void OnSpinDone() {

        storeButton.interactable = true;
        okButton.interactable = true;
        if (!freeSpinDone) {
            freeSpinDone = true;
            StartCoroutine(AnimateWithCurve(animationIn, 0.5f, text2));
            StartCoroutine(AnimateWithCurve(animationIn, 0.5f, okButton.gameObject));
            StartCoroutine(AnimateWithCurve(animationIn, 0.5f, storeButton.gameObject));
            text2.SetActive(true);
            text2.GetComponent<PulseButton>().Pulse();
        }
    }

    void ShowText() {
        StartCoroutine(AnimateWithCurve(animationIn, 0.8f, text1, false, 0.5f));
    }

    /// <summary>
    /// Scales ob evenly in x and y by the curve over time seconds, keeping z at 1. For example,
    /// with time 0.8 and 0.4 s elapsed, the curve is evaluated at 0.5.
    /// </summary>
    IEnumerator AnimateWithCurve(AnimationCurve curve, float time, GameObject ob, bool turnOffAfter = false, float waitBeforeStart = 0) {
        if (waitBeforeStart > 0) {
            yield return new WaitForSeconds(waitBeforeStart);

        }
        ob.SetActive(true);
        float elapsedTime = 0;
        float newScale;
        // The last evaluated point comes from the last frame where elapsed is at most time, so the
        // curve's end value may not be reached exactly.
        while (elapsedTime <= time) {

            newScale = curve.Evaluate(elapsedTime / time);
            ob.transform.localScale = new Vector3(newScale, newScale, 1);
            elapsedTime += Time.deltaTime;
            // Checked after the scale is set, so a stopped animation keeps this frame's scale and
            // skips turnOffAfter.
            if (!_active) {
                yield break;
            }
            yield return null;
        }
        if (turnOffAfter) {
            ob.SetActive(false);
        }
        yield break;



    }



}
