/*
 * A serializable outfit: an id, a character, and skinset ids per skin group.
 */
using UnityEngine;

[System.Serializable]
public class SportsCustomOutfit
{
	public string id;
	public CarID character;
	public Utils.SerializableDictionary<SkinGroups, string> SkinsetGroupToSkinsetID;
}
