/*
 * Viking skin asset with just the base slots, created from Skins/Viking.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VikingSkin", menuName = "Skins/Viking")]
public class SkinSetViking : SkinSetBase
{

}
