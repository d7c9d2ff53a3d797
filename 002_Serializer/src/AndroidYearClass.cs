/*
 * Estimates a device year class from three Unity SystemInfo readings: processor core count,
 * processor frequency and system memory size. Each reading is mapped through fixed thresholds to a
 * year, and readings that map to CLASS_UNKNOWN are dropped. The remaining years are sorted and
 * reduced to a median, or to a rounded-down midpoint when there are two. If none remain, the
 * result is -1. Every reading and component year is written to the Unity log.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AndroidYearClass
{
    enum AndroidYearClassType
    {
        CLASS_UNKNOWN = -1,
        CLASS_2008 = 2008,
        CLASS_2009 = 2009,
        CLASS_2010 = 2010,
        CLASS_2011 = 2011,
        CLASS_2012 = 2012,
        CLASS_2013 = 2013,
        CLASS_2014 = 2014,
        CLASS_2015 = 2015,
        CLASS_2016 = 2016
    }

    public static int GetAndroidYearClass()
    {
        return CategorizeByYear();
    }

    /// <summary>
    /// Takes the median of the known component years: a single year is returned as is, three give
    /// the middle one after sorting, and two give their midpoint.
    /// </summary>
    static int CategorizeByYear()
    {
        List<AndroidYearClassType> componentYears = new List<AndroidYearClassType>();
        AndroidYearClassType coresYear = GetNumCoresYear();
        AndroidYearClassType clockSpeedYear = GetClockSpeedYear();
        AndroidYearClassType ramYear = GetRamYear();

        if (coresYear != AndroidYearClassType.CLASS_UNKNOWN)
            componentYears.Add(coresYear);
        if (clockSpeedYear != AndroidYearClassType.CLASS_UNKNOWN)
            componentYears.Add(clockSpeedYear);
        if (ramYear != AndroidYearClassType.CLASS_UNKNOWN)
            componentYears.Add(ramYear);

        for (int i = 0; i < componentYears.Count; i++)
        {
            Debug.Log("android component year: " + componentYears[i]);
        }

        if (componentYears.Count == 0)
            return -1;

        // Sorting uses the enum's underlying year values, so index 0 holds the oldest year.
        componentYears.Sort();
        if (componentYears.Count == 2)
        {
            // Integer division rounds the midpoint down: 2011 and 2014 give 2011 + 3 / 2 = 2012.
            return (int)componentYears[0] + ((int)componentYears[1] - (int)componentYears[0]) / 2;
        }
        // With one or three entries, Count / 2 is index 0 or 1, which is the middle element.
        return (int)componentYears[componentYears.Count / 2];
    }

    static AndroidYearClassType GetNumCoresYear()
    {
        int cores = SystemInfo.processorCount;
        Debug.Log("cores count: " + cores);
        if (cores < 1)
            return AndroidYearClassType.CLASS_UNKNOWN;
        if (cores == 1)
            return AndroidYearClassType.CLASS_2008;
        // Two or three cores map to 2011, and four or more map to 2012.
        if (cores <= 3)
            return AndroidYearClassType.CLASS_2011;
        return AndroidYearClassType.CLASS_2012;
    }

    static AndroidYearClassType GetClockSpeedYear()
    {
        int clockSpeed = SystemInfo.processorFrequency;
        Debug.Log("clock speed: " + clockSpeed);
        // Unity reports processor frequency in MHz. Readings of zero or below fall into this first
        // band, so this component never yields CLASS_UNKNOWN.
        if (clockSpeed <= 528)
            return AndroidYearClassType.CLASS_2008;
        if (clockSpeed <= 620)
            return AndroidYearClassType.CLASS_2009;
        if (clockSpeed <= 1020)
            return AndroidYearClassType.CLASS_2010;
        if (clockSpeed <= 1220)
            return AndroidYearClassType.CLASS_2011;
        if (clockSpeed <= 1520)
            return AndroidYearClassType.CLASS_2012;
        if (clockSpeed <= 2020)
            return AndroidYearClassType.CLASS_2013;
        return AndroidYearClassType.CLASS_2014;
    }

    static AndroidYearClassType GetRamYear()
    {
        // systemMemorySize is in megabytes, so a reading of 1500 falls in the 1025–1536 band and
        // yields 2012.
        int ram = SystemInfo.systemMemorySize;
        Debug.Log("ram amount: " + ram);
        if (ram <= 0)
            return AndroidYearClassType.CLASS_UNKNOWN;
        if (ram <= 192)
            return AndroidYearClassType.CLASS_2008;
        if (ram <= 290)
            return AndroidYearClassType.CLASS_2009;
        if (ram <= 512)
            return AndroidYearClassType.CLASS_2010;
        if (ram <= 1024)
            return AndroidYearClassType.CLASS_2011;
        if (ram <= 1536)
            return AndroidYearClassType.CLASS_2012;
        if (ram <= 2048)
            return AndroidYearClassType.CLASS_2013;
        return AndroidYearClassType.CLASS_2014;
    }
}
