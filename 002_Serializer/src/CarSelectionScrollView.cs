/*
 * Builds one player's car-selection carousel on top of ScrollViewBehavior. CreateList gathers
 * every car not marked NotForSale and sorts them with unlocked cars first, then by theme, then by
 * id. It sets itemCount to that count plus one leading "random" entry. ObjectAtIndex builds items
 * lazily and caches them by scroll index: index 0 is the random item and index n maps to
 * _cars[n-1]. ItemSelected, reached through the listener set in CreateList, updates match
 * settings, the portrait and the name label, or shows a price button that opens a purchase popup.
 * Purchases end in Refresh, which destroys every cached item and rebuilds the sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CarSelectionScrollView : ScrollViewBehavior, ScrollViewBehavior.Listener
{
    /// <summary>
    /// Instantiated once per item, and the clone's CarSelectionScrollViewItem component is read
    /// without a null check, so the prefab must carry one.
    /// </summary>
    public GameObject scrollViewItemPrefab;
    /// <summary>
    /// Passed to GetThumbnail for car items and used as the SpriteRenderer sorting order of the
    /// random item's image.
    /// </summary>
    public int sortOrderAddition = 5;
    /// <summary>
    /// A value of 1 selects blue sprites and thumbnails and is the only value that writes p1Car and
    /// the p1 portrait; any other value gives red.
    /// </summary>
    public int playerIndex = 1;
    private const bool HIDE_ACHIEVEMENT_CARS = false;

    public GameObject p1Portrait;
    public GameObject p2Portrait;

    public GameObject highlightImageObj;

    /// <summary>
    /// Starts true and is set by ItemSelected; the purchase callback also sets it to true directly
    /// after a successful buy.
    /// </summary>
    bool _unlockedItemSelected = true;
    public bool UnlockedItemSelected
    {
        get { return _unlockedItemSelected; }
        private set { _unlockedItemSelected = value; }
    }

    /// <summary>
    /// Holds the cars in display order; scroll index n shows _cars[n-1] because index 0 is the
    /// random item.
    /// </summary>
    List<CarBehavior> _cars = new List<CarBehavior>();
    /// <summary>
    /// Keyed by scroll index, not car id, so entries go stale whenever the sort order changes,
    /// which is why Refresh clears it.
    /// </summary>
    Dictionary<int, GameObject> _itemCache = new Dictionary<int, GameObject>();

    private MenuHandler _menuhandler;

    public override void CreateList()
    {
        // Looked up lazily here and only used later by the purchase and out-of-coins popups.
        if (_menuhandler == null)
        {
            _menuhandler = FindObjectOfType<MenuHandler>();
        }

        _cars.Clear();
        GameManager gman = SingletonBase<GameManager>.Instance;
        foreach (CarBehavior car in StaticDataObjects.Cars)
        {
            if (car.unlockedBy == Utils.UnlockedBy.NotForSale) continue;
            _cars.Add(car);
        }

        // The order depends on openCarIds at the moment of sorting. For example, an unlocked car
        // of theme 3 sorts before a locked car of theme 1, and two unlocked cars of the same theme
        // fall back to ascending id.
        _cars.Sort((x, y) =>
        {
            bool xUnlocked = gman.PlayerData.openCarIds.Contains(x.id);
            bool yUnlocked = gman.PlayerData.openCarIds.Contains(y.id);

            if (xUnlocked && !yUnlocked)
            {
                return -1;
            }
            else if (!xUnlocked && yUnlocked)
            {
                return 1;
            }
            else
            {
                // A negative difference puts x first, so themes run in ascending order.
                int themeComparison = x.theme - y.theme; // Compare the themes
                if (themeComparison != 0)
                {
                    return themeComparison;
                }
                else
                {
                    return x.id.CompareTo(y.id);
                }
            }
        });

        // For example, 12 cars give 13 items, and item 5 shows _cars[4].
        itemCount = _cars.Count + 1; // add 1 for the randomized cars item

        // Registering this object as listener is what routes the base class's selection events
        // into ItemSelected.
        listener = this;


        CurrentItem = 0;
    }

    /// <summary>
    /// A missing key makes the indexer throw, which is turned into null. With loadIfNotInCache
    /// false, an uncached index therefore returns null instead of building an item.
    /// </summary>
    public override GameObject ObjectAtIndex(int index, bool loadIfNotInCache)
    {
        GameObject result;
        try
        {
            result = _itemCache[index];
            CarSelectionScrollViewItem thisItem = result.GetComponent<CarSelectionScrollViewItem>();
            // An item built while its car was locked is patched in place once the car is open,
            // without being rebuilt.
            if (thisItem.isLocked && SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(thisItem.objectId))
            {
                // Fix for Portrait weirdness occasionally when unlocking item and not refreshing
                thisItem.infobuttonObj.SetActive(false);
                thisItem.nameObj.SetActive(true);
                thisItem.imageObj.GetComponent<Image>().color = Color.white;
            }
        }
        catch (KeyNotFoundException)
        {
            result = null;
        }
        if (result == null && loadIfNotInCache)
        {
            // Index 0 passes a null car, which produces the random item.
            result = CreateCarScrollViewItem(playerIndex == 1, index == 0 ? null : _cars[index - 1]);
            _itemCache[index] = result;
        }
        return result;
    }

    public override void ObjectHidden(GameObject item)
    {

    }

    /// <summary>
    /// With a null car, builds the random item from one sprite per unlocked car and the localized
    /// "random" name. Otherwise it uses one sprite named from nameKey plus the colour suffix and
    /// the car's localized name. The item id is 0 for random and the car id otherwise.
    /// </summary>
    GameObject CreateCarScrollViewItem(bool isBlue, CarBehavior car)
    {
        StringBuilder sBuilder = new StringBuilder();
        string name = string.Empty;
        List<Sprite> sprites = new List<Sprite>();
        bool hasButton = false;
        if (car == null)
        {
            string unbuiltCarString = "_blue_built";
            if (!isBlue)
            {
                unbuiltCarString = "_red_built";
            }
            // Scans the full StaticDataObjects.Cars array, not _cars, so unlocked NotForSale cars
            // also add sprites here.
            for (int i = 0; i < StaticDataObjects.Cars.Length; i++)
            {
                if (SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(StaticDataObjects.Cars[i].id))
                {
                    sprites.Add(SingletonBase<AssetManager>.Instance.GetSprite(StaticDataObjects.Cars[i].nameKey + unbuiltCarString, false));

                }
            }

            name = SingletonBase<LocalizationManager>.Instance.GetString("random");
        }
        else
        {
            sBuilder.Append(car.nameKey);
            name = SingletonBase<LocalizationManager>.Instance.GetString(car.localizationKey);
            if (isBlue)
            {
                sBuilder.Append("_blue_built");
            }
            else
            {
                sBuilder.Append("_red_built");
            }
            Sprite sprite = SingletonBase<AssetManager>.Instance.GetSprite(sBuilder.ToString(), false);
            sprites.Add(sprite);
            bool shouldHaveButton = !SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(car.id);
            // The button is shown only for cars that are still locked and are unlocked by an
            // achievement.
            if (shouldHaveButton && car.unlockedBy == Utils.UnlockedBy.Achievement)
            {
                hasButton = true;
            }

            if (car.id == 90) //special case for the robot unlocked by prizes. These will be revealed automatically unless they are actually locked.
            {
                hasButton = false;
            }
        }
        return CreateScrollViewItem(name, sprites.ToArray(), hasButton, car == null ? 0 : car.id, isBlue);
    }

    /// <summary>
    /// Car items get a GameManager thumbnail parented under the item, and the item's own sprite
    /// renderer is then hidden. The random item keeps its sprite and only gets its sorting order
    /// set.
    /// </summary>
    GameObject CreateScrollViewItem(string name, Sprite[] sprites, bool hasButton, int objectId, bool isBlue)
    {
        GameObject item = Instantiate(scrollViewItemPrefab);


        GameObject thumbnailObj = null;
        if (objectId > 0)
        {
            thumbnailObj = SingletonBase<GameManager>.Instance.GetThumbnail(objectId, isBlue,-1, null, !SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(objectId), null, string.Empty, true, "UI", sortOrderAddition);
            // Assigning transform.parent keeps the world position, so the local z and the scale
            // are reset next to sit the thumbnail flush inside the item.
            thumbnailObj.transform.parent = item.transform;
            Vector3 localPos = thumbnailObj.transform.localPosition;
            localPos.z = 0f;
            thumbnailObj.transform.localPosition = localPos;
            thumbnailObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        CarSelectionScrollViewItem sItem = item.GetComponent<CarSelectionScrollViewItem>();
        // The fourth argument is true when more than one sprite is passed, such as a random item
        // with two or more unlocked cars. The locked flag is always false for id 0.
        sItem.CreateScrollViewItem(name, sprites, hasButton, sprites.Length > 1, objectId != 0 && !SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(objectId), Utils.ItemType.Car, isBlue, objectId);
        sItem.objectId = objectId;
        if (objectId != 0 && sItem.imageObj != null)
        {
            SpriteRenderer sRen = sItem.imageObj.GetComponent<SpriteRenderer>();
            if (sRen != null)
            {
                sRen.enabled = false;
            }
        }
        else if ((sItem.imageObj != null) && (sItem.imageObj.GetComponent<SpriteRenderer>() != null))
        {
            sItem.imageObj.GetComponent<SpriteRenderer>().sortingOrder = sortOrderAddition;
        }
        return item;
    }

    /// <summary>
    /// Called by the base class through the listener and by OnEnable. Only player 1 writes the
    /// match car and the portrait, which is loaded by a path built from the id and shown black when
    /// the car is locked.
    /// </summary>
    public void ItemSelected(GameObject item, ScrollViewBehavior sender)
    {
        CarSelectionScrollViewItem sItem = item.GetComponent<CarSelectionScrollViewItem>();
        if (playerIndex == 1)
        {
            SingletonBase<GameManager>.Instance.matchSettings.p1Car = sItem.objectId;
            Image pImage = p1Portrait.GetComponent<Image>();
            Sprite portraitSprite = Resources.Load<Sprite>("Character Portraits/character_portrait_" + sItem.objectId + "_blue");
            pImage.sprite = portraitSprite;
            if (sItem.isLocked && sItem.objectId != 0)
            {
                pImage.color = Color.black;
            }
            else
            {
                pImage.color = Color.white;
            }
        }
        // The random item, id 0, always counts as unlocked.
        UnlockedItemSelected = sItem.objectId == 0 || SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(sItem.objectId);

        currentItemName.text = sItem.name;

        // The unlocked branch hides the price button and upper-cases the first letter, turning
        // "random" into "Random". Substring(0,1) requires a name of at least one character.
        if (UnlockedItemSelected)
        {
            currentItemName.transform.GetChild(0).GetComponent<EmergeButtonScript>().Hide();
            string nm = currentItemName.text;
            string firstLetter = nm.Substring(0,1);
            firstLetter = firstLetter.ToUpperInvariant();
            nm = nm.Remove(0, 1);
            currentItemName.text = firstLetter + nm;
        }
        else
        {
            // The locked branch clears the name and shows the price from CHARACTERPRIZES. A
            // missing price shows a notice, and the click handler then does nothing because
            // canbebought is captured as false.
            bool canbebought = true;
            currentItemName.transform.GetChild(0).GetComponent<EmergeButtonScript>().Show();
            currentItemName.text = string.Empty;
            if (StoreAssets.CHARACTERPRIZES.ContainsKey(sItem.objectId))
            {
                currentItemName.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = StoreAssets.CHARACTERPRIZES[sItem.objectId].ToString();
            }
            else
            {
                currentItemName.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "No Price Found";
                canbebought = false;
            }

            // Clearing the listeners first leaves exactly one handler, bound to the current item.
            // Otherwise, handlers from earlier selections would stack and all fire on one click.
            currentItemName.transform.GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
            currentItemName.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if(canbebought)
                    {
                        // Scrolling stays disabled while a popup is open; every close path sets
                        // touchEnabled back to true.
                        touchEnabled = false;
                        CancelAllTouches();
                        Popup pop = _menuhandler.GetPopup(Utils.Popups.DirectBuy);
                        Popup.BtnDelegate up, ui;
                        // The popup icon comes from the item's Image, or from its SpriteRenderer
                        // when there is no Image.
                        Image img = sItem.imageObj.GetComponent<Image>();
                        Sprite sprite = null;
                        if (img != null)
                        {
                            sprite = img.sprite;
                        }
                        else
                        {
                            sprite = sItem.imageObj.GetComponent<SpriteRenderer>().sprite;
                        }
                        // Enough coins opens the DirectBuy confirmation. Otherwise, the OutOfCoins
                        // popup opens, and its second button leads to the IAP shop.
                        if (SingletonBase<GameManager>.Instance.PlayerData.coins >= StoreAssets.CHARACTERPRIZES[sItem.objectId])
                        {
                            pop.Init(
                                SingletonBase<LocalizationManager>.Instance.GetFormattedString("use_x_coins_to_buy_y", new string[] { StoreAssets.CHARACTERPRIZES[sItem.objectId].ToString(), sItem.name }),
                                string.Empty,
                                StoreAssets.CHARACTERPRIZES[sItem.objectId].ToString(), sItem.name, string.Empty, sprite, new Vector2(120f, 120f),
                                () =>
                                {
                                    touchEnabled = true;
                                    pop.Hide();
                                },
                                () =>
                                {
                                    // Refresh resorts the list, so the bought car moves among the
                                    // unlocked cars. The loop finds its new index by building
                                    // items and comparing ids. If no item matches, pos ends at
                                    // ItemCount.
                                    bool success = SingletonBase<GameManager>.Instance.BuyCharacter(sItem.objectId);
                                    if (success)
                                    {
                                        _unlockedItemSelected = true;
                                        sItem.isLocked = false;
                                        Refresh();
                                        int pos = 0;
                                        for (int i = 0; i < ItemCount; i++)
                                        {
                                            GameObject obj = ObjectAtIndex(i, true);
                                            CarSelectionScrollViewItem btnItem = obj.GetComponent<CarSelectionScrollViewItem>();
                                            if (btnItem.objectId == sItem.objectId)
                                            {
                                                break;
                                            }
                                            pos++;
                                        }
                                        GoToItem(pos);
                                    }

                                    // Whether or not the purchase succeeded, the same popup is
                                    // reused as a confirmation: new title, check-mark button,
                                    // hidden labels, replayed Show animation and particles, and a
                                    // button that now only closes it.
                                    pop.titleObj.GetComponent<Text>().text = SingletonBase<LocalizationManager>.Instance.GetString("new_character");
                                    pop.SetButtonImage(pop.button2Obj, SingletonBase<AssetManager>.Instance.GetSprite("CheckButtonSmallUp"), SingletonBase<AssetManager>.Instance.GetSprite("CheckButtonSmallDown"));
                                    pop.button2Obj.transform.GetChild(0).gameObject.SetActive(false);
                                    pop.button2Obj.transform.GetChild(1).gameObject.SetActive(false);
                                    pop.button2Obj.GetComponent<Button>().onClick.RemoveAllListeners();
                                    pop.GetComponent<Animator>().SetTrigger("Show");
                                    pop.uiParticleEffect.SetActive(true);
                                    pop.button2Obj.GetComponent<Button>().onClick.AddListener(
                                        () =>
                                        {
                                            pop.Hide();
                                            touchEnabled = true;
                                        });
                                    // UnlockCar only calls Refresh, so the list is rebuilt again
                                    // here on both success and failure, and CurrentItem is set
                                    // back to 0.
                                    UnlockCar(sItem.objectId);

                                }, -1f);
                            _menuhandler.ShowPopup(pop, true);
                            // Set after ShowPopup so the popup canvas draws above the list's
                            // canvases.
                            pop.GetComponent<Canvas>().sortingOrder = 2500;
                        }
                        else
                        {
                            pop = _menuhandler.GetPopup(Utils.Popups.OutOfCoins);
                            pop.Init(SingletonBase<LocalizationManager>.Instance.GetString("not_enough_coins"),
                                SingletonBase<LocalizationManager>.Instance.GetString("get_more_coins_to_buy_new_content"),
                                string.Empty, string.Empty, string.Empty, null, new Vector2(120f, 120f),
                                () =>
                                {
                                    touchEnabled = true;
                                    pop.Hide();
                                },
                                () =>
                                {
                                    touchEnabled = true;
                                    pop.Hide();
                                    _menuhandler.TransitionToNextScreen(Utils.Menus.IAPShop);
                                }, -1f);
                            _menuhandler.ShowPopup(pop, true);
                            pop.GetComponent<Canvas>().sortingOrder = 2500;
                        }
                    }
                });
        }

        // Plays on every selection, including the one triggered by OnEnable.
        SingletonBase<AudioManager>.Instance.FXPlayOneShot("char_swap", 0.4f, 1f, 0f, true);
    }

    private void OnEnable()
    {
        // Re-applies the current selection each time the view is enabled, building that item if it
        // is not cached.
        ItemSelected(ObjectAtIndex(CurrentItem, true), this);
    }

    public override void ScrollUpdate()
    {
        base.ScrollUpdate();
    }

    void Highlight()
    {
        // Each highlight helper does nothing when no highlight object is assigned.
        if (highlightImageObj != null)
        {
            highlightImageObj.SetActive(true);
        }
    }

    void ResetAnimation()
    {
        if (highlightImageObj != null)
        {
            // Requires an Animator on the highlight object.
            highlightImageObj.GetComponent<Animator>().SetTrigger("Reset");
        }
    }

    void UnHighlight()
    {
        if (highlightImageObj != null)
        {
            highlightImageObj.SetActive(false);
        }
    }

    #region Refresh List

    /// <summary>
    /// Clears the cache and destroys every cached item, then CreateList re-reads unlock state and
    /// resorts. ObjectAtIndex rebuilds items lazily afterwards.
    /// </summary>
    public void Refresh()
    {
        base.Refresh();
        CurrentItem = 0;
        // The values are copied out first because Clear drops the only references to them.
        GameObject[] itemsToDestroy = new GameObject[_itemCache.Count];
        int i = 0;
        foreach (GameObject item in _itemCache.Values)
        {
            itemsToDestroy[i] = item;
            i++;
        }
        _itemCache.Clear();
        for (int j = itemsToDestroy.Length - 1; j >= 0; j--)
        {
            Destroy(itemsToDestroy[j]);
        }
        itemsToDestroy = null;
        CreateList();
    }

    public void UnlockCar(int id)
    {
        // The id is not used; every call rebuilds the whole list.
        Refresh();
    }
    #endregion
}
