/*
 * Builds query strings for fetching replay videos. A ReplayVideoRequest is configured, often
 * through RequestWithAction, and QueryString then joins the filter, limit, range, offset and sort
 * parts. It gets those parts from FilterString, RangeString and SortString, each of which returns
 * null when it has nothing to add. ReplayVideo holds one result's URL, title, user, ids and
 * thumbnail texture.
 */
using UnityEngine;
using System;
using System.Text;
using UnityEngine.Networking;

public class ReplayVideoRequest {

	public enum RangeElement
	{
		None,
		Day,
		Week
	}
	
	public enum SinceDateType
	{
		None,
		Day,
		Week,
		Month,
		Custom
	}
	
	public enum SortElement
	{
		None,
		CreatedAt,
		Views,
		Likes,
		Custom
	}

	public enum SpecialContentType
	{
		None,
		Normal,
		BestReplays,
		DeveloperWeekly,
		Other
	}

	public RangeElement rangeElement;
	public SinceDateType sinceDateType;
	public string customSortElement;
	public DateTime customSinceDate;
	public bool sortAscending;
	public int offset;
	public string filters;

	/// <summary>
	/// A missionId of -1 leaves out the mission filter, because FilterString adds it only for
	/// values of 0 or more; limit is always written to the query.
	/// </summary>
	public int missionId     = -1;
	public int limit         = 10;
	public SortElement sortElement = SortElement.CreatedAt;
	public SpecialContentType specialContentType = SpecialContentType.Normal;

	/// <summary>
	/// Produces "field:direction"; for example, Likes with sortAscending false gives
	/// "likes_count:desc". Custom uses customSortElement, and if that is null the result is just
	/// the direction, such as ":desc". The method returns null only for None.
	/// </summary>
	public string SortString()
	{
		if (sortElement == SortElement.None)
		{
			return null;
		}

		StringBuilder result = new StringBuilder();

		if (sortElement == SortElement.CreatedAt)
		{
			result.Append("created_at");
		}
		else if (sortElement == SortElement.Views)
		{
			result.Append("views");
		}
		else if (sortElement == SortElement.Likes)
		{
			result.Append("likes_count");
		}
		else if (customSortElement != null)
		{
			result.Append(customSortElement);
		}

		result.Append(":");

		if (sortAscending)
		{
			result.Append("asc");
		}
		else
		{
			result.Append("desc");
		}

		return result.ToString();
	}

	/// <summary>
	/// Unlike the other builders, this returns a whole "range=..." pair; for None it returns null
	/// so that QueryString leaves the range out.
	/// </summary>
	public string RangeString()
	{
		if (rangeElement == RangeElement.Day)
		{
			return "range=day";
		}
		else if (rangeElement == RangeElement.Week)
		{
			return "range=week";
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Creates a request with the field defaults, lets the caller's action set its fields and
	/// returns it; action must not be null.
	/// </summary>
	public static ReplayVideoRequest RequestWithAction(Action<ReplayVideoRequest> action)
	{
		ReplayVideoRequest request = new ReplayVideoRequest();

		action(request);

		return request;
	}

	/// <summary>
	/// Joins JSON-like "key":value pairs with commas, using appendedFilter to decide whether a
	/// comma goes before the next pair, and wraps the result as filter={...}. For example,
	/// missionId 5 with Normal gives
	/// filter={"metadata.missionId":"5","metadata.contentType":"normal"}.
	/// </summary>
	public string FilterString(bool isKoth = false)
	{
		StringBuilder result = new StringBuilder();

		bool appendedFilter = false;

		if (missionId >= 0)
		{
			result.Append("\"metadata.missionId\":\"");
			result.Append(missionId);
			result.Append("\"");

			appendedFilter = true;
		}

		if (specialContentType != SpecialContentType.None) {
			result.Append(appendedFilter ? "," : string.Empty);

			result.Append("\"metadata.contentType\":");

			if (specialContentType == SpecialContentType.Normal) {
				result.Append("\"normal\"");
			} else if (specialContentType == SpecialContentType.DeveloperWeekly) {
				result.Append("\"developerWeekly\"");
			} else if (specialContentType == SpecialContentType.BestReplays) {
				result.Append("\"bestReplays\"");
			} else {
				result.Append("\"other\"");
			}

			appendedFilter = true;
		}

		if (sinceDateType != SinceDateType.None)
		{
			result.Append(appendedFilter ? "," : string.Empty);

			// Only the date part is kept. It comes from GameManager's server or device time when
			// its time manager is available, and otherwise from the local date.
			DateTime today = GameManager.Instance.TimeManagerAvailable() ? GameManager.Instance.GetServerOrDeviceTime().Date : DateTime.Today;
			DateTime since = DateTime.MinValue;
			
			if (sinceDateType == SinceDateType.Day)
			{
				since = today.AddDays(-1);
			}
			else if (sinceDateType == SinceDateType.Week)
			{
				since = today.AddDays(-7);
			}
			else if (sinceDateType == SinceDateType.Month)
			{
				since = today.AddDays(-30);
			}
			else
			{
				since = customSinceDate;
			}

			// Year, month and day are appended as plain integers without zero padding, so the
			// fifth of March is written as -3-5. The time and Z suffix are fixed at midnight
			// whatever the kind of since.
			result.Append("\"created_at\":{\"gt\":\"");
			result.Append(since.Year);
			result.Append("-");
			result.Append(since.Month);
			result.Append("-");
			result.Append(since.Day);
			result.Append("T00:00:00.000Z\"}");

			appendedFilter = true;
		}

		// filters is appended as it stands, so it must already be pair text without braces.
		if (filters != null)
		{
			result.Append(appendedFilter ? "," : string.Empty);
			result.Append(filters);

			appendedFilter = true;
		}

		// Result is null only when specialContentType is None and no other part was added.
		if (result.Length == 0)
		{
			return null;
		}

		StringBuilder filterResult = new StringBuilder();

		filterResult.Append("filter={");
		filterResult.Append(result.ToString());
		filterResult.Append("}");

		return filterResult.ToString();
	}
	
	/// <summary>
	/// limit is always written, so every later part gets a leading "&amp;". With the defaults the
	/// output is filter={"metadata.contentType":"normal"}&amp;limit=10&amp;sort=created_at:desc;
	/// offset is written only when it is above 0. Values are not URL-escaped here.
	/// </summary>
	public string QueryString()
	{
		StringBuilder result = new StringBuilder();

		bool leading = true;
		
		string filterString = FilterString();

		if (filterString != null)
		{
			result.Append(filterString);

			leading = false;
		}

		result.Append(leading ? string.Empty : "&" );
		result.Append("limit=");
		result.Append(limit);

		leading = false;

		string rangeString = RangeString();

		if (rangeString != null)
		{
			result.Append(leading ? string.Empty : "&" );
			result.Append(rangeString);
		}

		if (offset > 0)
		{
			result.Append(leading ? string.Empty : "&" );
			result.Append("offset=");
			result.Append(offset);
		}

		string sortString = SortString();
		
		if (sortString != null)
		{
			result.Append(leading ? string.Empty : "&" );
			result.Append("sort=");
			result.Append(sortString);
		}

		return result.ToString();
	}

	/// <summary>
	/// Builds the same string as QueryString, except that it passes true to FilterString.
	/// </summary>
	public string QueryStringKoth()
	{
		StringBuilder result = new StringBuilder();

		bool leading = true;

		string filterString = FilterString(true);

		if (filterString != null)
		{
			result.Append(filterString);

			leading = false;
		}

		result.Append(leading ? string.Empty : "&" );
		result.Append("limit=");
		result.Append(limit);

		leading = false;

		string rangeString = RangeString();

		if (rangeString != null)
		{
			result.Append(leading ? string.Empty : "&" );
			result.Append(rangeString);
		}

		if (offset > 0)
		{
			result.Append(leading ? string.Empty : "&" );
			result.Append("offset=");
			result.Append(offset);
		}

		string sortString = SortString();

		if (sortString != null)
		{
			result.Append(leading ? string.Empty : "&" );
			result.Append("sort=");
			result.Append(sortString);
		}

		return result.ToString();
	}
}

public class ReplayVideo {
	
	public string videoURL;
	public string title;
	public string userName;
	public string userId;
	public string videoId;
	public Texture thumbImage;
}
