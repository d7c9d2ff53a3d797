/*
 * A pickup that hides itself when a car part with one of four tags touches it. It calls Boost on
 * the part's parent CarBehavior and adds 100 along the current direction to the velocity of each
 * sibling Rigidbody2D. It comes back after two seconds, and can be made to appear at start only by
 * a percentage roll.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBoost : MonoBehaviour
{
    bool triggered = false;
    public bool RandomSpawnChance = false;
    public int ChanceOutOfAHundred = 0;

    void Start()
    {
        if (RandomSpawnChance)
        {
            // Integer Random.Range excludes its upper bound, so the roll is 1 to 100; a chance of
            // 30 keeps the pickup in 30 of 100 rolls, 0 never does, and 100 always does.
            if (Random.Range(1, 101) <= ChanceOutOfAHundred)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    void Show()
    {
        gameObject.SetActive(true);
        triggered = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // Blocks a second hit until Show clears the flag.
        if (!triggered)
            if (other.tag == "Body" || other.tag == "Helmet" || other.tag == "Tyre" || other.tag == "Part")
            {
                triggered = true;
                gameObject.SetActive(false);
                other.GetComponentInParent<CarBehavior>().Boost();
                for (int i = 0; i < other.transform.parent.childCount; i++)
                {
                    Rigidbody2D Rigidbody2D = other.transform.parent.GetChild(i).GetComponent<Rigidbody2D>();
                    if (Rigidbody2D != null)
                    {
                        // A body at rest has a zero normalized vector, so it gains nothing.
                        Vector2 Normalized = Rigidbody2D.velocity.normalized;
                        Rigidbody2D.velocity = Rigidbody2D.velocity + Normalized * 100;
                    }
                }
                Invoke("Show", 2f);
            }
    }
}
