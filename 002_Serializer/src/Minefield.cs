/*
 * When a car part enters its trigger, records the owning car and, the first time only, starts a
 * coroutine that drops mines for 30 seconds ahead of the rightmost recorded car. Mines are
 * parented to this object, and those given a position are tracked so OnDisable can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Minefield : MonoBehaviour {

    public GameObject Mine;
    public SimpleFrameAnimation SirenAnimation;

    private bool triggered;
    private List<GameObject> spawnedMines;
    private List<CarBehavior> cars;
    /// <summary>
    /// SpawnMines counts this down and nothing restores it, and triggered is never reset, so the
    /// spawn period runs once per component while later entries only add targets.
    /// </summary>
    private float spawnMinesForThisLong = 30f;

    void Awake () {
        spawnedMines = new List<GameObject>();
        cars = new List<CarBehavior>();
    }

    void OnTriggerEnter2D (Collider2D other) {
        if (other.tag == "Body" || other.tag == "Helmet" || other.tag == "Tyre" || other.tag == "Part")
        {
            CarBehavior car = other.GetComponentInParent<CarBehavior>();
            if (!cars.Contains(car))
                cars.Add(car);

            if (!triggered)
            {
                triggered = true;
                StartCoroutine(SpawnMines());
            }
        }
    }

    private void OnDisable () {
        for (int i = 0; i < spawnedMines.Count; i++)
        {
            if (spawnedMines[i] != null)
                Destroy(spawnedMines[i]);
        }
        spawnedMines.Clear();
    }

    IEnumerator SpawnMines () {
        float minesCounter = 0f;
        SirenAnimation.enabled = true;
        while (spawnMinesForThisLong > 0)
        {
            if (minesCounter <= 0)
            {
                GameObject mine = Instantiate(Mine);
                mine.transform.SetParent(transform);
                
                CarBehavior car = GetTarget();
                if (car != null)
                {
                    // The mine goes 150 units ahead in the direction of travel plus the speed;
                    // Random.Range(1, 1) yields 1, so a car at x 1000 moving at 20 gets a mine at
                    // x 1170. Height is a whole number from 300 to 449.
                    mine.transform.position = new Vector3(
                        (car.Body.transform.position.x + (car.Body.velocity.x > 0 ? 150f + UnityEngine.Random.Range(1, 1) * car.Body.velocity.x : -150f - UnityEngine.Random.Range(1, 1) * car.Body.velocity.x)),
                        UnityEngine.Random.Range(300, 450),
                        0);
                    mine.transform.Rotate(0f, 0f, UnityEngine.Random.Range(0, 180));
                    spawnedMines.Add(mine);
                }

                // The next mine comes after 0.5 to 1.5 seconds.
                minesCounter = UnityEngine.Random.Range(.5f, 1.5f);
            }
            minesCounter -= Time.deltaTime;

            spawnMinesForThisLong -= Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Returns the recorded car with the largest x, keeping the earlier one on ties, or null when
    /// none are recorded.
    /// </summary>
    CarBehavior GetTarget () {
        if (cars.Count > 0)
        {
            if (cars.Count > 1)
            {
                CarBehavior target = cars[0];
                for (int i = 1; i < cars.Count; i++)
                {
                    if (target.Body.transform.position.x < cars[i].Body.transform.position.x)
                        target = cars[i];
                }

                return target;
            } else
                return cars[0];
        }
        return null;
    }
}
