/*
 * Chooses which promotion item to show next and records each showing in the player's save data.
 * SetupNextPromotionItem filters PromotionData.PromotionItems by view count, view-index spacing,
 * elapsed time, video loading and each item's canShow check. It then takes the first passing item
 * with priority 10000 or more, or else makes a priority-weighted random pick. The choice waits in
 * nextItem until ConsumeNextPromotionItem clears it. GetNextPromotionItem records a view before
 * returning the item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
	public class PromotionManager
	{
		/// <summary>
		/// Holds the pending choice; it is null until set up and becomes null again after
		/// ConsumeNextPromotionItem.
		/// </summary>
		PromotionItem nextItem;
		public PromotionManager()
		{
			
		}
		public void Initialize()
		{
			
			PreloadItems();
		}
		public void PreloadItems()
		{

			foreach (var item in PromotionData.PromotionItems)
			{
				item.Preload();
			}
		}

		public void DismissPromotionItem()
		{
			GameObject.FindObjectOfType<BobbleheadController>().Hide();
		}
		#region Promotion Interface

		public bool IsNextPromotionItemAvailable()
		{
			return nextItem != null;
		}

		public void ConsumeNextPromotionItem()
		{
			nextItem = null;
		}

		public void SetupNextPromotionItem()
		{
			// The global count of views so far is also the index the next view will receive.
			int viewIndex = SingletonBase<GameManager>.Instance.PlayerData.seenPromotionItemsCount;
			int prioritySum = 0;
			PromotionItem firstPriorityItem = null;
			List<PromotionItem> usablePromotions = new List<PromotionItem>();
			foreach (var item in PromotionData.PromotionItems)
			{
				PromotionSeenData xPromotionSeenData = null;
				if (SingletonBase<GameManager>.Instance.PlayerData.seenPromotionItems.ContainsKey (item.id))
					xPromotionSeenData = SingletonBase<GameManager>.Instance.PlayerData.seenPromotionItems[item.id];
				var viewedCount = 0;
				var lastViewedIndex = -1;
				var lastViewDateTime = DateTime.Parse("2016-05-05");

				if (xPromotionSeenData != null)
				{
					viewedCount = xPromotionSeenData.times;
					lastViewedIndex = xPromotionSeenData.lastIndex;
					lastViewDateTime = xPromotionSeenData.lastDateTime;
				}

				// A maxViewCount of zero or less places no limit on views.
				if (item.maxViewCount > 0 && viewedCount >= item.maxViewCount)
					continue;

				if (viewIndex < item.minIndex)
					continue;

				// Item id 98 skips this spacing rule. For example, viewIndex 5 and lastViewedIndex
				// 3 give one other view since the last showing, so an item with minShowDelay 2 is
				// skipped. Items never seen (index -1) pass.
				if (item.id != 98)
				{
					var delayTillThisVideo = viewIndex - lastViewedIndex - 1;
					if (lastViewedIndex >= 0 && delayTillThisVideo < item.minShowDelay)
						continue;
				}

				var timely_elapse = (int)(SingletonBase<GameManager>.Instance.GetServerOrDeviceTime() - lastViewDateTime).TotalSeconds;
				if (timely_elapse < item.minTimeBetweenShows)
					continue;

				// An item with a video is usable only once that video has loaded.
				if (item.video != null && item.loadedVideo == null)
					continue;

				if (item.canShow != null)
				{
					if (!item.canShow())
						continue;
				}

				// The first passing item at priority 10000 or more wins outright, and the items
				// after it are not examined.
				if (item.priority >= 10000)
				{
					firstPriorityItem = item;
					break;
				}

				usablePromotions.Add(item);

				prioritySum += item.priority;
			}

			if (firstPriorityItem != null)
			{
				nextItem = firstPriorityItem;
				return;
			}

			// Range's upper bound is exclusive, so the draw falls in 1..prioritySum. For example,
			// priorities 3 and 5 give 1–8: 1–3 picks the first item and 4–8 the second. With no
			// usable items the loop never runs and nextItem keeps its previous value.
			int randomNumber = UnityEngine.Random.Range(1, prioritySum + 1);
			int rateCount = 0;
			for (int p = 0; p < usablePromotions.Count; p++)
			{
				PromotionItem ad = usablePromotions[p];
				rateCount += ad.priority;
				if (randomNumber <= rateCount)
				{
					nextItem = ad;
					break;
				}
			}
		}

		public PromotionItem GetNextPromotionItem()
		{
			
			// ShowItem reads nextItem.id, so a pending item must exist; check
			// IsNextPromotionItemAvailable first.
			ShowItem();
			return nextItem;
		}

		void ShowItem()
		{
			PromotionSeenData xPromotionSeenData = null;
			// Creates the seen record on the first view, then stamps the time, stores the index,
			// bumps the count and saves.
			if (SingletonBase<GameManager>.Instance.PlayerData.seenPromotionItems.ContainsKey(nextItem.id))
				xPromotionSeenData = SingletonBase<GameManager>.Instance.PlayerData.seenPromotionItems[nextItem.id];

			if (xPromotionSeenData == null)
			{
				xPromotionSeenData = new PromotionSeenData();
				SingletonBase<GameManager>.Instance.PlayerData.seenPromotionItems.Add(nextItem.id, xPromotionSeenData);
			}

			xPromotionSeenData.lastDateTime = SingletonBase<GameManager>.Instance.GetServerOrDeviceTime();
			// The post-increment stores the index from before the global counter advances.
			xPromotionSeenData.lastIndex = SingletonBase<GameManager>.Instance.PlayerData.seenPromotionItemsCount++;
			xPromotionSeenData.times += 1;
			SingletonBase<GameManager>.Instance.SaveGame();
		}
		#endregion
	}
}
