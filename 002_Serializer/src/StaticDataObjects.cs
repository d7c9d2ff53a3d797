/*
 * Holds game data loaded from Resources folders in static fields: car prefabs with their
 * CarBehavior, arena prefabs, red and blue car thumbnails, and the ids of cars that carry a
 * turret. Each Load method fills only its own fields. Each must run before its arrays are read,
 * since they stay null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class StaticDataObjects
{
    public static CarBehavior[] Cars;
    public static Arena[] Levels;
       
    public delegate string GetLocalizedDescriptionDelegate();   

    public static GameObject[] CarThumbsBlue;
    public static GameObject[] CarThumbsRed;

    public static HashSet<int> ShootingCarIds = new HashSet<int>();

    /// <summary>
    /// The daily challenge templates SportsMissionPool draws from; the game's data fills it.
    /// </summary>
    public static List<DailySportsChallenge> DailySportsChallenges = new List<DailySportsChallenge>();


    public static void LoadCarThumbnails()
    {
        // Each array gets half the loaded count, so exactly half the names must contain "blue";
        // any name without "blue" goes to the red array.
        GameObject[] thumbs = Resources.LoadAll<GameObject>("CarThumbnailsGenerated");
        CarThumbsBlue = new GameObject[thumbs.Length / 2];
        CarThumbsRed = new GameObject[thumbs.Length / 2];

        int blueIndex = 0;
        int redIndex = 0;
        foreach (GameObject go in thumbs)
        {
            if (go.name.Contains("blue"))
            {
                CarThumbsBlue[blueIndex] = go;
                blueIndex++;
            }
            else
            {
                CarThumbsRed[redIndex] = go;
                redIndex++;
            }
        }
    }

    public static void LoadCarData()
    {
        int carNum = 0;
        GameObject[] cars = Resources.LoadAll<GameObject>("Cars");
        // carNum is 0, so the array is sized to every prefab found in Cars, and the filter below
        // keeps all of them.
        Cars = new CarBehavior[carNum > 0 ? carNum : cars.Length];

        int counter = 0;

        foreach (GameObject go in cars)
        {
            CarBehavior cb = go.GetComponent<CarBehavior>();

            if (carNum <= 0 || cb.id <= carNum)
            {
                Cars[counter++] = go.GetComponent<CarBehavior>();
            }
            // A turret anywhere under the car marks its id as shooting; the set ignores duplicates
            // and is never cleared here, so a second call adds to the same set.
            if (go.GetComponentInChildren<TurretBehaviour>() != null)
                ShootingCarIds.Add(cb.id);
        }

        // Orders cars by ascending id, so ids 3, 1, 2 end up as 1, 2, 3; levels below keep their
        // load order.
        System.Array.Sort(Cars, delegate (CarBehavior x, CarBehavior y)
        {
            if (x.id > y.id) return 1;
            if (x.id < y.id) return -1;

            return 0;
        });      
    }

    public static void LoadLevelData()
    {
        int levelNum = 0;
        GameObject[] levels = Resources.LoadAll<GameObject>("Levels");
        // As with cars, levelNum is 0, so every arena prefab found in Levels is kept.
        Levels = new Arena[levelNum > 0 ? levelNum : levels.Length];

        int counter = 0;

        foreach (GameObject go in levels)
        {
            Arena lvl = go.GetComponent<Arena>();

            if (levelNum <= 0 || lvl.id <= levelNum)
            {
                Levels[counter++] = go.GetComponent<Arena>();
            }
        }
    }
}
