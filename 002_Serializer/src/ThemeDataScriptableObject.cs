/*
 * Asset describing one theme: an id, an event type and three lists pairing an enum key with a
 * sprite, level graphic or object. ThemeManager matches ids against it and searches these lists by
 * key, so entries missing from a theme fall back to the default theme.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName="ThemeData",menuName="Themes/ThemeData")]
public class ThemeDataScriptableObject : ScriptableObject
{
    [SerializeField]
    private string _id;
	[SerializeField]
	private Utils.SpecialEventType _themeEventType;
	/// <summary>
	/// Each ArrayTitle names the key field of the list's element type.
	/// </summary>
	[SerializeField]
	[ArrayTitle("SpriteType")]
    private List<ThemedSprite> _allThemedSprites;
    [ArrayTitle("LevelGraphicType")]
    [SerializeField]
    private List<ThemedLevelGraphic> _levelGraphics;
	[SerializeField]
	[ArrayTitle("ThemedObjectType")]
	private List<ThemedGameObject> _themedObjects;

	[System.Serializable]
	public enum ThemedSprites
	{
		InfoBoxBG,
		PrizeBarBG,
		PrizeBarFill,
		LeaderboardBG,
		BoosterButtonBG,
		PrizeBGBig,
		PrizeBGSmall,
		InfoBoxExtraArt1,
		InfoBoxExtraArt2,
		LeaderboardExtraArt1,
		LeaderboardExtraArt2,
		SeasonHeader,
		BobbleheadMessage,
		BobbleheadPortrait,
		NoticeMessage,
		TournamentButtonFrontLayer,
		BgImageSprite1
	}

	[System.Serializable]
	public enum ThemedLevelGraphics
	{
		Level_1_MidPiece,
		Level_2_SidePiece,
		Level_3_MidPiece,
		Level_3_SidePiece,
		Level_4_MidPiece,
		Level_4_SidePiece,
		Level_5_MidPiece
	}

	[System.Serializable]
	public enum ThemedObjects
	{
		Effects1
	}

	/// <summary>
	/// ThemedColors and ThemedButtons declare no values.
	/// </summary>
	[System.Serializable]
	public enum ThemedColors
	{
	}

	[System.Serializable]
	public enum ThemedButtons
	{
	}

    public string Id
    {
        get { return _id; }
    }

	public Utils.SpecialEventType ThemeEventType
	{
		get { return _themeEventType; }
	}

	/// <summary>
	/// The getters return the stored lists themselves, so changes made by callers alter this asset
	/// instance.
	/// </summary>
	public List<ThemedSprite> AllThemedSprites
    {
        get { return _allThemedSprites; }
    }

    public List<ThemedLevelGraphic> AllLevelGraphics
    {
        get { return _levelGraphics; }
    }

	public List<ThemedGameObject> AllThemedObjects
	{
		get { return _themedObjects; }
	}

}
