/*
 * Switches a UI button to event-themed sprites while the current server-or-device day falls inside
 * a start-to-end date range, and toggles three groups of GameObjects around that event. Init sets
 * the starting state, then Update re-checks the dates every frame, applying or undoing the theme
 * when the day crosses the range. The dates come from optional delegates when these are set,
 * otherwise from the serialized dates. EventIsOn and the saved original sprites carry state
 * between the two paths.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ThemedButton : MonoBehaviour 
{
	/// <summary>
	/// Lets callers supply event dates at runtime in place of the serialized FirstDay and LastDay.
	/// </summary>
	public delegate DateTime ThemeDateDelegate();
	[SerializeField]
	private Button Button;
	[SerializeField]
	private Sprite ThemedButtonUp;
	[SerializeField]
	private Sprite ThemedButtonDown;
	[SerializeField]
	private SerializableDate FirstDay;
	[SerializeField]
	private SerializableDate LastDay;
	[SerializeField]
	private int TeaseEventDaysBefore;
	[SerializeField]
	private GameObject[] EnableObjectsDuringEvent;
	[SerializeField]
	private GameObject[] DisableObjectsDuringEvent;
	[SerializeField]
	private GameObject[] DisableAfterEvent;
	/// <summary>
	/// Set when the themed sprites are applied, so Update knows whether it has a theme to undo.
	/// </summary>
	private bool EventIsOn;
	/// <summary>
	/// Captured just before the theme is applied, so Update can restore the button afterwards.
	/// </summary>
	private Sprite originalUp;
	private Sprite originalDown;
	private ThemeDateDelegate startDateDel;
	private ThemeDateDelegate endDateDel;

	public void Init()
	{
		DateTime currentTime = GameManager.Instance.GetServerOrDeviceTime();
		// Drops the time of day so that comparisons work per whole day, making LastDay count in
		// full.
		currentTime = new DateTime (currentTime.Year, currentTime.Month, currentTime.Day);
		DateTime firstDay;
		if (startDateDel != null)
		{
			firstDay = startDateDel ();
		} else {
			firstDay = FirstDay.GetDate ();
		}
		DateTime lastDay;
		if (endDateDel != null)
		{
			lastDay = endDateDel ();
		} else {
			lastDay = LastDay.GetDate ();
		}
		if (currentTime >= firstDay && currentTime <= lastDay) 
		{
			originalDown = Button.spriteState.pressedSprite;
			originalUp = Button.image.sprite;
			SpriteState state = new SpriteState ();
			state.pressedSprite = ThemedButtonDown;
			Button.spriteState = state;
			Button.image.sprite = ThemedButtonUp;
			if (EnableObjectsDuringEvent != null && EnableObjectsDuringEvent.Length > 0) 
			{
				foreach (GameObject obj in EnableObjectsDuringEvent) 
				{
					obj.SetActive(true);
				}
			}
			if (DisableObjectsDuringEvent != null && DisableObjectsDuringEvent.Length > 0) 
			{
				foreach (GameObject obj in DisableObjectsDuringEvent) 
				{
					obj.SetActive(false);
				}
			}
			EventIsOn = true;
		}
		else if(currentTime.AddDays(TeaseEventDaysBefore) < firstDay || currentTime > lastDay)
		{
			// Runs only outside the tease window. For example, with FirstDay on day 10 and a tease
			// of 3, day 7 gives 10, which is not below 10, so the objects stay; day 6 gives 9 and
			// turns them off.
			if (DisableAfterEvent != null && DisableAfterEvent.Length > 0) 
			{
				foreach (GameObject obj in DisableAfterEvent) 
				{
					obj.SetActive(false);
				}
			}
		}
	}

	void Update()
	{
		DateTime currentTime = GameManager.Instance.GetServerOrDeviceTime();
		currentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
		DateTime firstDay;
		if (startDateDel != null)
		{
			firstDay = startDateDel ();
		} else {
			firstDay = FirstDay.GetDate ();
		}
		DateTime lastDay;
		if (endDateDel != null)
		{
			lastDay = endDateDel ();
		} else {
			lastDay = LastDay.GetDate ();
		}

		// Undoes the theme once the day leaves the range, then applies the same tease-window rule
		// as Init.
		if(EventIsOn)
		{
			if (currentTime < firstDay || currentTime > lastDay) 
			{
				SpriteState state = new SpriteState ();
				state.pressedSprite = originalDown;
				Button.spriteState = state;
				Button.image.sprite = originalUp;
				if (EnableObjectsDuringEvent != null && EnableObjectsDuringEvent.Length > 0) 
				{
					foreach (GameObject obj in EnableObjectsDuringEvent) 
					{
						obj.SetActive(false);
					}
				}
				if (DisableObjectsDuringEvent != null && DisableObjectsDuringEvent.Length > 0) 
				{
					foreach (GameObject obj in DisableObjectsDuringEvent) 
					{
						obj.SetActive(true);
					}
				}
				EventIsOn = false;
				if(currentTime.AddDays(TeaseEventDaysBefore) < firstDay || currentTime > lastDay)
				{
					if (DisableAfterEvent != null && DisableAfterEvent.Length > 0) 
					{
						foreach (GameObject obj in DisableAfterEvent) 
						{
							obj.SetActive(false);
						}
					}
				}
			}
		}
		else
		{
			// Skips all work while the day is still before the tease window.
			if (currentTime.AddDays(TeaseEventDaysBefore) < firstDay) 
			{
				return;
			}
			if (currentTime >= firstDay && currentTime <= lastDay) 
			{
				originalDown = Button.spriteState.pressedSprite;
				originalUp = Button.image.sprite;
				SpriteState state = new SpriteState ();
				state.pressedSprite = ThemedButtonDown;
				Button.spriteState = state;
				Button.image.sprite = ThemedButtonUp;
				if (EnableObjectsDuringEvent != null && EnableObjectsDuringEvent.Length > 0) 
				{
					foreach (GameObject obj in EnableObjectsDuringEvent) 
					{
						obj.SetActive(true);
					}
				}
				if (DisableObjectsDuringEvent != null && DisableObjectsDuringEvent.Length > 0) 
				{
					foreach (GameObject obj in DisableObjectsDuringEvent) 
					{
						obj.SetActive(false);
					}
				}
				EventIsOn = true;
			}
		}
	}

	/// <summary>
	/// Both delegates are replaced together, and a null one falls back to its serialized date. Call
	/// this before Init so the first check uses these dates.
	/// </summary>
	public void ThemeDateDelegates(ThemeDateDelegate startDate, ThemeDateDelegate endDate)
	{
		startDateDel = startDate;
		endDateDel = endDate;
	}
}
