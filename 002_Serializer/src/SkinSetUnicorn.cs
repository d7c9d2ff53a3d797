/*
 * Unicorn skin asset with just the base slots, created from Skins/Unicorn.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UnicornSkin", menuName = "Skins/Unicorn")]
public class SkinSetUnicorn : SkinSetBase
{

}
