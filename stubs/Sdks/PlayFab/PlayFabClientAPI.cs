// Stand-in for the PlayFab client SDK (a game's server: plain, see README): a login answers at once
// with a PlayFabId derived from the custom id (NewlyCreated the first time this process sees that
// id); a CloudScript call answers at once with an empty result. Nothing goes over the network.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
    }

    public interface ISerializer
    {
        T DeserializeObject<T>(string json);
        T DeserializeObject<T>(string json, object jsonSerializerStrategy);
        string SerializeObject(object json);
        string SerializeObject(object json, object jsonSerializerStrategy);
    }

    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        static readonly HashSet<string> s_Accounts = new HashSet<string>();

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(request.CustomId) || !request.CreateAccount && !s_Accounts.Contains(request.CustomId))
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "AccountNotFound" });
                return;
            }
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(request.CustomId));
            resultCallback?.Invoke(new LoginResult
            {
                PlayFabId = Convert.ToHexString(hash, 0, 8),
                NewlyCreated = s_Accounts.Add(request.CustomId)
            });
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            resultCallback?.Invoke(new ExecuteCloudScriptResult { FunctionResult = new JsonObject() });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public bool CreateAccount;
        public string CustomId;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
    }
}
