/*
 * Gives the game one static place to raise and subscribe to its events, plus a calendar check for
 * a yearly event window. DDSportsEventManager repeats the same four wrappers for each of six event
 * enums: each one turns the enum member into its name and hands it to the generic LorvaRelManager
 * base, so observers are matched only by that string. EventDates keeps the window's start and end
 * in static fields. Whenever a query arrives after the stored window, it moves them to the current
 * or the next year, then compares the server-or-device time against them.
 */
using System;
using UnityEngine;
using Utils;
using CalbeDex;

#region DDSportsEventSystem
public class DDSportsEventManager : LorvaRelManager<DDSportsEventManager>
{
    #region DDSportsEvents

    public static void AddSportsEvent(DDSportsEvents eventName, object eventData = null)
    {
        // The event name is the enum member's name as a string, which is what observers compare
        // LorvaRel.EventName against.
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(new LorvaRel(eventName.ToString(), eventData));
    }

    /// <summary>
    /// The callback form returns the GenericObserver built by the base manager for the caller to
    /// keep. The interface form returns nothing and is undone with RemoveObserver using the same
    /// enum value.
    /// </summary>
    public static GenericObserver AddObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback, DDSportsEvents eventName)
    {
        return LorvaRelManager<DDSportsEventManager>.AddObserver(idCallback, eventFiredCallback, eventName.ToString());
    }

    public static void AddObserver(ILorvaRelObserver observer, DDSportsEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, eventName.ToString());
    }

    /// <summary>
    /// Removal goes by the same name string as adding, so it must get the same enum member that was
    /// used to subscribe.
    /// </summary>
    public static void RemoveObserver(ILorvaRelObserver observer, DDSportsEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, eventName.ToString());
    }
    #endregion

    #region DDSportsTournamentEvents

    /// <summary>
    /// Tournament events take the same string-keyed path as every other group; only the enum type
    /// differs, and that picks this overload.
    /// </summary>
    public static void AddSportsEvent(DDSportsTournamentEvents eventName, object eventData = null)
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(new LorvaRel(eventName.ToString(), eventData));
    }

    public static GenericObserver AddObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback, DDSportsTournamentEvents eventName)
    {
        return LorvaRelManager<DDSportsEventManager>.AddObserver(idCallback, eventFiredCallback, eventName.ToString());
    }

    public static void AddObserver(ILorvaRelObserver observer, DDSportsTournamentEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, eventName.ToString());
    }

    public static void RemoveObserver(ILorvaRelObserver observer, DDSportsTournamentEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, eventName.ToString());
    }

    #endregion

    #region DDSportsResourceEvents

    public static void AddSportsEvent(DDSportsResourceEvents eventName, object eventData = null)
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(new LorvaRel(eventName.ToString(), eventData));
    }

    public static GenericObserver AddObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback, DDSportsResourceEvents eventName)
    {
        return LorvaRelManager<DDSportsEventManager>.AddObserver(idCallback, eventFiredCallback, eventName.ToString());
    }

    public static void AddObserver(ILorvaRelObserver observer, DDSportsResourceEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, eventName.ToString());
    }

    public static void RemoveObserver(ILorvaRelObserver observer, DDSportsResourceEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, eventName.ToString());
    }
    #endregion

    #region DDSportsAdEvents

    /// <summary>
    /// BoosterManager raises BoosterActivated, BoosterEnded and BoosterAvailable through this
    /// method, and BoosterUI raises BoosterTryToActivate with the booster as the event data.
    /// </summary>
    public static void AddSportsEvent(DDSportsAdEvents eventName, object eventData = null)
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(new LorvaRel(eventName.ToString(), eventData));
    }

    public static GenericObserver AddObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback, DDSportsAdEvents eventName)
    {
        return LorvaRelManager<DDSportsEventManager>.AddObserver(idCallback, eventFiredCallback, eventName.ToString());
    }

    /// <summary>
    /// BoosterManager subscribes to BoosterTryToActivate through this overload and gets the event
    /// in its EventHappened method.
    /// </summary>
    public static void AddObserver(ILorvaRelObserver observer, DDSportsAdEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, eventName.ToString());
    }

    public static void RemoveObserver(ILorvaRelObserver observer, DDSportsAdEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, eventName.ToString());
    }

    #endregion

    #region DDSportsPracticeEvents

    public static void AddSportsEvent(DDSportsPracticeEvents eventName, object eventData = null)
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(new LorvaRel(eventName.ToString(), eventData));
    }

    public static GenericObserver AddObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback, DDSportsPracticeEvents eventName)
    {
        return LorvaRelManager<DDSportsEventManager>.AddObserver(idCallback, eventFiredCallback, eventName.ToString());
    }

    public static void AddObserver(ILorvaRelObserver observer, DDSportsPracticeEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, eventName.ToString());
    }

    public static void RemoveObserver(ILorvaRelObserver observer, DDSportsPracticeEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, eventName.ToString());
    }

    #endregion

    #region DDSportsGameplayEvents

    /// <summary>
    /// Gameplay events follow the same pattern: the enum name becomes the event key and eventData
    /// is passed on unchanged, null by default.
    /// </summary>
    public static void AddSportsEvent(DDSportsGameplayEvents eventName, object eventData = null)
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(new LorvaRel(eventName.ToString(), eventData));
    }

    public static GenericObserver AddObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback, DDSportsGameplayEvents eventName)
    {
        return LorvaRelManager<DDSportsEventManager>.AddObserver(idCallback, eventFiredCallback, eventName.ToString());
    }

    public static void AddObserver(ILorvaRelObserver observer, DDSportsGameplayEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, eventName.ToString());
    }

    public static void RemoveObserver(ILorvaRelObserver observer, DDSportsGameplayEvents eventName)
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, eventName.ToString());
    }

    #endregion
}
#endregion


#region EventDates

public static class EventDates {
	/// <summary>
	/// These fields are shared and changed by UpdateHalloweenYear, which swaps in a new year but
	/// keeps the month and day, so every caller sees the moved window.
	/// </summary>
	static DateTime HalloweenStartDate = new DateTime(2017, 10, 28);
	static DateTime HalloweenEndDate = new DateTime(2017, 10, 31);

    /// <summary>
    /// Each public getter moves the year forward first, so the window it returns never ends before
    /// the current time.
    /// </summary>
    public static DateTime HalloweenStartsOn() {
        UpdateHalloweenYear();

        return HalloweenStartDate;
    }

    public static DateTime HalloweenEndsOn() {
        UpdateHalloweenYear();

        return HalloweenEndDate;
    }

    public static bool IsHalloween() {
        UpdateHalloweenYear();

        return IsEvent(HalloweenStartDate, HalloweenEndDate);

    }

    /// <summary>
    /// If the stored window lies in an earlier year and the current time is before this year's end
    /// day, the first step alone moves the window to this year. If the current time is already past
    /// this year's end day, the inner check moves it once more to next year.
    /// </summary>
    static void UpdateHalloweenYear()
    {
        var currentTime = SingletonBase<GameManager>.Instance.GetServerOrDeviceTime();

        // Checks against the day after the end date because the end day itself still counts as
        // part of the window, just as in IsEvent.
        if (currentTime >= HalloweenEndDate.AddDays(1))
        {
            HalloweenEndDate = new DateTime(currentTime.Year, HalloweenEndDate.Month, HalloweenEndDate.Day);
            HalloweenStartDate = new DateTime(currentTime.Year, HalloweenStartDate.Month, HalloweenStartDate.Day);
            if (currentTime >= HalloweenEndDate.AddDays(1))
            {
                HalloweenEndDate = new DateTime(currentTime.Year + 1, HalloweenEndDate.Month, HalloweenEndDate.Day);
                HalloweenStartDate = new DateTime(currentTime.Year + 1, HalloweenStartDate.Month, HalloweenStartDate.Day);
            }
        
        }
    }

    /// <summary>
    /// Reads the time again instead of reusing the value from UpdateHalloweenYear. The start counts
    /// from its own midnight, and the result is false both before the window and after it.
    /// </summary>
    static bool IsEvent(DateTime eventDateStart, DateTime eventDateEnd)
    {
        DateTime currentTime = SingletonBase<GameManager>.Instance.GetServerOrDeviceTime();

        // The end is a midnight date, so the whole last day counts up to the following midnight.
        if (currentTime >= eventDateStart && currentTime < eventDateEnd.AddDays(1))
        {
            return true;
        }
        return false;

    }
}
#endregion
