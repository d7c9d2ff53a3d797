/*
 * Rains falling objects over the visible screen once invoked, as one sudden-death hazard. Invoke
 * picks the shower kind, with a 1-in-100 chance of cows. Update then spawns one object each time
 * the timer runs out, at a random x between the screen edges and 100 units above the top. In
 * multiplayer each object gets networking components and is spawned through the server. Retract
 * and Stop only stop new spawns; Reset also destroys every tracked object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SuddenDeathAsteroids : MonoBehaviour, ISuddenDeath
{
    private ShowerType showerType;
    private GameObject asteroidPrefab;
    private GameObject cowAsteroidprefab;
    private List<GameObject> asteroids;
    private bool active;
    private float screenTop;
    private float screenLeft;
    private float screenRight;
    private int cowsSpawned;
    private float spawnTimer;
    private float spawnIntervalAsteroids = 0.5f;
    private float spawnIntervalCows = 0.1f;
    private int maxAsteroidsOnScreen = 30;
    private bool isMultiplayer;

    public enum ShowerType { Asteroids, Cows }

	private void Awake()
	{
		// Screen edges are sampled once from the main camera, so later camera changes are not
		// followed.
		screenTop = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, Camera.main.nearClipPlane)).y;
		screenLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane)).x;
		screenRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane)).x;
		asteroidPrefab = (GameObject)Resources.Load("Sudden Death Prefabs/Asteroid");
		cowAsteroidprefab = (GameObject)Resources.Load("Sudden Death Prefabs/CowAsteroid");
		// Initial capacity is 15, half the cap; the list grows past it as needed.
		asteroids = new List<GameObject>(maxAsteroidsOnScreen / 2);
		Debug.Log("capacity: " + asteroids.Capacity);
        isMultiplayer = SingletonBase<GameManager>.Instance.matchSettings.gameMode == Utils.GameMode.Multiplayer;
	}

    private void Start()
    {
    }

    private void Update()
    {
        if (!active) return;
        spawnTimer -= Time.deltaTime;
        if (spawnTimer <= 0)
        {
            float x = UnityEngine.Random.Range(screenLeft, screenRight);
            GameObject asteroid = null;
            if (showerType == ShowerType.Asteroids)
            {				
				asteroid = Instantiate(asteroidPrefab, new Vector3(x, screenTop + 100, 0), Quaternion.identity);
				asteroid.transform.parent = gameObject.transform;
				asteroids.Add(asteroid);
				float force = UnityEngine.Random.Range(500f, 1000f);
				asteroid.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -force));
				spawnTimer = spawnIntervalAsteroids;
            }
            else if (showerType == ShowerType.Cows)
            {				
				asteroid = Instantiate(cowAsteroidprefab, new Vector3(x, screenTop + 100, 0), Quaternion.identity);
				asteroid.transform.parent = gameObject.transform;
				// Only the child body named cow_body_blue is pushed, with a fixed downward force
				// of 2000.
				asteroid.transform.Find("cow_body_blue").gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -2000));
				asteroids.Add(asteroid);
				cowsSpawned++;
				spawnTimer = spawnIntervalCows;
				// After 15 cows spaced 0.1 s apart, the timer is set to 5 s, giving bursts of 15
				// with pauses between them.
				if (cowsSpawned >= 15)
				{
					spawnTimer = 5.0f;
					cowsSpawned = 0;
				}
            }

            if (isMultiplayer)
            {
                asteroid.AddComponent<SyncTransform>();
                asteroid.AddComponent<NetworkIdentity>();
                ClientScene.RegisterPrefab(asteroid, NetworkHash128.Parse("Asteroid" + showerType));
                NetworkServer.Spawn(asteroid);
            }

			// Once the tracked count equals the cap, five tracked objects near the front of the
			// list, the older ones, are destroyed and removed from tracking.
			if (asteroids.Count == maxAsteroidsOnScreen)
			{
				for (int i = 0; i < 5; i++)
				{
					if (isMultiplayer)
					{
						NetworkServer.Destroy(asteroids[i]);
					}
					else
					{
						Destroy(asteroids[i]);
					}
					asteroids.RemoveAt(i);
				}
			}
        }
    }

    public void Invoke()
    {
        // The integer Range draws from 0 to 99, so cows come in 1 of 100 invocations.
        if (UnityEngine.Random.Range(0, 100) == 1)
        {
            showerType = ShowerType.Cows;
            spawnTimer = spawnIntervalCows;
            cowsSpawned = 0;
        }
        else
        {
            showerType = ShowerType.Asteroids;
            spawnTimer = spawnIntervalAsteroids;
        }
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
		foreach (GameObject asteroid in asteroids)
		{
			if (isMultiplayer)
			{
				NetworkServer.Destroy(asteroid);
			}
			else
			{
				Destroy(asteroid);
			}
		}
		asteroids.Clear();
        active = false;
    }

    /// <summary>
    /// Leaves the spawn positions unchanged, as this hazard does not block any.
    /// </summary>
    public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
    {
        return positions;
    }

    public Utils.SuddenDeathType GetSuddenDeathType()
    {
        return Utils.SuddenDeathType.Asteroids;
    }
}
