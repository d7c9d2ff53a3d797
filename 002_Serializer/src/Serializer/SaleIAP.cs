/*
 * Holds serializable sale-offer state that picks a random pop-up position and sale day when built,
 * and fills a given Popup with the sale chest icon and localized discount text.
 */
using System;
using UnityEngine;


namespace Serializer {
	
	[System.Serializable]
	public class SaleIAP
	{
		public int popUpPosition;
		public int dayOfTheWeek;
		public bool bought;
		public int timesShown;
		public SaleIAP()
		{
			// Integer Random.Range excludes its max, so this gives 0 or 1, and the next line gives
			// 0, 1 or 2.
			popUpPosition = UnityEngine.Random.Range(0, 2);
			int weekDay = UnityEngine.Random.Range(0, 3);
			if (weekDay == 0)
			{
				dayOfTheWeek = 6;
			}
			else if (weekDay == 1)
			{
				dayOfTheWeek = 7;
			}
			else
			{
				dayOfTheWeek = 1;
			}

            if (Debug.isDebugBuild)
            {
                popUpPosition = 0;
                // Debug builds use today's day as Sunday=1 through Saturday=7, so 6, 7 and 1 above
                // mean Friday, Saturday and Sunday.
                dayOfTheWeek = (int)System.DateTime.Now.DayOfWeek + 1;
            }

			bought = false; // starting value
			timesShown = 0; // starting value
		}


		public bool CanBeShownAtPosition(int pos)
		{
			return false;
		}

		public Popup GetSaleIapPopupGameObj(Popup popup)
		{
			Popup.BtnDelegate okCallback = delegate {
				// Confirming hides the same popup this method returns.
				popup.Hide();
			};

			Popup.BtnDelegate closeCallback = delegate
			{
			};
		
			Sprite iconSprite = SingletonBase<AssetManager>.Instance.GetSprite("sale_iap_chest", false);

			string price = "";
			Debug.Log("saleiap price " + price);

           
			popup.Init(SingletonBase<LocalizationManager>.Instance.GetString("only_today"), string.Empty, "-50%", price, string.Empty, iconSprite, new Vector2(), okCallback, closeCallback, -1f);
			return popup;
		}
      
	}
}
