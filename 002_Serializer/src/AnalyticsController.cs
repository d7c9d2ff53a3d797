using System.Collections.Generic;

/// <summary>
/// The oldest analytics front door, kept for the menus that still call it: the categories and the
/// event name make one event string ("Menu:Enter Main Menu"), sent through AnalyticsManager.
/// </summary>
public static class AnalyticsController
{
	public static void Event(string eventName, string[] categories, Dictionary<string, string> parameters = null)
	{
		string finalEventString = eventName;
		if (categories != null && categories.Length > 0)
			finalEventString = string.Join(":", categories) + ":" + eventName;

		var eventParameters = new Dictionary<string, object>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> parameter in parameters)
				eventParameters.Add(parameter.Key, parameter.Value);
		}
		SingletonBase<AnalyticsManager>.Instance.LogEvent(finalEventString, eventParameters);
	}
}
