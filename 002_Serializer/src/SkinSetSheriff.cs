/*
 * Sheriff skin asset that adds nothing to the base slots, only a menu entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SheriffSkin", menuName = "Skins/Sheriff")]
public class SkinSetSheriff : SkinSetBase
{

}
