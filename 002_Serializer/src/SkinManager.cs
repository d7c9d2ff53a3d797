/*
 * Builds and applies character skins. It caches every skin set and skin part by id, turns an
 * outfit (one skin-set id per skin group) into parts spawned under a car's CarSkinAnchors, and
 * reads and writes the outfits and unlocked parts kept in GameManager.PlayerData. Init must run
 * before any lookup, since the caches start null. Unlock keys are a set id followed by a group
 * name, and saved outfits are keyed by character name plus "P1" or "P2". Loading an outfit removes
 * the registered parts of each group, resolves anchor names through CharacterSkinGroups, then
 * spawns and registers the new parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
public class SkinManager : SingletonBase<SkinManager>
{
    /// <summary>
    /// Per character, lists which anchor names (part keys) belong to each skin group.
    /// GetPartsForCustomOutfit and GetRenderersForGroup read it.
    /// </summary>
    [SerializeField]
    private List<SkinGroup> CharacterSkinGroups;
    /// <summary>
    /// Maps a skin set id to its set and is built by AddSkins. For a repeated id, the first set
    /// wins.
    /// </summary>
    Dictionary<string, SkinSet> foundSkinSets;
    /// <summary>
    /// Maps a part id to its part across all sets. For a duplicate id, the first part wins.
    /// </summary>
    Dictionary<string, SkinPart> SkinParts;

    /// <summary>
    /// Inspector list of skin sets for one character. The default list has one empty entry per
    /// character, named after it.
    /// </summary>
    [System.Serializable]
    private class CharacterSkinsets
    {
        public string Name;
        public CarID Character;
        public List<SkinSet> Skinsets;

        public CharacterSkinsets(string n, CarID c, List<SkinSet> sets)
        {
            Name = n;
            Character = c;
            Skinsets = sets;
        }
    }

    [SerializeField]
    private List<CharacterSkinsets> AllSkinsets = new List<CharacterSkinsets>()
    {
        new CharacterSkinsets(CarID.motocross2.ToString(), CarID.motocross2, new List<SkinSet>()),
        new CharacterSkinsets(CarID.sportscar.ToString(), CarID.sportscar, new List<SkinSet>()),
        new CharacterSkinsets(CarID.monster.ToString(), CarID.monster, new List<SkinSet>()),
        new CharacterSkinsets(CarID.offroad_sheriff.ToString(), CarID.offroad_sheriff, new List<SkinSet>()),
        new CharacterSkinsets(CarID.formula.ToString(), CarID.formula, new List<SkinSet>()),
        new CharacterSkinsets(CarID.tank.ToString(), CarID.tank, new List<SkinSet>()),
        new CharacterSkinsets(CarID.quadknight.ToString(), CarID.quadknight, new List<SkinSet>()),
        new CharacterSkinsets(CarID.hockeyguy.ToString(), CarID.hockeyguy, new List<SkinSet>()),
        new CharacterSkinsets(CarID.rhino.ToString(), CarID.rhino, new List<SkinSet>()),
        new CharacterSkinsets(CarID.soccerplayer.ToString(), CarID.soccerplayer, new List<SkinSet>()),
        new CharacterSkinsets(CarID.tiger.ToString(), CarID.tiger, new List<SkinSet>()),
        new CharacterSkinsets(CarID.basketballplayer.ToString(), CarID.basketballplayer, new List<SkinSet>()),
        new CharacterSkinsets(CarID.dragster.ToString(), CarID.dragster, new List<SkinSet>()),
        new CharacterSkinsets(CarID.fox.ToString(), CarID.fox, new List<SkinSet>())
    };

    /// <summary>
    /// Coroutine form of the load so callers can yield on it. All the work is done before the
    /// single yield.
    /// </summary>
    public IEnumerator Init()
    {
        LoadAllSkins();
        yield return null;
    }

    /// <summary>
    /// Rebuilds both caches from scratch, so sets removed from AllSkinsets drop out of the lookups.
    /// </summary>
    private void LoadAllSkins()
    {
        foundSkinSets = new Dictionary<string, SkinSet>();
        SkinParts = new Dictionary<string, SkinPart>();
        AddSkins();
    }

    private void AddParts(List<SkinSet.SkinPartGroup> parts)
    {
        foreach (var partGroup in parts)
        {
            foreach (var part in partGroup.Parts)
            {
                if (!SkinParts.ContainsKey(part.Id))
                {
                    SkinParts.Add(part.Id, part);
                }
                else
                {
                    Debug.Log("Part with ID: " + part.Id + " Already exits, Check skins pat ids for duplicates");
                }
            }
        }
    }

    private void AddSkins()
    {
        foreach (var skinset in AllSkinsets)
        {
            foreach (var skin in skinset.Skinsets)
            {
                // A set whose id is already cached is skipped entirely, including its parts and
                // any bundle unlock.
                if (foundSkinSets.ContainsKey(skin.Id))
                {
                    Debug.Log("Set with id: " + skin.Id + " Already Exists, Check added skins!");
                    continue;
                }

                // Bundle sets are unlocked for every skin group at load time. A set with id "X"
                // adds "XHelmet", "XCar" and so on for each SkinGroups value not yet present.
                if (skin.SkinUnlockType == SkinUnlockType.INAPP_BUNDLE)
                {
                    foreach (SkinGroups sg in Enum.GetValues(typeof(SkinGroups)))
                    {
                        if (!GameManager.instance.PlayerData.UnlockedParts.Contains(skin.Id + sg.ToString()))
                        {
                            GameManager.instance.PlayerData.UnlockedParts.Add(skin.Id + sg.ToString());
                        }
                    }
                }
                foundSkinSets.Add(skin.Id, skin);
                AddParts(skin.SkinParts);
            }
        }
    }

    

    /// <summary>
    /// Fetches a copy of the saved outfit for this character and player slot and gives it to the
    /// car's CarBehavior, if the car has one. It then rebuilds the car's parts from that outfit.
    /// </summary>
    public GameObject LoadCustomOutfit(CarSkinAnchors anchors, int carId, bool player1)
    {
        string kStr = ((CarID)carId).ToString();
        if(player1)
        {
            kStr += "P1";
        }            
        else
        {
            kStr += "P2";
        }

            
        SportsCustomOutfit outfit = GetCustomOufit((CarID)carId, player1);

        CarBehavior carBehavior = anchors.GetComponent<CarBehavior>();
        if (carBehavior != null)
        {
            carBehavior.CurrentOutfit = outfit;
        }

        return LoadOutfit(outfit, anchors);
    }

    /// <summary>
    /// "Default" expands to the built-in set for the car, so the formula car gives
    /// "DefaultformulaSkin". A cache miss triggers one full reload, and if the id is still missing
    /// the car is returned unchanged.
    /// </summary>
    public GameObject LoadSkinSet(CarSkinAnchors anchors, string id, int carId)
    {
        // If its one of the inbuilt ones append "Skin" to the end of it
        if (id == "Default")
        {
            id += ((CarID)carId).ToString() + "Skin";
        }

        // If we cant find the set in the pre-created cache, reload the sets (will happen if in editor)
        if (!foundSkinSets.ContainsKey(id))
        {
            LoadAllSkins();
        }

        // and load it
        if (foundSkinSets.ContainsKey(id))
        {
            return LoadSkinSet(foundSkinSets[id], anchors);
        }
        else
        {
            return anchors.gameObject;
        }
    }

    /// <summary>
    /// An unknown part id spawns nothing and returns the anchor's own GameObject instead of a new
    /// part.
    /// </summary>
    private GameObject LoadPart(string partId, Transform anchor)
    {
        if (SkinParts.ContainsKey(partId))
        {
            return LoadPart(SkinParts[partId], anchor);
        }

        return anchor.gameObject;
    }

    /// <summary>
    /// The copy sits at the anchor's origin with unit local scale and becomes the anchor's first
    /// child.
    /// </summary>
    private GameObject LoadPart(SkinPart part, Transform anchor)
    {
        GameObject partObj = Instantiate(part.SkinObject);
        partObj.transform.SetParent(anchor);
        partObj.transform.localPosition = Vector3.zero;
        partObj.transform.localScale = Vector3.one;
        partObj.transform.SetAsFirstSibling();

        return partObj;
    }

    /// <summary>
    /// Spawns every part of the set whose key matches an anchor name. These parts are not
    /// registered with AddPart, so RemoveParts does not remove them later.
    /// </summary>
    private GameObject LoadSkinSet(SkinSet skinset, CarSkinAnchors anchors)
    {
        // convert these to dictionaries to make SUPER quick searches
        Dictionary<string, List<SkinPart>> partDict = skinset.GetSkinPartsAsDictionary();
        Dictionary<string, Transform> anchorsDict = anchors.GetAnchorsAsDictionary();

        foreach (string key in partDict.Keys)
        {
            if (anchorsDict.ContainsKey(key))
            {
                foreach (var part in partDict[key])
                {
                    Transform parent = anchorsDict[key];
                    LoadPart(part, parent);
                }
            }
            else
            {
                Debug.Log("Tried to load part: " + key + ", but there is no anchor for it in the object " + anchors.gameObject.name);
            }
        }

        return anchors.gameObject;
    }

    /// <summary>
    /// Clears the registered parts of every skin group first, so switching outfits does not stack
    /// parts. Each spawned object is registered under its part's group so the next call removes it.
    /// Anchors with no Transform assigned are skipped.
    /// </summary>
    public GameObject LoadOutfit(SportsCustomOutfit outfit, CarSkinAnchors anchors)
    {
        foreach (SkinGroups sg in Enum.GetValues(typeof(SkinGroups)))
        {
            anchors.RemoveParts(sg);
        }

        Dictionary<string, Transform> anchorsDict = anchors.GetAnchorsAsDictionary();
        Dictionary<string, List<TempPart>> partsDict = GetPartsForCustomOutfit(outfit);

        foreach (string key in partsDict.Keys)
        {
            if (anchorsDict.ContainsKey(key))
            {
                // foreach part keep on loading it
                foreach (TempPart part in partsDict[key])
                {
                    if (anchorsDict[key] != null)
                    {
                        GameObject temp = LoadPart(part.partId, anchorsDict[key]);
                        anchors.AddPart(part.skinGroup, temp.transform);
                    }
                }
            }
            else
            {
                Debug.Log("Tried to load part: " + key + ", but there is no anchor for it in the object " + anchors.gameObject.name);
            }
        }

        return anchors.gameObject;
    }

    /// <summary>
    /// Collects the part ids in list order.
    /// </summary>
    private List<string> PartIds(List<SkinPart> parts)
    {
        List<string> ids = new List<string>();

        foreach (var part in parts)
        {
            ids.Add(part.Id);
        }

        return ids;
    }

    /// <summary>
    /// Pairs a part id with the skin group it was chosen for, so LoadOutfit can register the
    /// spawned object under that group.
    /// </summary>
    private class TempPart
    {
        public string partId;
        public SkinGroups skinGroup;
    }

    private Dictionary<string, List<TempPart>> GetPartsForCustomOutfit(SportsCustomOutfit outfit)
    {
        // reference equivalents
        // string: anchor string id, list shows anchor has to be parented to
        // SkinPart will show what to parent to the anchors
        Dictionary<string, List<TempPart>> anchorToPartDict = new Dictionary<string, List<TempPart>>();

        // returns the spart that are associated with each skin in the custom outfit object
        // get the skin group types for this character
        // skingroup > names
        Dictionary<SkinGroups, List<string>> sgToPartNameDict = new Dictionary<SkinGroups, List<string>>();

        // Only the first CharacterSkinGroups entry for the character is used. With no entry the
        // map stays empty, and sgToPartNameDict[sg] below throws for any group whose id is not
        // "None".
        foreach (var group in CharacterSkinGroups)
        {
            if (group.Character == outfit.character)
            {
                // then we found the right outfit structure
                foreach (var sgType in group.SkinGroupTypes)
                {
                    // Listing the same group type twice for one character throws, because
                    // Dictionary.Add rejects repeated keys.
                    sgToPartNameDict.Add(sgType.groupType, sgType.partKeys);
                }
                break;
            }
        }

        // get the dictionarys for matching skinsets (with partType > parts component)
        foreach (SkinGroups sg in Enum.GetValues(typeof(SkinGroups)))
        {
            // each skin group type has a skinset to display
            string currentId = outfit.SkinsetGroupToSkinsetID[sg];

            // "None" leaves the group with no parts.
            if (currentId == "None")
            {
                // will get picked up as the default renderer if unique
                continue;
            }

            Dictionary<string, List<SkinPart>> partDict;
            // An id that is not cached falls back to the player-one default set for the character,
            // such as "DefaultfoxSkin", and that set must exist in the cache.
            if (foundSkinSets.ContainsKey(currentId))
            {
                partDict = foundSkinSets[currentId].GetSkinPartsAsDictionary();
            }
            else
            {
                partDict = foundSkinSets["Default" + outfit.character.ToString() + "Skin"].GetSkinPartsAsDictionary();
            }

            // use the part group type to get the part lists == parts (equivalent to "Head" > {"1", "2", "3"} )
            foreach (var partName in sgToPartNameDict[sg])
            {
                // Every part key listed for the group must exist in the chosen set's dictionary,
                // or the indexer throws. If two groups share a part key, the Add below throws.
                List<TempPart> tempParts = new List<TempPart>();
                foreach (SkinPart skinPart in partDict[partName])
                {
                    TempPart tmp = new TempPart();
                    tmp.partId = skinPart.Id;
                    tmp.skinGroup = sg;
                    tempParts.Add(tmp);
                }

                // empty will descale the anchor
                anchorToPartDict.Add(partName, tempParts);
            }
        }
        // The result maps each anchor name to the parts to spawn there, each tagged with its
        // group.
        return anchorToPartDict;
    }

    /// <summary>
    /// One entry in a skin picker: the set id, the group shown, the spawned preview object and how
    /// the skin unlocks.
    /// </summary>
    public class SkinThumbnail
    {
        public string Id;
        public SkinGroups skinGroup;
        public GameObject ThumbGameObjectInstance;
        public SkinUnlockType skinUnlockType;
    }

    /// <summary>
    /// Builds one thumbnail per skin set of the car, in AllSkinsets order. Each preview gives
    /// Helmet, Effects and Car the slot's default set (Default for player one, Red for player two),
    /// then swaps in the shown set for the requested group. For the tank, player two, group Helmet
    /// and set "X", Helmet gets "X" and the other two get "RedtankSkin".
    /// </summary>
    public List<SkinThumbnail> GetThumbnails(CarID car, SkinGroups skinGroup, bool player1 = true)
    {
        List<SkinThumbnail> thumbnails = new List<SkinThumbnail>();
        foreach (var skinsetgroup in AllSkinsets)
        {
            if (skinsetgroup.Character == car)
            {
                // we found the skin group
                foreach (var skinset in skinsetgroup.Skinsets)
                {
                    SkinThumbnail thumbnail = new SkinThumbnail();
                    thumbnail.Id = skinset.Id;
                    thumbnail.skinGroup = skinGroup;
                    thumbnail.skinUnlockType = skinset.SkinUnlockType;

                    SportsCustomOutfit outfit = new SportsCustomOutfit();
                    outfit.character = car;
                    outfit.SkinsetGroupToSkinsetID = new Utils.SerializableDictionary<SkinGroups, string>();

                    string skinDefaultId = player1 ? "Default" + car.ToString() + "Skin" : "Red" + car.ToString() + "Skin";

                    outfit.SkinsetGroupToSkinsetID.Add(SkinGroups.Helmet, skinDefaultId);
                    outfit.SkinsetGroupToSkinsetID.Add(SkinGroups.Effects, skinDefaultId);
                    outfit.SkinsetGroupToSkinsetID.Add(SkinGroups.Car, skinDefaultId);

                    // overide the actual skin so the thumb has a preview
                    outfit.SkinsetGroupToSkinsetID[skinGroup] = skinset.Id;

                    List<SkinGroups> otherSkinsToHide = new List<SkinGroups>();

                    // Every group other than the previewed one is passed to
                    // GameManager.GetThumbnail as one to hide.
                    foreach (SkinGroups sg in Enum.GetValues(typeof(SkinGroups)))
                    {
                        if (sg != skinGroup)
                        {
                            otherSkinsToHide.Add(sg);
                        }
                    }

                    thumbnail.ThumbGameObjectInstance = GameManager.Instance.GetThumbnail((int)car, true, -1, otherSkinsToHide, true, outfit, string.Empty, false, "UI", 0);
                    thumbnails.Add(thumbnail);
                }
                // Stops at the first AllSkinsets entry for the car.
                break;
            }
        }
        return thumbnails;
    }

    /// <summary>
    /// Writes the chosen set id into the saved outfit for this character and slot, first creating
    /// that outfit with defaults if it is missing. It then re-dresses the given object, if there is
    /// one.
    /// </summary>
    public GameObject ChangeCustomSkinGroup(string skinID, SkinGroups skinGroup, CarID character, bool isPlayer1 = true, GameObject changeSkinForThisObject = null, bool isThumbnail = true)
    {
        string kStr = character.ToString() + (isPlayer1 ? "P1" : "P2");
        if (!GameManager.instance.PlayerData.CustomOutfits.ContainsKey(kStr))
        {
            // Called only to create and store the default outfit; the returned copy is not used.
            GetCustomOufit(character, isPlayer1);
        }

        // set the the id of the saved outfit
        if (GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID == null)
        {
            GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID = new Utils.SerializableDictionary<SkinGroups, string>();
        }

        if (!GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID.ContainsKey(skinGroup))
        {
            GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID.Add(skinGroup, "None");
        }
        GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID[skinGroup] = skinID;

        // then load it into the game object
        if (changeSkinForThisObject != null)
        {
            CarSkinAnchors shellAnchors = changeSkinForThisObject.GetComponent<CarSkinAnchors>();
            if (shellAnchors != null    )
            {
                // Reloads from the saved outfit just updated, so the object shows the new choice.
                LoadCustomOutfit(shellAnchors, (int)character, isPlayer1);
            }
        }

        if (isThumbnail && changeSkinForThisObject != null)
        {
            // In thumbnail mode every SpriteRenderer under the object moves to the UI layer and
            // sorting layer. Its sorting order rises by 5 from its current value, and it shows
            // only inside a sprite mask.
            List<SpriteRenderer> allRenderers = GameManager.GetAllComponentRecursively<SpriteRenderer>(changeSkinForThisObject.transform);
            foreach (var renderer in allRenderers)
            {
                renderer.gameObject.layer = LayerMask.NameToLayer("UI");
                renderer.sortingLayerName = "UI";
                renderer.sortingOrder += 5;
                renderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            }
        }
        return changeSkinForThisObject;
    }

    /// <summary>
    /// Returns an empty string when no outfit is saved for the slot or the group has no entry.
    /// </summary>
    public string GetCharacterSkinId(SkinGroups sg, CarID character, bool isplayer1 = true)
    {
        string kStr = character.ToString() + (isplayer1 ? "P1" : "P2");

        if (GameManager.instance.PlayerData.CustomOutfits.ContainsKey(kStr)
            && GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID != null
            && GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID.ContainsKey(sg))
        {
            return GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID[sg];
        }
        return string.Empty;
    }

    /// <summary>
    /// If the id and sg passed in match what the use has in its outfit, return true
    /// </summary>
    /// <returns><c>true</c>, if character is wearing skin was padded, <c>false</c> otherwise.</returns>
    public bool CharacterIsWearingSkin(string id, SkinGroups sg, CarID character, bool isplayer1 = true)
    {
        return id == GetCharacterSkinId(sg, character, isplayer1);
    }

    /// <summary>
    /// Updates the outfit.
    /// </summary>
    /// <returns><c>true</c>, if the skin group you equipped was already unlocked, <c>false</c> otherwise.</returns>
    public bool UpdateOutfit(SportsCustomOutfit outfit, SkinGroups sg, string skinID, bool blue)
    {
        // Same key as the saved outfits: the character name plus "P1" when blue, else "P2".
        string kStr = outfit.character.ToString() + (blue ? "P1" : "P2");

        bool isOutfitUnlocked = false;
        if (!outfit.SkinsetGroupToSkinsetID.ContainsKey(sg))
        {
            outfit.SkinsetGroupToSkinsetID.Add(sg, skinID);
        }
        // The passed outfit always gets the new id, locked or not, so it can be previewed.
        outfit.SkinsetGroupToSkinsetID[sg] = skinID;

        // The saved outfit changes only when the part is unlocked and already has an entry for the
        // group. The return value reports only the unlock check.
        if (GameManager.instance.PlayerData.UnlockedParts.Contains(skinID + sg.ToString()))
        {
            if (GameManager.instance.PlayerData.CustomOutfits.ContainsKey(kStr)
                 && GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID.ContainsKey(sg))
            {
                GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID[sg] = outfit.SkinsetGroupToSkinsetID[sg];
            }
            isOutfitUnlocked = true;
        }
        return isOutfitUnlocked;
    }

    /// <summary>
    /// On first use, creates the saved outfit with every group set to the slot's default set; the
    /// fox for player two gives "RedfoxSkin". It then returns a copy.
    /// </summary>
    public SportsCustomOutfit GetCustomOufit(CarID character, bool isPlayer1)
    {
        string kStr = character.ToString() + (isPlayer1 ? "P1" : "P2");
        if (!GameManager.instance.PlayerData.CustomOutfits.ContainsKey(kStr))
        {
            GameManager.instance.PlayerData.CustomOutfits.Add(kStr, new SportsCustomOutfit());
            GameManager.instance.PlayerData.CustomOutfits[kStr].character = character;
            GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID = new Utils.SerializableDictionary<SkinGroups, string>();

            string skinDefaultId = character.ToString() + "Skin";
            if (isPlayer1)
            {
                skinDefaultId = "Default" + skinDefaultId;
            }
            else
            {
                skinDefaultId = "Red" + skinDefaultId;
            }

            foreach (SkinGroups sg in Enum.GetValues(typeof(SkinGroups)))
            {
                GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID.Add(sg, skinDefaultId);
            }
        }

        // The copy has its own map, so editing it leaves the saved outfit alone. Saved changes go
        // through ChangeCustomSkinGroup or UpdateOutfit.
        SportsCustomOutfit outfit = new SportsCustomOutfit();
        outfit.character = GameManager.instance.PlayerData.CustomOutfits[kStr].character;
        outfit.id = GameManager.instance.PlayerData.CustomOutfits[kStr].id;

        outfit.SkinsetGroupToSkinsetID = new Utils.SerializableDictionary<SkinGroups, string>();

        foreach (SkinGroups sgType in GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID.Keys)
        {
            outfit.SkinsetGroupToSkinsetID.Add(sgType, GameManager.instance.PlayerData.CustomOutfits[kStr].SkinsetGroupToSkinsetID[sgType]);
        }

        return outfit;
    }

    /// <summary>
    /// Builds an unsaved outfit from three ids. When helmetId lacks "Skin", each id gets the
    /// character name plus "Skin" appended, so the fox with helmet "Red" gives "RedfoxSkin".
    /// Otherwise all three ids are used as given.
    /// </summary>
    public SportsCustomOutfit GetCustomOufit(CarID character, string helmetId, string bodyId, string tyreId)
    {
        string skinDefaultId = string.Empty;
        if (!helmetId.Contains("Skin"))
        {
            skinDefaultId = character.ToString() + "Skin";
        }

        SportsCustomOutfit outfit = new SportsCustomOutfit();
        outfit.character = character;
        outfit.id = skinDefaultId;

        outfit.SkinsetGroupToSkinsetID = new Utils.SerializableDictionary<SkinGroups, string>();
        outfit.SkinsetGroupToSkinsetID.Add(SkinGroups.Car, bodyId + skinDefaultId);
        outfit.SkinsetGroupToSkinsetID.Add(SkinGroups.Helmet, helmetId + skinDefaultId);
        outfit.SkinsetGroupToSkinsetID.Add(SkinGroups.Effects, tyreId + skinDefaultId);
        return outfit;
    }

    /// <summary>
    /// Uses the same defaults GetCustomOufit stores on first use, but saves nothing.
    /// </summary>
    public SportsCustomOutfit GetDefaultOutfit(CarID character, bool isPlayer1)
    {
        string skinDefaultId = character.ToString() + "Skin";
        if (isPlayer1)
        {
            skinDefaultId = "Default" + skinDefaultId;
        }
        else
        {
            skinDefaultId = "Red" + skinDefaultId;
        }

        SportsCustomOutfit outfit = new SportsCustomOutfit();
        outfit.character = character;
        outfit.id = skinDefaultId;
        outfit.SkinsetGroupToSkinsetID = new Utils.SerializableDictionary<SkinGroups, string>();
        foreach (SkinGroups sg in Enum.GetValues(typeof(SkinGroups)))
        {
            outfit.SkinsetGroupToSkinsetID.Add(sg, skinDefaultId);
        }

        return outfit;
    }

    /// <summary>
    /// Gets the SpriteRenderers in all skin anchors for this skin group, to change sorting layers
    /// </summary>
    /// <returns>The renderers for group.</returns>
    /// <param name="anchors">Anchors.</param>
    /// <param name="groups">Groups.</param>
    public List<SpriteRenderer> GetRenderersForGroup(CarSkinAnchors anchors, SkinGroups groups, CarID id)
    {
        // Anchor names for the group come from the first CharacterSkinGroups entry for the
        // character; if there is none, the result is empty.
        List<string> skinAnchorIds = new List<string>();

        foreach (var skingroup in CharacterSkinGroups)
        {
            if (skingroup.Character == id)
            {
                // we found the skin group
                
                foreach (var stype in skingroup.SkinGroupTypes)
                {
                    if (stype.groupType == groups)
                    {
                        foreach (var partKey in stype.partKeys)
                        {
                            skinAnchorIds.Add(partKey);
                        }
                    }
                }
                break;
            }
        }

        List<GameObject> anchorObjects = new List<GameObject>();

        foreach (CarSkinAnchors.SkinAnchor anchrpnt in anchors.Anchors)
        {
            // Anchors with no Transform assigned are skipped.
            if (skinAnchorIds.Contains(anchrpnt.AnchorName) && anchrpnt.AnchorPoint != null)
            {
                anchorObjects.Add(anchrpnt.AnchorPoint.gameObject);
            }
        }

        List<SpriteRenderer> renderers = new List<SpriteRenderer>();
        foreach (GameObject obj in anchorObjects)
        {
            renderers.AddRange(GameManager.GetAllComponentRecursively<SpriteRenderer>(obj.transform));
        }

        return renderers;
    }

    /// <summary>
    /// The id of one of the character's skin sets, picked at random (an AI opponent's look).
    /// </summary>
    public string GetRandomSkin(CarID character)
    {
        // Uses the first AllSkinsets entry for the character. Random.Range with ints excludes its
        // upper bound, so it picks an index from 0 to Count-1. Returns null when the character has
        // no entry.
        foreach (var skinset in AllSkinsets)
        {
            if (skinset.Character == character)
            {
                return skinset.Skinsets[UnityEngine.Random.Range(0, skinset.Skinsets.Count)].Id;
            }
        }

        return null;
    }

    /// <summary>
    /// The unlock key is the set id followed by the group name, so "X" with Helmet gives "XHelmet".
    /// </summary>
    public bool HasSkinPart(string id, SkinGroups skinGroup)
    {
        return GameManager.instance.PlayerData.UnlockedParts.Contains(id + skinGroup.ToString());
    }

    /// <summary>
    /// Unlocks every group of every cached set, so the caches must be loaded first.
    /// </summary>
    public void UnlockAllSkins()
    {
        foreach (var skin in foundSkinSets.Values)
        {
            foreach (SkinGroups sg in Enum.GetValues(typeof(SkinGroups)))
            {
                GameManager.Instance.PlayerData.UnlockedParts.Add(skin.Id + sg.ToString());
            }
        }
    }

    /// <summary>
    /// Uses the same set id for Helmet, Effects and Car, leaves the outfit's id unset and saves
    /// nothing.
    /// </summary>
    public SportsCustomOutfit GetOutfitBySkinID(string skinID, CarID car, bool player1)
    {
        SportsCustomOutfit oufit = new SportsCustomOutfit();
        oufit.character = car;
        oufit.SkinsetGroupToSkinsetID = new Utils.SerializableDictionary<SkinGroups, string>();

        oufit.SkinsetGroupToSkinsetID.Add(SkinGroups.Helmet, skinID);
        oufit.SkinsetGroupToSkinsetID.Add(SkinGroups.Effects, skinID);
        oufit.SkinsetGroupToSkinsetID.Add(SkinGroups.Car, skinID);
        return oufit;
    }

    /// <summary>
    /// The check runs one way: every group in a must appear in b with the same id, but groups only
    /// b has are ignored.
    /// </summary>
    public bool OutfitIsSame(SportsCustomOutfit a, SportsCustomOutfit b)
    {
        if(a.character != b.character)
        {
            return false;
        }

        foreach(SkinGroups sg in a.SkinsetGroupToSkinsetID.Keys)
        {
            if (!b.SkinsetGroupToSkinsetID.ContainsKey(sg))
            {
                return false;
            }

            if(a.SkinsetGroupToSkinsetID[sg] != b.SkinsetGroupToSkinsetID[sg])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Removes the first child named "DefaultRenderer" at this level, then does the same for every
    /// child down the hierarchy. Unity's Destroy is deferred, so the removed child is still walked
    /// in this pass.
    /// </summary>
    public void RemoveAllDefaultRenderers(Transform tr)
    {
        Transform found = tr.Find("DefaultRenderer");
        if (found != null)
        {
            Destroy(found.gameObject);
        }
        
        foreach (Transform t in tr)
        {
            RemoveAllDefaultRenderers(t);
        }
    }
}
