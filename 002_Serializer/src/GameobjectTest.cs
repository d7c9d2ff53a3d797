/*
 * Measures how long it takes to spawn a batch of objects in two ways: cloning a prefab (J key) or
 * building an empty GameObject and adding a component (K key). Both paths time the loop with real
 * time, log the result and show it in the UI text. Every object is added to one shared list, which
 * ClearScene empties before destroying its contents.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameobjectTest : MonoBehaviour
{
    public GameObject prefab;
    public UnityEngine.UI.Text timeText;

    /// <summary>
    /// Number of objects each key press creates; each press adds to what earlier presses made,
    /// since only ClearScene empties the list.
    /// </summary>
    public int amount = 1000;

    List<GameObject> objects;

    void Awake()
    {
        objects = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.J))
        {
            CreatePrefabs();
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            CreateGameObjects();
        }
    }

    public void CreatePrefabs()
    {
        // Real time is not scaled by timeScale; if it reads 1.05 before the loop and 1.20 after,
        // the text shows 0.15 seconds.
        float timeBefore = Time.realtimeSinceStartup;
        Debug.Log("Creating prefabs at " + timeBefore);
        for (int i = 0; i < amount; i++)
        {
            GameObject o = (GameObject)Instantiate(prefab, new Vector3(100, 100, 0), Quaternion.identity);
            objects.Add(o);
        }
        float timeAfter = Time.realtimeSinceStartup;
        float elapsedTime = timeAfter - timeBefore;
        Debug.Log("Finished creating prefabs at " + timeAfter);
        Debug.Log("prefabs time: " + elapsedTime);
        timeText.text = "elapsed time: " + elapsedTime;
    }

    public void CreateGameObjects()
    {
        float timeBefore = Time.realtimeSinceStartup;
        Debug.Log("Creating prefabs at " + timeBefore);
        for (int i = 0; i < amount; i++)
        {
            GameObject o = new GameObject();
            o.transform.position = new Vector3(100, 100, 0);
            // Each hand-built object also gets a GameObjectComponentToAdd, whose Start and Update
            // do nothing.
            o.AddComponent<GameObjectComponentToAdd>();
            objects.Add(o);
        }
        float timeAfter = Time.realtimeSinceStartup;
        float elapsedTime = timeAfter - timeBefore;
        Debug.Log("Finished creating prefabs at " + timeAfter);
        Debug.Log("gameobjects time: " + elapsedTime);
        timeText.text = "elapsed time: " + elapsedTime;
    }

    public void ClearScene()
    {
        // The list is copied and emptied before destroying, so it no longer holds references to
        // the destroyed objects; Destroy takes effect at the end of the frame.
        GameObject[] objs = objects.ToArray();
        objects.Clear();
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }
    }
}
