using System.Collections.Generic;

namespace Utils
{
	/// <summary>
	/// The promotions PromotionManager chooses from.
	/// </summary>
	public static class PromotionData
	{
		public static List<PromotionItem> PromotionItems = new List<PromotionItem>();
	}
}
