/*
 * Runs a bottom navigation bar of menu buttons. Init sends each button's click to OnClick, which
 * asks MenuHandler to change screens. Select then either snaps the bar or runs the BecomeBig and
 * BecomeSmall coroutines together: the chosen button's mask widens and its label fades in, while
 * the previous button shrinks. SelectedObject and DeselectedObject are shared by these coroutines,
 * and each coroutine stops once the selection moves away from the button it captured. CheckFTF
 * watches the player's game phase and locks every button except one during early phases. The
 * static instance lets GoToMenu, Show and Hide be called from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NavigationBarScript : MonoBehaviour
{
    /// <summary>
    /// Set by Init, or looked up lazily by Show and Hide; GoToMenu does nothing while it is still
    /// null.
    /// </summary>
    private static NavigationBarScript instance;

    /// <summary>
    /// Seconds taken to widen or shrink a button; the selected label's fade-in afterwards takes
    /// half of this.
    /// </summary>
    [SerializeField]
    private float AnimationTime = 0.25f;

    [SerializeField]
    private Color UnselectedColor = Color.white;
    [SerializeField]
    private Color SelectedColor = Color.white;
    [SerializeField]
    private Color StoreUnselectedColor = Color.white;
    [SerializeField]
    private Color StoreSelectedColor = Color.white;

    /// <summary>
    /// Colors given to the images of buttons locked by SetAllUninteractable; the IAPShop button
    /// uses InactiveStore and every other button uses InactiveBase.
    /// </summary>
    [SerializeField]
    private Color InactiveBase = Color.white;
    [SerializeField]
    private Color InactiveStore = Color.white;


    private MenuHandler handler;

    [SerializeField]
    private AnimationCurve BecomeBigCurve;
    [SerializeField]
    private AnimationCurve BecomeSmallCurve;

    [SerializeField]
    private List<NavigationButton> menuButtons;

    /// <summary>
    /// Width the selected button's rectMask reaches; a deselected mask goes to width 0, and the
    /// height stays at 28 in every case.
    /// </summary>
    [SerializeField]
    private float maxSize = 150;

    /// <summary>
    /// Null until the first selection; the running coroutines compare against it every frame to
    /// detect that a newer click has replaced their button.
    /// </summary>
    NavigationButton SelectedObject;
    NavigationButton DeselectedObject;

    /// <summary>
    /// Last game phase CheckFTF acted on; starting at -1 makes the first loop pass always apply the
    /// phase rules.
    /// </summary>
    private int myGamePhase = -1;

    /// <summary>
    /// Registers one listener per button; the C# foreach gives each iteration a fresh btn, so each
    /// lambda passes its own button and menu. CheckFTF is started here, so the phase locking only
    /// begins after Init.
    /// </summary>
    public IEnumerator Init()
    {
        instance = this;
        handler = FindObjectOfType<MenuHandler>();

        foreach (NavigationButton btn in menuButtons)
        {
            btn.button.onClick.AddListener(() => OnClick(btn.menu, btn));
        }

        StartCoroutine(CheckFTF());

        yield return null;
    }

    /// <summary>
    /// Chooses from four colors by selection state and by whether the menu is IAPShop; e.g. an
    /// unselected non-store button stays UnselectedColor. The color goes to the button's Image and,
    /// if the button has an "EndPiece" child, to that child as well.
    /// </summary>
    private void SetButtonColor(NavigationButton btn, bool selectButton)
    {
        Color buttonIconColor = UnselectedColor;

        if (selectButton)
        {
            if (btn.menu == Utils.Menus.IAPShop)
                buttonIconColor = StoreSelectedColor;
            else
                buttonIconColor = SelectedColor;
        }
        else
        {
            if (btn.menu == Utils.Menus.IAPShop)
                buttonIconColor = StoreUnselectedColor;
        }
        btn.button.GetComponent<Image>().color = buttonIconColor;

        Transform g = btn.button.transform.Find("EndPiece");
        if (g)
        {
            g.GetComponent<Image>().color = buttonIconColor;
        }
    }

    /// <summary>
    /// A null buttonObject is resolved by menu (the GoToMenu path), and an unknown menu returns
    /// without doing anything. While the handler's animation is still running, a click that would
    /// transition is dropped, but a doTransition=false call still selects. Clicking the button that
    /// is already selected does nothing.
    /// </summary>
    public void OnClick(Utils.Menus menu, NavigationButton buttonObject, bool doTransition = true)
    {
        if (buttonObject == null)
            foreach (NavigationButton obj in menuButtons)
                if (menu == obj.menu)
                {
                    buttonObject = obj;
                    break;
                }

        if (buttonObject == null)
            return;

        if (handler != null)
            if (!handler.IsAnimationFinished())
                if (doTransition)
                    return;

        if (SelectedObject == buttonObject)
            return;

        // first time 
        if (SelectedObject == null)
            Select(buttonObject, true);
        else
            Select(buttonObject);

        if (handler != null && doTransition)
            handler.TransitionToNextScreen(menu);
    }



    /// <param name="force"> used for start</param>
    private void Select(NavigationButton buttonObject, bool force = false)
    {
        DeselectedObject = SelectedObject;
        SelectedObject = buttonObject;

        if (force)
        {
            foreach (NavigationButton menu in menuButtons)
            {
                SetButtonColor(menu, false);
            }

            float x;

            if (DeselectedObject != null)
            {
                x = DeselectedObject.rectMask.rect.size.x;

                DeselectedObject.rectMask.GetComponentInChildren<Text>().enabled = false;
                DeselectedObject.rectMask.sizeDelta = new Vector2(0, 28);
            }

            x = SelectedObject.rectMask.rect.size.x;

            SelectedObject.rectMask.GetComponentInChildren<Text>().enabled = true;
            SelectedObject.rectMask.sizeDelta = new Vector2(maxSize, 28);
            SetButtonColor(SelectedObject, true);
        }
        else
        {
            StartCoroutine(BecomeBig());
            StartCoroutine(BecomeSmall());
        }
    }

    /// <summary>
    /// Phase one hides the label and drives the width through BecomeBigCurve over AnimationTime.
    /// Phase two enables the label and fades its alpha along the same curve over half that time. If
    /// another button becomes selected mid-way, it exits and leaves the state to the newer
    /// coroutines.
    /// </summary>
    private IEnumerator BecomeBig()
    {
        NavigationButton currentlySelected = SelectedObject;
        SetButtonColor(currentlySelected, true);

        Text SelectedText = SelectedObject.rectMask.GetComponentInChildren<Text>();
        SelectedText.enabled = false;

        float timer = 0;

        float tempTime = AnimationTime;

        float testValue;

        Color col = SelectedText.color;
        col.a = 0;
        SelectedText.color = col;

        while (timer < tempTime)
        {
            if (currentlySelected == SelectedObject)
            {
                testValue = BecomeBigCurve.Evaluate(timer / tempTime);

                currentlySelected.rectMask.sizeDelta = new Vector2(maxSize * BecomeBigCurve.Evaluate(timer / tempTime), 28);

                timer += Time.deltaTime;
                yield return null;
            }
            else
                yield break;
        }

        // The last loop sample is taken at timer < tempTime, so the width is snapped to the exact
        // final value here.
        currentlySelected.rectMask.sizeDelta = new Vector2(maxSize, 28);

        timer = 0;
        SelectedText.enabled = true;

        tempTime = tempTime / 2; //example big 0.25s small 0.125s

        while (timer < tempTime)
        {
            if (currentlySelected == SelectedObject)
            {
                testValue = BecomeBigCurve.Evaluate(timer / tempTime);

                col = SelectedText.color;
                col.a = BecomeBigCurve.Evaluate(timer / tempTime);
                SelectedText.color = col;

                timer += Time.deltaTime;
                yield return null;
            }
            else
                yield break;

        }
        // Same snapping for alpha, because the loop stops before the curve reaches its end.
        col = SelectedText.color;
        col.a = 1;
        SelectedText.color = col;

        yield break;
    }

    /// <summary>
    /// Samples the curve at 1 - t, so the widening shape plays backwards. It quits if this button
    /// gets selected again mid-shrink, so it does not fight the BecomeBig that is now running for
    /// it.
    /// </summary>
    private IEnumerator BecomeSmall()
    {
        NavigationButton DeselectingButton = DeselectedObject;
        SetButtonColor(DeselectingButton, false);

        Text deselectedText = DeselectedObject.rectMask.GetComponentInChildren<Text>();

        float timer = 0;
        float tempTime = AnimationTime;

        float testValue;

        // The label disappears at once at the start of the shrink; it is disabled only after the
        // width reaches 0.
        Color col = deselectedText.color;
        col.a = 0;
        deselectedText.color = col;

        while (timer < tempTime)
        {
            if (DeselectingButton != SelectedObject)
            {
                testValue = BecomeBigCurve.Evaluate(1 - (timer / tempTime));

                DeselectingButton.rectMask.sizeDelta = new Vector2(maxSize * BecomeBigCurve.Evaluate(1 - (timer / tempTime)), 28);

                timer += Time.deltaTime;
                yield return null;
            }
            else
                yield break;
        }
        DeselectingButton.rectMask.sizeDelta = new Vector2(0, 28);
        deselectedText.enabled = false;
    }


    #region External

    /// <summary>
    /// Passing null makes OnClick find the button by menu and transition as if it had been clicked.
    /// </summary>
    public static void GoToMenu(Utils.Menus menu)
    {
        if (instance != null)
            instance.OnClick(menu, null); //its null
    }

    #endregion

    /// <summary>
    /// Polls every frame while gamePhase &lt; 30 and acts only when the phase changes. Phases 9,
    /// 11, 13 and 15 reset the highlight and highlight Casino, IAPShop, CharacterUpgrade or
    /// GameModesMenu. Phases 25–29 keep GameModesMenu as the only enabled button without
    /// highlighting it. Any other phase leaves Null, e.g. phase 20 locks every button except the
    /// selected one. Phase 1 skips locking, and reaching 30 unlocks everything.
    /// </summary>
    private IEnumerator CheckFTF()
    {
        Utils.Menus menuToHighlight;

        while (SingletonBase<GameManager>.Instance.PlayerData.gamePhase < 30)
        {
            if (myGamePhase != SingletonBase<GameManager>.Instance.PlayerData.gamePhase)
            {
                menuToHighlight = Utils.Menus.Null;

                if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 9)
                {

                    SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
                    menuToHighlight = Utils.Menus.Casino;
                    SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(GetMenu(Utils.Menus.Casino),
                    new Vector2(0, -1), -20);
                }
                if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 11)
                {
                    SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
                    SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(GetMenu(Utils.Menus.IAPShop),
                    new Vector2(0, -1), -20);
                    menuToHighlight = Utils.Menus.IAPShop;
                }
                if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 13)
                {
                    SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
                    SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(GetMenu(Utils.Menus.CharacterUpgrade),
                    new Vector2(0, -1), -20);
                    menuToHighlight = Utils.Menus.CharacterUpgrade;
                }
                if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 15)
                {
                    SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
                    SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(GetMenu(Utils.Menus.GameModesMenu),
                    new Vector2(0, -1), -20);
                    menuToHighlight = Utils.Menus.GameModesMenu;
                }

                // during midgame
                if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase <= 29 && SingletonBase<GameManager>.Instance.PlayerData.gamePhase > 24)
                {
                    menuToHighlight = Utils.Menus.GameModesMenu;
                }

                if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase != 1)
                {
                    SetAsTheOnlyInteractable(menuToHighlight);
                }

                myGamePhase = SingletonBase<GameManager>.Instance.PlayerData.gamePhase;
            }
            yield return null;
        }

        SetAllInteractable();
        yield break;
    }

    /// <summary>
    /// Returns the GameObject of the first button whose menu matches, or null.
    /// </summary>
    private GameObject GetMenu(Utils.Menus menu)
    {
        foreach (NavigationButton obj in menuButtons)
            if (obj.menu == menu)
                return obj.button.gameObject;
        return null;
    }

    /// <summary>
    /// Activates the first child and sets its Animator's "State" to 1, so that child must carry an
    /// Animator.
    /// </summary>
    public static void Show()
    {
        if (instance == null)
            instance = FindObjectOfType<NavigationBarScript>();

        instance.transform.GetChild(0).gameObject.SetActive(true);
        instance.transform.GetChild(0).GetComponent<Animator>().SetInteger("State", 1);
    }

    /// <summary>
    /// An active bar is sent to State 0 through its Animator; an inactive one is only deactivated
    /// directly.
    /// </summary>
    public static void Hide()
    {
        if (instance == null)
            instance = FindObjectOfType<NavigationBarScript>();

        if (instance.transform.GetChild(0).gameObject.activeInHierarchy)
            instance.transform.GetChild(0).GetComponent<Animator>().SetInteger("State", 0);
        else
            instance.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Disabling everything first and then re-enabling the target leaves exactly that menu
    /// clickable, besides the selected button, which both helpers skip.
    /// </summary>
    private void SetAsTheOnlyInteractable(Utils.Menus menu)
    {
        SetAllUninteractable();
        SetAsInteractable(menu);
    }

    /// <summary>
    /// The selected button is skipped so its selected color and clickability stay; images named
    /// "TextMask" keep their color.
    /// </summary>
    private void SetAllUninteractable()
    {
        foreach (NavigationButton obj in menuButtons)
        {
            if (SelectedObject != null)
                if (SelectedObject.menu == obj.menu)
                    continue;

            foreach (Image image in obj.Images)
            {
                if (image.name == "TextMask")
                    continue;

                if (obj.menu == Utils.Menus.IAPShop)
                    image.color = InactiveStore;
                else
                    image.color = InactiveBase;
            }

            obj.button.interactable = false;

        }
    }

    /// <summary>
    /// Restores the images to white and the button's own Image to its unselected color, skipping
    /// the selected button so its selected color is not overwritten.
    /// </summary>
    private void SetAsInteractable(Utils.Menus menu)
    {
        foreach (NavigationButton obj in menuButtons)
        {
            if (SelectedObject != null)
                if (obj.menu == SelectedObject.menu)
                    continue;

            if (menu == obj.menu)
            {
                foreach (Image image in obj.Images)
                {
                    if (image.name == "TextMask")
                        continue;

                    image.color = Color.white;
                }
                if (menu == Utils.Menus.IAPShop)
                    obj.button.GetComponent<Image>().color = StoreUnselectedColor;
                else
                    obj.button.GetComponent<Image>().color = UnselectedColor;

                obj.button.interactable = true;
            }
        }
    }

    /// <summary>
    /// Same restoration as SetAsInteractable, applied to every button except the selected one.
    /// </summary>
    private void SetAllInteractable()
    {
        foreach (NavigationButton obj in menuButtons)
        {
            if (SelectedObject != null)
                if (obj.menu == SelectedObject.menu)
                    continue;

            foreach (Image image in obj.Images)
            {
                if (image.name == "TextMask")
                    continue;

                image.color = Color.white;
            }
            if (obj.menu == Utils.Menus.IAPShop)
                obj.button.GetComponent<Image>().color = StoreUnselectedColor;
            else
                obj.button.GetComponent<Image>().color = UnselectedColor;

            obj.button.interactable = true;
        }
    }
}
