#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS))

#pragma warning disable 1591
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using Types = GooglePlayGames.Native.Cwrapper.Types;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
#endif
