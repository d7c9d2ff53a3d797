/*
 * Logs the device in to PlayFab and then pulls title configuration through cloud script calls into
 * shared game state. Initialize sets the title ID and calls Login; the login success callback
 * stores the player ID, marks the manager initialized, raises PlayfabInitialized and starts the
 * asynchronous queries. Each query pairs a Start method, which names a cloud function, with a
 * handler that reads one key from the returned JSON object and parses or copies it into
 * GameManager or this class. A response that lacks the expected key is ignored, and every request
 * failure goes to ErrorCallback.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using PlayFab.Json;

public class PlayfabManager
{
    /// <summary>
    /// NA is the default until a login attempt finishes; the login callbacks set one of the other
    /// three values.
    /// </summary>
    public enum LoginResult { NA, NewAccount, OldAccount, Error };

    public LoginResult loginResult;    

    public string playfabId;

    /// <summary>
    /// Stays null until the first youtubeContent response that has a youtubeVideos key, then is
    /// replaced with a fresh dictionary on each such response.
    /// </summary>
    public Dictionary<string, string> youtubeContent;

    public Dictionary<string, string> everyplayContent;

    public delegate void InitializedEvent();

    /// <summary>
    /// Static, so subscribers hear about initialization without holding a reference to this
    /// instance.
    /// </summary>
    public static event InitializedEvent PlayfabInitialized;    

    public readonly string titleId = "YOUR_TITLE_ID";
    public readonly string keychainDeviceIDKey = "device_id";
    public readonly string keychainService = "driveaheadsports";

    /// <summary>
    /// Set to true only inside the login success callback, so it stays false when the debug check
    /// skips initialization or the login fails.
    /// </summary>
    public bool Initialized { get; private set; }
    
    public void Initialize()
    {
        // When skipped here, no title ID is set, no login happens and none of the queries run.
        if (Debug.isDebugBuild && GameManager.Instance.playfabDisabledInDebug)
        {
            return;
        }

        // PlayFabSettings.TitleId must be set before any PlayFabClientAPI call, so this line comes
        // before Login.
        PlayFabSettings.TitleId = titleId;

        Login(titleId);
    }

    private void Login(string titleId)
    {
        // The device identifier is the custom ID, so the PlayFab account is bound to this device;
        // with CreateAccount set, the first login from a device creates the account.
        var customId = SystemInfo.deviceUniqueIdentifier;

        var request = new LoginWithCustomIDRequest
        {
            TitleId = titleId,
            CreateAccount = true,
            CustomId = customId            
        };

        PlayFabClientAPI.LoginWithCustomID(request, result => {
            playfabId = result.PlayFabId;
            GameManager.Instance.PlayerData.playfabID = result.PlayFabId;
            Initialized = true;
            
            // Subscribers run before the queries start and before loginResult is set, so inside
            // the event loginResult still holds its earlier value, NA on a first login.
            PlayfabManager.PlayfabInitialized?.Invoke();

            // These requests run asynchronously and their handlers may complete in any order, so
            // none of them may depend on another's result.
            StartDataQuery();
            StartYouTubeQuery();
            StartEveryplayQuery();
            StartCrossPromoQuery();
            StartCrossPromoARQuery();
            StartCrossPromoARLinkQuery();
            GameManager.Instance.SetDefaultFTFCardOrder();

            if (result.NewlyCreated)
            {
                loginResult = LoginResult.NewAccount;
            }
            else
            {
                loginResult = LoginResult.OldAccount;
            }
        }, error => 
        {
            loginResult = LoginResult.Error;
            ErrorCallback(error);
        });
    }

    #region Syncing calls and delegate callbacks

    private void ErrorCallback(PlayFabError error)
    {
    }
    #endregion

    private void StartDataQuery()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest { FunctionName = "activeCampaigns" };
        PlayFabClientAPI.ExecuteCloudScript(request, OnCampaigns, ErrorCallback);        
    }

    private void OnCampaigns(ExecuteCloudScriptResult result)
    {
        // The cast assumes the cloud function returned a JSON object; each handler below repeats
        // this pattern.
        JsonObject jsonResult = (JsonObject)result.FunctionResult;

        object campaignsObj;
        if (!jsonResult.TryGetValue("campaigns", out campaignsObj))
        {
            return;
        }

        string campaignsString = (string)campaignsObj;
        // Spaces are stripped first, so "Promo-US-Android, Sale-DE" becomes
        // "Promo-US-Android,Sale-DE" and splits into two clean entries.
        campaignsString = campaignsString.Replace(" ", string.Empty);
        var campaigns = campaignsString.Split(',');

        foreach(var c in campaigns)
        {
            var campaign = c.Split('-');
            // Each entry must be name-country or name-country-platform; "Promo" alone or one with
            // four parts is skipped.
            if (campaign.Length < 2 || campaign.Length > 3)
                continue;
            var name = campaign[0];
            var country = campaign[1];
            // A missing platform counts as ALL, so "Sale-DE" is kept, while "Promo-US-iOS" is
            // dropped by the next check.
            var platform = campaign.Length > 2 ? campaign[2] : "ALL";
            if (!platform.Equals("Android") && !platform.Equals("ALL"))
            {
                Debug.Log("Did not add non-Android campaign " + name);
                continue;
            }
            var dict = GameManager.Instance.activeCampaigns;
            // Campaigns accumulate countries across entries: "Promo-US,Promo-DE" leaves Promo with
            // the set {US, DE}, and a repeated country is absorbed by the HashSet.
            if (!dict.ContainsKey(name))
            {
                dict.Add(name, new HashSet<string>());
                Debug.Log("Added campaign " + name);
            }
            dict[name].Add(country);
            Debug.Log("Added country " + country + " to campaign " + name);
        }
    }
    private void StartYouTubeQuery()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest { FunctionName = "youtubeContent" };
        PlayFabClientAPI.ExecuteCloudScript(request, OnYoutubeContent, ErrorCallback);        
    }

    private void OnYoutubeContent(ExecuteCloudScriptResult result)
    {
        JsonObject jsonResult = (JsonObject)result.FunctionResult;

        object videoListObj;   
        if (!jsonResult.TryGetValue("youtubeVideos", out videoListObj))
        {
            return;
        }        

        youtubeContent = new Dictionary<string, string>();
        string videoListString = (string)videoListObj;
        // Entries are separated by semicolons and each is id,author, so "abc,Alice;def,Bob" yields
        // abc→Alice and def→Bob.
        string[] splitVideos = videoListString.Split(';');   
        
        for (int i = 0; i < splitVideos.Length; i++)
        {
            string[] currentVideoSplit = splitVideos[i].Split(',');
            Debug.Log("video: https://www.youtube.com/watch?v=" + currentVideoSplit[0] + " author: " + currentVideoSplit[1]);

            // Dictionary.Add throws on a repeated id, and an entry with no comma makes index 1
            // throw on the line above.
            youtubeContent.Add(currentVideoSplit[0], currentVideoSplit[1]);
        }
    }

    private void StartCrossPromoQuery()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest 
        { 
            FunctionName = "crosspromoContent", 
            FunctionParameter = LocalizationManager.Instance.GetCurrentLanguage().ToString() 
        };

        PlayFabClientAPI.ExecuteCloudScript(request, OnCrossPromo, ErrorCallback);
    }

    private void OnCrossPromo(ExecuteCloudScriptResult result)
    {
        JsonObject jsonResult = (JsonObject)result.FunctionResult;

        object crossPromoTitleObj;
        if (!jsonResult.TryGetValue("crossPromoTitle", out crossPromoTitleObj))
        {            
            return;
        }

        GameManager.Instance.CrosspromoTitle = (string)crossPromoTitleObj;
    }

    private void StartCrossPromoARQuery()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "crosspromoARContent",
            FunctionParameter = LocalizationManager.Instance.GetCurrentLanguage().ToString()
        };

        PlayFabClientAPI.ExecuteCloudScript(request, OnCrossPromoAR, ErrorCallback);
    }

    private void OnCrossPromoAR(ExecuteCloudScriptResult result)
    {
        JsonObject jsonResult = (JsonObject)result.FunctionResult;

        object crossPromoARTitleObj;
        // Reads the same crossPromoTitle key as OnCrossPromo, but from the crosspromoARContent
        // response, and stores it in the AR title.
        if (!jsonResult.TryGetValue("crossPromoTitle", out crossPromoARTitleObj))
        {           
            return;
        }

        GameManager.Instance.CrosspromoARTitle = (string)crossPromoARTitleObj;
    }

    private void StartCrossPromoARLinkQuery()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "crosspromoLink",
            FunctionParameter = "AR"            
        };

        PlayFabClientAPI.ExecuteCloudScript(request, OnCrossPromoARLink, ErrorCallback);
    }

    private void OnCrossPromoARLink(ExecuteCloudScriptResult result)
    {
        JsonObject jsonResult = (JsonObject)result.FunctionResult;

        object crossPromoARLinkObj;
        if (!jsonResult.TryGetValue("crossPromoLink", out crossPromoARLinkObj))
        {
            return;
        }

        if (GameManager.Instance.CrossPromoLinks == null)
        {
            GameManager.Instance.CrossPromoLinks = new Dictionary<string, string>();
        }

        // Overwrites any earlier AR link, so a repeated response replaces the value instead of
        // throwing on a duplicate key.
        if (GameManager.Instance.CrossPromoLinks.ContainsKey("AR"))
        {
            GameManager.Instance.CrossPromoLinks["AR"] = (string)crossPromoARLinkObj;
        }
        else
        {            
            GameManager.Instance.CrossPromoLinks.Add("AR", (string)crossPromoARLinkObj);
        }
    }

    private void StartFirstTimeFlowQuery()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest { FunctionName = "FirstTimeFlowTreeOrder" };
        PlayFabClientAPI.ExecuteCloudScript(request, OnFirstTimeFlow, ErrorCallback);
    }

    private void OnFirstTimeFlow(ExecuteCloudScriptResult result)
    {
        JsonObject jsonResult = (JsonObject)result.FunctionResult;

        object oooTimesObj;
        if (!jsonResult.TryGetValue("Trees", out oooTimesObj))
        {
            Debug.Log("FTF result failed, setting up default");
            // With no Trees key, the default card order is applied and no PlayFab order is stored.
            GameManager.Instance.SetDefaultFTFCardOrder();
            return;
        }

        if(GameManager.Instance.FirstTimeFlowTimesFromPlayfab == null)
        { 
            GameManager.Instance.FirstTimeFlowTimesFromPlayfab = new Utils.SerializableDictionary<string, int>();
        }

        // The string alternates index and card type: "0,CardA,1,CardB" stores CardA→0 and CardB→1.
        string[] splitInfoByComma = ((string)oooTimesObj).Split(',');
        Debug.Log("FTF: " + (string)oooTimesObj);
        int tempIndex = -1;
        string tempCardType = string.Empty;
        bool makeDefault = false;
        for (int i = 0; i < splitInfoByComma.Length; i++)
        {
            // A negative tempIndex means an index is expected next; a parsed negative number such
            // as "-2" leaves the parser still expecting an index, and a trailing index with no
            // card type is dropped.
            if(tempIndex < 0)
            {
                if (!int.TryParse(splitInfoByComma[i], out tempIndex))
                {
                    Debug.Log("FTF Ordering is wrong, setting up default");
                    makeDefault = true;
                    // Pairs added before the bad token stay in the dictionary; the default order
                    // is applied afterwards.
                    break;
                }
            }
            else
            {
                tempCardType = splitInfoByComma[i];
                // Add throws if the same card type appears twice, including types already stored
                // by an earlier response.
                GameManager.Instance.FirstTimeFlowTimesFromPlayfab.Add(tempCardType, tempIndex);
                tempCardType = string.Empty;
                tempIndex = -1;
            }
        }

        if(makeDefault)
        {
            GameManager.Instance.SetDefaultFTFCardOrder();
        }

        // Player data receives the PlayFab order only when it has none yet, so an order already
        // saved for the player is kept.
        if (GameManager.Instance.PlayerData.FirstTimeFlowTimes == null)
        {
            GameManager.Instance.PlayerData.FirstTimeFlowTimes = GameManager.Instance.FirstTimeFlowTimesFromPlayfab;
        }
    }

    private void StartEveryplayQuery()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest { FunctionName = "everyplayContent" };
        PlayFabClientAPI.ExecuteCloudScript(request, OnEveryplayContent, ErrorCallback);        
    }

    private void OnEveryplayContent(ExecuteCloudScriptResult result)
    {
        JsonObject jsonResult = (JsonObject)result.FunctionResult;

        object videoListObj;
        if (!jsonResult.TryGetValue("everyplayVideos", out videoListObj))
        {
            return;
        }

        // Same id,author;id,author format and parsing as OnYoutubeContent, with the same
        // requirement that each entry holds a comma and a unique id.
        everyplayContent = new Dictionary<string, string>();
        string videoListString = (string)videoListObj;
        string[] splitVideos = videoListString.Split(';');

        for (int i = 0; i < splitVideos.Length; i++)
        {
            string[] currentVideoSplit = splitVideos[i].Split(',');
            Debug.Log("video: https://api.everyplay.com/videos/" + currentVideoSplit[0] + " author: " + currentVideoSplit[1]);

            everyplayContent.Add(currentVideoSplit[0], currentVideoSplit[1]);
        }
    }
}
