/*
 * Singleton that chooses the active theme from the remote setting ThemeName, defaulting to
 * "default", and reloads it whenever a RemoteSettingsUpdated event arrives. A theme whose id
 * matches the default asset uses that asset; any other is read from an asset bundle, and failures
 * fall back to the default. The loaded theme is always a copy made with Instantiate. Lookups
 * search the loaded theme first, then the default, and return null if neither has the key.
 */
using UnityEngine;
using System.Collections.Generic;
using CalbeDex;
using System.IO.IsolatedStorage;
using System;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class ThemeManager :  SingletonBase<ThemeManager>, ILorvaRelObserver
{
	[SerializeField] private string DebugTheme = "default";

    [SerializeField] private bool UseRemoteSettingsInDebug = true;
	[SerializeField] private ThemeDataScriptableObject _defaultThemeData;
	[SerializeField] private List<ThemeDataScriptableObject> _availableThemes;
	[ReadOnlyInInspector] [SerializeField] private ThemeDataScriptableObject loadedTheme = null;

	/// <summary>
	/// Bundles keyed by file path stay loaded so later loads of the same theme reuse them; failed
	/// loads are not stored and are retried.
	/// </summary>
	private Dictionary<string, AssetBundle> _loadedBundles = new Dictionary<string, AssetBundle>();
	
	public ThemeDataScriptableObject LoadedTheme
	{
		get
		{
			// Loads the default theme lazily when this is read before any theme has been loaded.
			if (loadedTheme == null)
			{
				LoadTheme("default");
			}
			return loadedTheme;
		}
	}
	
	private bool hasInitialized = false;
	
	public IEnumerator Init()
	{
		LoadTheme(PribevikRemoteSettingsManager.Instance.GetString("ThemeName", "default"));
		LorvaRelManager<DDSportsEventManager>.AddObserver(this, DDUnityEvents.RemoteSettingsUpdated);
		hasInitialized = true;
		yield break;
	}
	
	public void LoadTheme(string id)
	{
		if (_defaultThemeData.Id.Equals(id))
		{
			loadedTheme = Instantiate(_defaultThemeData) ;
		}
		else
		{
			ThemeDataScriptableObject theme = LoadThemeFromAssetBundle(id);
			if (theme != null)
			{
				loadedTheme = Instantiate(theme);
			}
			else
			{
				loadedTheme = Instantiate(_defaultThemeData);
			}
		}
	}

	/// <summary>
	/// This and the other lookups read the loadedTheme field rather than the LoadedTheme property,
	/// so a theme must already be loaded through Init, LoadTheme or the property.
	/// </summary>
	public Sprite GetSprite(ThemeDataScriptableObject.ThemedSprites themedSprite)
	{
		foreach (var ts in loadedTheme.AllThemedSprites)
		{
			if (ts.SpriteType == themedSprite)
			{
				return ts.Sprite;
			}
		}
		foreach (var ts in _defaultThemeData.AllThemedSprites)
		{
			if (ts.SpriteType == themedSprite)
			{
				return ts.Sprite;
			}
		}
		// Something pretty bad has happened.
		return null;
	}

	public Sprite GetLevelGraphic(ThemeDataScriptableObject.ThemedLevelGraphics themedGraphic)
	{
		foreach (var lg in loadedTheme.AllLevelGraphics)
		{
			if (lg.LevelGraphicType == themedGraphic)
			{
				return lg.LevelGraphic;
			}
		}
		foreach (var lg in _defaultThemeData.AllLevelGraphics)
		{
			if (lg.LevelGraphicType == themedGraphic)
			{
				return lg.LevelGraphic;
			}
		}
		// Something pretty bad has happened.
		return null;
	}

	public GameObject GetThemedGameObject(ThemeDataScriptableObject.ThemedObjects themedObject)
	{
		foreach (var obj in loadedTheme.AllThemedObjects)
		{
			if (obj.ThemedObjectType == themedObject)
			{
				return obj.gameObject;
			}
		}
		foreach (var obj in _defaultThemeData.AllThemedObjects)
		{
			if (obj.ThemedObjectType == themedObject)
			{
				return obj.gameObject;
			}
		}
		// Something pretty bad has happened.
		return null;
	}

	private ThemeDataScriptableObject LoadThemeFromAssetBundle(string themeName)
	{
		string filePath = string.Empty;
		// A theme named winter is looked up as the file AndroidAssetBundles/themes/winter under
		// streaming assets, and as the asset winter inside it.
		filePath = Path.Combine(Application.streamingAssetsPath, "AndroidAssetBundles/themes/" + themeName);

		AssetBundle loadedAssetBundle = null;
		ThemeDataScriptableObject loadedResult = null;

		if (_loadedBundles.ContainsKey(filePath))
		{
			loadedAssetBundle = _loadedBundles[filePath];
		}
		else
		{
			loadedAssetBundle = AssetBundle.LoadFromFile(filePath);
			if (loadedAssetBundle != null)
			{
				_loadedBundles.Add(filePath, loadedAssetBundle);
			}
		}
		// Null is returned when the file is missing or the bundle lacks an asset of that name,
		// which makes LoadTheme use the default.
		if (loadedAssetBundle != null && loadedAssetBundle.Contains(themeName))
		{
			loadedResult = loadedAssetBundle.LoadAsset<ThemeDataScriptableObject>(themeName);
		}

		return loadedResult;
	}

	public Utils.SpecialEventType GetThemeEventType()
	{
		return loadedTheme.ThemeEventType;
	}

	public void EventHappened(LorvaRel se)
	{
		// Matches by the enum value's string name.
		if (se.EventName.Equals(DDUnityEvents.RemoteSettingsUpdated.ToString()))
		{
			LoadTheme(PribevikRemoteSettingsManager.Instance.GetString("ThemeName", "default"));
		}
	}

	public string ObserverId()
	{
		return "ThemeManager";
	}
}
