/*
 * Builds a scrollable two-column grid of skin part thumbnails for one character, rendering each
 * part off-screen into its own camera's render texture and pairing it with a toggle button.
 * Initialize sets the player label, group toggles, preview, portrait and action buttons, then
 * fills the grid. Assigning SkinGroup starts a coroutine that animates the current buttons out,
 * rebuilds the grid and animates the new buttons in, with CanChangeGroup false until it finishes.
 * The selected button index is shared state: RefreshScrollView sets it to the part the preview
 * outfit already wears, SetSkinPartToggleActive changes it on a click, and both events broadcast
 * it to listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomSkinMenuController : MonoBehaviour
{
	[Header("scroll view content")]

	[SerializeField]
	private GameObject _buttonPrefab = null;

	#region Components
	[Header("components")]
	[SerializeField]
	private ScrollRect _scrollRect = null;
	[SerializeField]
	private RectTransform _scrollViewBackground = null;
	[SerializeField]
	private RectTransform _content = null;
	[SerializeField]
	private CustomSkinPreviewWindow _preview = null;
	[SerializeField]
	private CharacterPotrait _potrait = null;
	[SerializeField]
	private CustomizationMenuActionButtonsController _actionButtonController = null;

	[SerializeField]
	private Text _playerLabel = null;
	#endregion

	[Header("prefabs")]
	[SerializeField]
	private SkinpartSlotCamera _skinPartSlotCameraPrefab = null;

	#region Info
	[Header("variables")]
	[SerializeField]
	private bool _isPlayer1;
	[Header("info")]
	[SerializeField]
	private SkinGroups _currentSkinGroup;
	[SerializeField]
	private CarID _character;

	[SerializeField]
	private AnimationScriptable _buttonInAnimation = null;
	[SerializeField]
	private AnimationScriptable _buttonOutAnimation = null;

    /// <summary>
    /// One root object per thumbnail, holding its camera and skin part model; Release and
    /// RefreshScrollView destroy these roots and clear the list.
    /// </summary>
    private List<GameObject> _renderedSlots = new List<GameObject>();

	/// <summary>
	/// Set to false for the whole of ChangeSkinGroupRoutine and back to true only at its end.
	/// </summary>
	public bool CanChangeGroup = true;
    #endregion

    public delegate void DoOnSkinScrollViewButtonOnClick(int activeToggleID);
	/// <summary>
	/// Both events start with empty handlers, so raising them with no subscribers does nothing.
	/// </summary>
	public event DoOnSkinScrollViewButtonOnClick OnSkinGroupToggleOnClick = (activeToggleID) => { };
	public event DoOnSkinScrollViewButtonOnClick OnSkinPartToggleButtonOnClick = (activeToggleID) => { };

	[SerializeField]
	private int _activeSkinGroupToggle = 0;
	[SerializeField]
	private int _activeSkinPartToggleButton = 0;

	[SerializeField]
	private CanvasScaler scaler = null;

	#region properties
	public SkinGroups SkinGroup
	{
		get { return _currentSkinGroup; }
		// The new group is stored before the coroutine starts, because the coroutine's later call
		// to RefreshScrollView reads _currentSkinGroup.
		set { _currentSkinGroup = value; StartCoroutine(ChangeSkinGroupRoutine()); }
	}

	public int ActiveSkinGroupToggle
	{
		get { return _activeSkinGroupToggle; }
		set { _activeSkinGroupToggle = value; NotifySkinGroupToggleOnClick(); }
	}

	public int ActiveSkinPartToggleButton
	{
		get { return _activeSkinPartToggleButton; }
		// The setter is private; clicks reach it through SetSkinPartToggleActive, while
		// RefreshScrollView writes the field directly and notifies only once, after its loop.
		private set { _activeSkinPartToggleButton = value; NotifySkinPartToggleButtonOnClick(); }
	}
	#endregion

	#region lifecycle method
	public void Initialize(CarID character, bool isPlayer1)
	{
		_isPlayer1 = isPlayer1;
		_character = character;

		string charSide = (isPlayer1) ? SingletonBase<LocalizationManager>.Instance.GetString("P1") : SingletonBase<LocalizationManager>.Instance.GetString("P2");
		_playerLabel.text = charSide;

		// Set up the toggles for skin groups.
		SetupSkinGroupToggles();

		// The preview must be initialised before RefreshScrollView, whose loop reads
		// _preview.OutFit to mark the equipped part.
		_preview.Initialise(character, _isPlayer1);
		_potrait.Initialise(_character, _isPlayer1);
		_actionButtonController.Initialise();

        // Helmet is passed here, but the thumbnails are fetched for _currentSkinGroup; the
        // argument only chooses the ownership check that the sort uses.
        RefreshScrollView(SkinGroups.Helmet, scaler);
    }

    /// <summary>
    /// Destroys the render slots and releases the preview; the toggle buttons themselves are left
    /// in place.
    /// </summary>
    public void Release()
	{
		for (int i = 0; i < _renderedSlots.Count; i++)
        {
            Destroy(_renderedSlots[i]);
		}

		_renderedSlots.Clear();

		_preview.Release();
	}
    #endregion

    private void SetupSkinGroupToggles()
    {
		// Each group button gets its index in child hierarchy order.
		SkinGroupButton[] skinGroupToggles = GetComponentsInChildren<SkinGroupButton>();
        for (int i = 0; i < skinGroupToggles.Length; i++)
		{
			skinGroupToggles[i].InitialiseSkinGroupToggleButton(i);
		}

        // Notify our list of listeners that the active skin group toggle has changed.
        NotifySkinGroupToggleOnClick();
	}

	private void NotifySkinGroupToggleOnClick()
	{
		if (OnSkinGroupToggleOnClick != null)
		{
			OnSkinGroupToggleOnClick(ActiveSkinGroupToggle);
		}
	}

	private void RefreshScrollView(SkinGroups skinGroup, CanvasScaler scaler)
	{
		// Passing true includes inactive buttons, so buttons hidden by HideSkinPartToggles are
		// removed as well.
		SkinPartToggleButton[] existingSkinPartToggleButtons = GetComponentsInChildren<SkinPartToggleButton>(true);
		if (existingSkinPartToggleButtons != null)
		{
			for (int k = 0; k < existingSkinPartToggleButtons.Length; k++)
			{
				Destroy(existingSkinPartToggleButtons[k].gameObject);
			}
		}

        for (int i = 0; i < _renderedSlots.Count; i++)
        {
            Destroy(_renderedSlots[i].gameObject);
        }
            _renderedSlots.Clear();

		List<SkinManager.SkinThumbnail> thumbnails = SingletonBase<SkinManager>.Instance.GetThumbnails(_character, _currentSkinGroup, true);
		SkinManager skinManager = SingletonBase<SkinManager>.Instance;
		// sort the skins so owned skin parts are first:
		thumbnails.Sort(delegate (SkinManager.SkinThumbnail x, SkinManager.SkinThumbnail y) {
			bool X_isFavorite = false;
			bool Y_isFavorite = false;
			if (skinManager.HasSkinPart(x.Id, skinGroup))
				X_isFavorite = true;
			if (skinManager.HasSkinPart(y.Id, skinGroup))
				Y_isFavorite = true;

			if (X_isFavorite && !Y_isFavorite)
				return -1;
			else if (Y_isFavorite && !X_isFavorite)
				return 1;
			else
				return String.Compare(x.Id, y.Id);
		});

		/**
		 * Make the content container size correspond to the size
		 * of a two-column grid that's as wide as the scroll-view
		 * and contains all thumbnails.
		 */
		GridLayoutGroup grid = GetComponentInChildren<GridLayoutGroup>();

		float r = SingletonBase<GameManager>.Instance.resolutionRatio;
		
		float contentWidth = _content.transform.parent.GetComponent<RectTransform>().rect.width;
		// Scales the parent's width by reference width over screen width; for example 540 with a
		// 1080 reference on a 2160 pixel screen becomes 270.
		float scalerRes = scaler.referenceResolution.x / Screen.width;
		contentWidth *= scalerRes;
		
		// Keeps thumbnail grid row size same across resolution sizes
		float thumbWidth = contentWidth / 2f - grid.spacing.x * 3f;
		float thumbHeight = thumbWidth / r;

		// The row count is ceil(count / 2). For example, 5 thumbnails with a cell height of 200
		// and spacing of 10 give 3 rows: 600 + 30 + 20 = 650.
		float contentHeight = grid.cellSize.y * Mathf.Ceil(thumbnails.Count / 2f) + grid.spacing.y * Mathf.Ceil(thumbnails.Count / 2f) + 20; // 20 is padding

		_content.sizeDelta = new Vector2(contentWidth, contentHeight);
		// Two cell widths plus three spacings; a 200 cell with 10 spacing gives 430. A y of 0
		// leaves the height to the anchors.
		_scrollViewBackground.sizeDelta = new Vector2((grid.cellSize.x) * 2 + grid.spacing.x + (2 * grid.spacing.x), 0);

		// initialise and render out the render textures for all skinparts supported by character
		for (int i = 0; i < thumbnails.Count; i++)
		{
			GameObject renderedSlot = new GameObject("Rendered Slot");
			// Slots sit 1000 units apart along x, starting at 1000, and each slot's camera is
			// placed at the same x with z set to -10.
			Vector3 renderingPos = new Vector3((i + 1) * 1000, 0, 0);

			// Render camera layer containing skin part slot renderer
			GameObject skinpartSlotCameraGO = Instantiate(_skinPartSlotCameraPrefab.gameObject, new Vector3(renderingPos.x, renderingPos.y, -10), Quaternion.identity, renderedSlot.transform);
			SkinpartSlotCamera skinpartSlotCamera = skinpartSlotCameraGO.GetComponent<SkinpartSlotCamera>();
			skinpartSlotCamera.Initialise();

			// The thumbnail's model is reparented under the slot, so destroying the slot also
			// removes the model. It is shifted down 10 units from the slot origin.
			GameObject renderedSkinPartGameObject = thumbnails[i].ThumbGameObjectInstance;
			renderedSkinPartGameObject.transform.position = renderingPos;
			renderedSkinPartGameObject.transform.parent = renderedSlot.transform;
			renderedSkinPartGameObject.transform.Translate(new Vector3(0, -10, 0));

			_renderedSlots.Add(renderedSlot);


			GameObject skinPartToggleButton = Instantiate(_buttonPrefab, _content.transform);
			SkinPartToggleButton skinPartToggleButtonCmp = skinPartToggleButton.GetComponent<SkinPartToggleButton>();
			// The button gets the camera's render texture as its image, plus a flag saying whether
			// the player owns the part.
			skinPartToggleButtonCmp.InitialiseSkinPartToggleButton(i, thumbnails[i], this, skinpartSlotCamera.RenderTexture, SingletonBase<SkinManager>.Instance.HasSkinPart(thumbnails[i].Id, thumbnails[i].skinGroup));
			
			
			skinPartToggleButton.GetComponent<ScrollRectDrag>().SetRect(_scrollRect);

			// A part the preview outfit already uses for its group starts selected. If no part
			// matches, the active index keeps its previous value.
			if (_preview.OutFit.SkinsetGroupToSkinsetID.ContainsKey(thumbnails[i].skinGroup)
				&& _preview.OutFit.SkinsetGroupToSkinsetID[thumbnails[i].skinGroup] == thumbnails[i].Id)
			{
				skinPartToggleButtonCmp.SetToggleButtonState(true);

				_activeSkinPartToggleButton = i;
				skinPartToggleButtonCmp.SetToggleActive();
			}
		}
		// Broadcasts once, after every button exists.
		NotifySkinPartToggleButtonOnClick();
	}

	/// <summary>
	/// Updates the selection and the preview. An unowned part shows the action button for its
	/// unlock type, and an owned part hides the action buttons.
	/// </summary>
	public void SetSkinPartToggleActive(int buttonID, SkinGroups skinGroups, string skinPartID, SkinUnlockType skinUnlockType)
	{
		ActiveSkinPartToggleButton = buttonID;
		_preview.UpdatePreviewGameObject(skinGroups, skinPartID);

		if (!SingletonBase<SkinManager>.Instance.HasSkinPart(skinPartID, skinGroups))
		{
			_actionButtonController.ShowButton(skinUnlockType, skinGroups, skinPartID);
		}
		else
		{
			_actionButtonController.HideActionButtons();
		}
	}

	public bool IsToggleActive(int toggleID)
	{
		return _activeSkinPartToggleButton == toggleID;
	}

	private void NotifySkinPartToggleButtonOnClick()
	{
		if (OnSkinPartToggleButtonOnClick != null)
		{
			OnSkinPartToggleButtonOnClick(_activeSkinPartToggleButton);
		}
	}

    public void HideSkinPartToggles(bool useAnimation = false, float delay = 0, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        if (useAnimation)
        {
            SkinPartToggleButton[] skinPartToggleButtons = GetComponentsInChildren<SkinPartToggleButton>(true);
            // Runs from last to first, with the same delay for every button.
            for (int i = skinPartToggleButtons.Length - 1; i >= 0; i--)
            {
                StartCoroutine(_buttonOutAnimation.AnimationRoutine(skinPartToggleButtons[i].transform, delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete));
            }
        }
        else
        {
            SkinPartToggleButton[] skinPartToggleButtons = GetComponentsInChildren<SkinPartToggleButton>(true);
            for (int i = 0; i < skinPartToggleButtons.Length; i++)
            {
				skinPartToggleButtons[i].gameObject.SetActive(false);
            }
        }
    }

	public void ShowSkinPartToggles(bool useAnimation = false, float delayBetweenItems = 0, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
	{
		if (useAnimation)
		{
			SkinPartToggleButton[] skinPartToggleButtons = GetComponentsInChildren<SkinPartToggleButton>(true);
			for (int i = 0; i < skinPartToggleButtons.Length; i++)
			{
				// The start times are staggered. With delayBetweenItems of 0.05, the third button
				// (i = 2) starts after 0.1 seconds.
				StartCoroutine(_buttonInAnimation.AnimationRoutine(skinPartToggleButtons[i].transform, i * delayBetweenItems, OnAnimationStart, OnAnimationStep, OnAnimationComplete));
			}
		}
		else
		{
			SkinPartToggleButton[] skinPartToggleButtons = GetComponentsInChildren<SkinPartToggleButton>(true);
			for (int i = 0; i < skinPartToggleButtons.Length; i++)
			{
				skinPartToggleButtons[i].gameObject.SetActive(true);
			}
		}
	}

    private IEnumerator ChangeSkinGroupRoutine()
	{
		CanChangeGroup = false;

        // Unlike RefreshScrollView, this skips inactive buttons, so only visible ones animate out.
        SkinPartToggleButton[] skinGroupToggles = GetComponentsInChildren<SkinPartToggleButton>();
		int animationsCompleted = 0;
		// With no buttons, the wait loop is skipped and the rebuild happens at once.
		bool run = skinGroupToggles.Length > 0;
        for (int i = 0; i < skinGroupToggles.Length; i++)
		{
			StartCoroutine(_buttonOutAnimation.AnimationRoutine(skinGroupToggles[i].transform, 0, null, null, () => 
			{
				// All callbacks share this counter, and run becomes false when the last
				// out-animation reports completion.
				animationsCompleted++;
				if (animationsCompleted >= skinGroupToggles.Length)
				{
					run = false;
				}
			}));
        }

		while (run)
		{
			yield return null;
		}

		RefreshScrollView(_currentSkinGroup, scaler);
		// The new buttons are hidden at once, then after 0.1 seconds they all animate in with no
		// stagger, because the delay defaults to 0.
		HideSkinPartToggles();
		yield return new WaitForSeconds(0.1f);
		ShowSkinPartToggles(true);
		CanChangeGroup = true;
	}
}
