/*
 * Serializable record of a rival: car, star count, text keys and defeat flags.
 */
using UnityEngine;

namespace Serializer
{
	[System.Serializable]
	public class RedRival
	{
		public int carId;
		public int starAmount;

		public string titleKey;
		public string descriptionKey;

		public bool defeated;
		public bool defeatShown;
	}
}
