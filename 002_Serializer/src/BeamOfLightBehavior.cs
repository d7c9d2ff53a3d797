/*
 * On start, finds the first car whose player number is 1, makes this object a child of that car's
 * body and moves it onto the body's position. Being a child keeps it following the car. Nothing
 * runs after that.
 */
using UnityEngine;

public class BeamOfLightBehavior : MonoBehaviour
{
    public BeamOfLightBehavior()
    {
    }

    // Use this for initialization
    private void Start()
    {
        CarBehavior[] cars = UnityEngine.Object.FindObjectsOfType<CarBehavior>();

        foreach (CarBehavior car in cars)
        {
            if (car.GetComponent<CarBehavior>().GetPlayer() == 1) // Player 1 Only!
            {
                transform.parent = car.Body.transform;
                transform.position = car.Body.transform.position;
                break;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
