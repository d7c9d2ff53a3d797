/*
 * Rains cow prefabs from above the visible screen while active, in bursts of fifteen spaced half a
 * second apart with a five-second pause between bursts. Awake finds the screen edges from the main
 * camera and loads the prefab. Invoke arms the timer, and Update does all spawning and pruning.
 * Cows are parented under this object and kept oldest-first in a list. Retract and Stop only halt
 * spawning, while Reset also destroys every tracked cow.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;
using UnityEngine.Networking;

public class SuddenDeathCows : MonoBehaviour, ISuddenDeath
{
    public enum ShowerType { Cows}
    private ShowerType showerType;

    private GameObject cowAsteroidprefab;
    private List<GameObject> cows;
    private float spawnIntervalCows = 0.5f;

    int maxCowsOnScreen = 30;

    bool active;

    float screenTop;
    float screenLeft;
    float screenRight;
    int cowsSpawned;

    float spawnTimer;
    bool isMultiplayer;

    private void Awake ()
    {
        screenTop = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, Camera.main.nearClipPlane)).y;
        screenLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, Camera.main.nearClipPlane)).x;
        screenRight = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, Camera.main.nearClipPlane)).x;
        cowAsteroidprefab = (GameObject)Resources.Load("Sudden Death Prefabs/CowAsteroid");
        // Initial capacity is 15 (30 / 2); the list grows past it as needed.
        cows = new List<GameObject>(maxCowsOnScreen / 2);
        Debug.Log("capacity: " + cows.Capacity);
        isMultiplayer = SingletonBase<GameManager>.Instance.matchSettings.gameMode == GameMode.Multiplayer;
    }

	void Start ()
    {

	}

	void Update ()
    {
        if(!active)
        {
            return;
        }

        spawnTimer -= Time.deltaTime;

        if (spawnTimer <= 0f)
        {
            float spawnX = Random.Range(screenLeft, screenRight);
            GameObject cow = null;
            
            {
                cow = Instantiate<GameObject>(cowAsteroidprefab, 
                    new Vector3(spawnX, screenTop + 100, 0),
                    Quaternion.identity);
                cow.transform.parent = gameObject.transform;

                // The downward push goes to the child named cow_body_blue. If the prefab has no
                // child by that name, Find returns null and this line throws.
                Rigidbody2D cow_body_blue = cow.transform.Find("cow_body_blue").gameObject.GetComponent<Rigidbody2D>();

                cow_body_blue.AddForce(new Vector2(0f, -2000f));
                cows.Add(cow);

                cowsSpawned ++;
                spawnTimer = spawnIntervalCows;

                // After the fifteenth cow of a burst, the next spawn waits 5 seconds instead of
                // 0.5, and the burst count starts again.
                if (cowsSpawned >= 15)
                {
                    spawnTimer = 5;
                    cowsSpawned = 0;
                }
            }

            // Cows are added one at a time and checked right after, so the count never passes 30.
            // Reaching 30 removes the five oldest, leaving 25.
            if(cows.Count == maxCowsOnScreen)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (isMultiplayer)
                    {

                        NetworkServer.Destroy(cows[0]);
                    }
                    else
                    {
                        Destroy(cows[0]);
                    }
                    cows.RemoveAt(0);
                }
            }
        }

    }


    public void Invoke()
    {
        showerType = ShowerType.Cows;
        spawnTimer = spawnIntervalCows;
        cowsSpawned = 0;
        active = true;
    }

    public void Retract(bool fastRetract)
    {
        active = false;
    }


    public void Stop()
    {
        active = false;
    }

    public void Reset()
    {
        foreach(GameObject cow in cows)
        {
            Destroy(cow);
        }
        cows.Clear();
        active = false;
    }

    public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
    {
        return positions;
    }

    public SuddenDeathType GetSuddenDeathType()
    {
        return SuddenDeathType.Cows;
    }
}
