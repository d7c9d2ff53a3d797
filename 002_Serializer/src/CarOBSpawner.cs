/*
 * While a helmet, body or tyre collider stays in this trigger, its parent transform and
 * SpawnLocation's position go to the scene's out-of-bounds handler.
 */
using UnityEngine;

public class CarOBSpawner : MonoBehaviour {

	public GameObject SpawnLocation;
 FootballScene fs;

    void OnTriggerStay2D(Collider2D Other)
    {
        if (Other.gameObject.tag == "Helmet" || Other.gameObject.tag == "Body" || Other.gameObject.tag == "Tyre")
        {
            // The scene is looked up once and cached; if none exists, the search and log repeat on
            // every stay callback.
            if (fs == null)
            {
                fs = FindObjectOfType<FootballScene>();
            }
            if (fs == null)
            {
                Debug.Log("Couldn't find Scene!");
                return;
            }
            // The parent is passed, not the touching part itself.
            fs.CarOutOfBoundsWithNewSpawnPoint(Other.transform.parent, SpawnLocation.transform.position, new Vector3(0,0,0), false);
        }
    }




}
