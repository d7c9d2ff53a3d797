using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Stores;
using Utils;

/// <summary>
/// Declares no members here; everything comes from SingletonBase.
/// </summary>
public class SportsMissionManager : SingletonBase<SportsMissionManager>
{
}
