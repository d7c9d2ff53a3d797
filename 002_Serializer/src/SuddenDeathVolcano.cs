/*
 * Sudden-death hazard that, while active, launches an asteroid upward from the screen's horizontal
 * centre every half second and keeps at most 30 alive. Invoke arms it after a short random delay.
 * Retract and Stop only halt spawning, while Reset also destroys the asteroids already spawned. On
 * the server each asteroid gets network components and is spawned so clients see it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SuddenDeathVolcano : MonoBehaviour, ISuddenDeath
{
    public enum ShowerType { Volcano }
    ShowerType showerType;

    GameObject asteroidPrefab;
    List<GameObject> asteroids;

    bool active;

    float screenLeft;
    float screenRight;

    int cowsSpawned;

    float spawnIntervalAsteroids = 0.5f;
    int maxAsteroidsOnScreen = 30;

    float spawnTimer;

    void Awake()
    {
        // Screen edges as world X at the near clip plane; their midpoint is used as the spawn X.
        screenLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane)).x;
        screenRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane)).x;

        asteroidPrefab = (GameObject)Resources.Load("Sudden Death Prefabs/VolcanoAsteroid");
        // Starts with room for 15; the list grows as needed up to the cap of 30.
        asteroids = new List<GameObject>(maxAsteroidsOnScreen/2);
        Debug.Log("capacity: " + asteroids.Capacity);
    }

    void Update()
    {
        if (!active)
            return;

        spawnTimer -= Time.deltaTime;

		if(spawnTimer <= 0)
		{
			if (showerType == ShowerType.Volcano)
			{
				GameObject asteroid = Instantiate(asteroidPrefab, new Vector3((screenLeft + screenRight)/2, 65, 0), Quaternion.identity);
				asteroid.transform.parent = gameObject.transform;
				asteroids.Add (asteroid);

				// A random sideways push and a much larger upward one; the resulting launch speed
				// depends on the prefab's Rigidbody2D mass.
				float xForce = Random.Range (-400000f, 400000f);
				float yForce = Random.Range (1000000f, 1600000f);
				asteroid.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (xForce, yForce));

				spawnTimer = spawnIntervalAsteroids;

				// On the server, networking components are added at run time and the object is
				// registered under a fixed asset id before NetworkServer.Spawn.
				if (NetworkServer.active)
				{
					asteroid.AddComponent<SyncTransform> ();
					asteroid.AddComponent<NetworkIdentity> ();
					ClientScene.RegisterPrefab (asteroid, NetworkHash128.Parse ("Asteroid" + showerType));
					NetworkServer.Spawn (asteroid);
				}
			}
			// The count grows by one per spawn and is checked right after, so it reaches exactly
			// 30; the five oldest are then removed, leaving 25.
			if(asteroids.Count == maxAsteroidsOnScreen)
			{
				for (int i = 0; i < 5; i++)
				{
					if (NetworkServer.active)
						NetworkServer.Destroy (asteroids [0]);
					else
						Destroy (asteroids [0]);
					asteroids.RemoveAt (0);
				}
			}
		}
    }

    public void Invoke()
    {
		showerType = ShowerType.Volcano;
        // The first asteroid appears 0.05 to 0.6 s after arming.
        spawnTimer = Random.Range(0.05f, 0.6f);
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
        // Destroys each asteroid locally, then empties the list and disarms.
        foreach (GameObject asteroid in asteroids)
        {
            Destroy(asteroid);
        }
        asteroids.Clear();
        active = false;
    }

    public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
    {
        // Returns the given positions unchanged, so this hazard reserves none of them.
        return positions;
    }

    public Utils.SuddenDeathType GetSuddenDeathType()
    {
        return Utils.SuddenDeathType.Volcano;
    }
}
