using System;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// One promotion the bobblehead can show, with the rules PromotionManager picks it by: how
	/// often and how soon again it may be shown, and its weight among the eligible items.
	/// </summary>
	public class PromotionItem
	{
		/// <summary>The key of the item's record in PlayerData.seenPromotionItems.</summary>
		public int id;
		/// <summary>The weight of a weighted-random pick; 10000 or more is shown before any other.</summary>
		public int priority;
		/// <summary>The most times it is shown; zero or less for no limit.</summary>
		public int maxViewCount;
		/// <summary>The first promotion view (count of views so far) it may appear at.</summary>
		public int minIndex;
		/// <summary>How many other promotions must come between two of its views.</summary>
		public int minShowDelay;
		/// <summary>Seconds that must pass between two of its views.</summary>
		public int minTimeBetweenShows;
		/// <summary>The localization key of the bubble's text.</summary>
		public string textKey;
		/// <summary>Whether the player may dismiss it.</summary>
		public bool dismissable = true;
		/// <summary>The resource path of its video, or null for none.</summary>
		public string video;
		/// <summary>The video once Preload has loaded it; until then the item is not shown.</summary>
		public UnityEngine.Object loadedVideo;
		/// <summary>An extra condition, or null for none.</summary>
		public Func<bool> canShow;

		public void Preload()
		{
			if (video != null && loadedVideo == null)
			{
				loadedVideo = Resources.Load(video);
			}
		}
	}
}
