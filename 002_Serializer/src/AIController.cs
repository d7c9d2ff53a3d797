/*
 * Steers an AI car toward the nearest opposing car: each GetControl call returns -1, 0 or 1 from
 * helmet positions, body rotation and ground contact. The constructor seeds the opponent list from
 * the given cars and subscribes to BaseScene.CarAdded and CarRemoved so the list follows cars
 * joining or leaving, and Destroy must be called to unsubscribe. Timers kept in fields across
 * calls switch between chase modes and a recovery mode for steep tilts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AIController : ICarController
{
    GameObject myGameObject;
    Rigidbody2D myHead;
    CarBehavior myCarBehaviour;
    Rigidbody2D myBody;
    List<CarBehavior> opponentCarBehaviours;
    float startMovingDelay;
    Utils.LevelTheme levelType;
    /// <summary>
    /// Body rotation is in degrees: a tilt of at least 50 (40 + 10) or below -50 feeds the
    /// take-down timer, while a tilt between 40 and 50 that misses the ground checks returns 0.
    /// </summary>
    float flippingAngle = 40;
    float flippingTolerance = 10;
    float onAirStabilizeAngle = 20;
    float levelAngle = 2;
    /// <summary>
    /// Squared distance, so 3600 means 60 units; it becomes 22500 (150 units) on Circuit and is
    /// never set back.
    /// </summary>
    float opponentCloseDistanceSq = 3600f;
    float _timer1 = 0;
    float _timer2 = 0;
    float takeDownDirection;
    /// <summary>
    /// Adds Time.deltaTime while the car is tilted past the tolerance; at takeDownTime (0.5 s) the
    /// take-down branch takes over.
    /// </summary>
    float takeDownTimer = 0;
    float takeDownTime = .5f;
    int controlFrame = 0;
    int framesPerControl = 2;

    public AIController(GameObject owner, List<CarBehavior> cars, Utils.LevelTheme levelType)
    {
        myGameObject = owner;
        myCarBehaviour = owner.GetComponent<CarBehavior>();
        myHead = myCarBehaviour.Helmet;
        myBody = myCarBehaviour.Body;
        this.levelType = levelType;
        opponentCarBehaviours = new List<CarBehavior>(1);
        for (int i = 0; i < cars.Count; i++) CarAdded(cars[i]);
        BaseScene.CarAdded += CarAdded;
        BaseScene.CarRemoved += CarRemoved;
    }

    public bool ControlsOn { get; set; }

    public float GetJump(GameUI ui)
    {
        return 0;
    }

    public int GetMinAIDifficulty()
    {
        return 0;
    }

    public float GetControl()
    {
        // Get the closest opponent car position
        Vector3 myHeadLocation = (Vector3)myHead.position;
        Vector3 opponentLocation = Vector3.zero;
        float minSquareDistance = float.MaxValue;
        CarBehavior opponentBehaviour = null;

        // Linear scan by squared distance; with no opponents minSquareDistance stays
        // float.MaxValue, opponentLocation stays at zero and opponentBehaviour stays null.
        for (int i = 0; i < opponentCarBehaviours.Count; i++)
        {
            Vector3 cand = (Vector3)opponentCarBehaviours[i].Helmet.position;
            float candSquareDistance = Vector3.SqrMagnitude(cand - myHeadLocation);
            if (candSquareDistance < minSquareDistance)
            {
                minSquareDistance = candSquareDistance;
                opponentLocation = cand;
                opponentBehaviour = opponentCarBehaviours[i];
            }
        }

        if (levelType.Equals("Circuit"))
        {
            opponentCloseDistanceSq = 22500f;
        }

        //if opponent close, add to timer counter
        if (minSquareDistance < 1600f)
        {
            // 1600 is 40 units squared; time spent this close builds up toward the 5-second mode
            // below and is cleared only inside that mode.
            _timer1 += Time.deltaTime;
        }


        // This branch does not check for a missing opponent, so with none it steers relative to x
        // = 0. Example: rotation -30 is past -20 and returns -1 whatever the positions.
        if(myCarBehaviour.GroundAirRatio >= 1)
        {
            if (myBody.rotation < -onAirStabilizeAngle)
                return -1;
            else if (myBody.rotation > onAirStabilizeAngle)
                return 1;
            else if (myHeadLocation.x > opponentLocation.x)
                return 1;
            else if (myHeadLocation.x <= opponentLocation.x)
                return -1;
        }
        else
        {
            // With no opponent the ground logic has no target and the car does not steer.
            if (opponentBehaviour == null) return 0;

            //logic for chasing in air / ground
            if (minSquareDistance < opponentCloseDistanceSq 
                && opponentLocation.y > myHeadLocation.y + 10
                && !levelType.Equals("Tower") && !levelType.Equals("Outside"))
            {
                // Here the returns are the reverse of the default branch at the end: a head right
                // of the opponent gives -1 rather than 1.
                if (myHeadLocation.x > opponentLocation.x && myBody.rotation <= flippingAngle && myCarBehaviour.IsOnGround())
                    return -1;
                else if (myHeadLocation.x <= opponentLocation.x && myBody.rotation >= -flippingAngle && myCarBehaviour.IsOnGround())
                    return 1;
            }//size check for larger opponent chasing, simple logic
              else if (opponentBehaviour.size > myCarBehaviour.size &&
             myBody.rotation <= flippingAngle && myCarBehaviour.IsOnGround()
             && opponentLocation.y > myHeadLocation.y && minSquareDistance < 100*100
             && myHeadLocation.x > opponentLocation.x
             && !levelType.Equals("Tower") && !levelType.Equals("Outside"))
            {
                // Covers a larger opponent above the car and within 100 units (10000 squared) on
                // the right; the next branch covers the left.
                return -1;
            }
            else if (opponentBehaviour.size > myCarBehaviour.size &&
                  myBody.rotation >= -flippingAngle && myCarBehaviour.IsOnGround()
                  && opponentLocation.y > myHeadLocation.y && minSquareDistance < 100*100
                 && myHeadLocation.x < opponentLocation.x)
            {
                return 1;
            }
            else if (_timer1 >= 5)
            {
                if (myHeadLocation.x > opponentLocation.x && myBody.rotation <= flippingAngle && myCarBehaviour.IsOnGround())
                    return -1;
                else if (myHeadLocation.x <= opponentLocation.x && myBody.rotation >= -flippingAngle && myCarBehaviour.IsOnGround())
                    return 1;
                // Counts only frames where neither on-ground check returned; after 2 seconds of
                // those both timers reset and the mode ends.
                _timer2 += Time.deltaTime;

                if (_timer2 >= 2)
                {
                    _timer1 = 0;
                    _timer2 = 0;
                }
            }
            else
            {
                // Keeps steering one way until the body is back within levelAngle (2 degrees) of
                // level, then resets the timer. Example: direction 1 returns -1 until rotation
                // rises above -2.
                if (takeDownTimer >= takeDownTime)
                {
                    //always round similar angle depending on last ray direction
                    if (takeDownDirection >= 0)
                    {
                        if (myBody.rotation > -levelAngle)
                            takeDownTimer = 0;
                        return -1;
                    }
                    else
                    {
                        if (myBody.rotation < levelAngle)
                            takeDownTimer = 0;
                        return 1;
                    }
                }
                if (myHeadLocation.x > opponentLocation.x
                    && myBody.rotation >= -flippingAngle && myCarBehaviour.IsOnGround())
                {
                    return 1;
                }
                else if (myHeadLocation.x <= opponentLocation.x && myBody.rotation <= flippingAngle && myCarBehaviour.IsOnGround())
                {
                    return -1;
                }
                else if (myBody.rotation >= flippingAngle + flippingTolerance)
                {
                    takeDownTimer += Time.deltaTime;
                    takeDownDirection = -1; // correct from the right
                    return 1;
                }
                else if (myBody.rotation < -flippingAngle - flippingTolerance)
                {
                    takeDownTimer += Time.deltaTime;
                    takeDownDirection = 1; // correct from the left
                    return -1;
                }
            }
        }
        // Reached when the tilt lies within tolerance but the ground checks fail, or when the
        // timer mode returns nothing.
        return 0;
    }

    /// <summary>
    /// Unsubscribes both handlers; without this the events keep calling this controller after its
    /// car is gone.
    /// </summary>
    public void Destroy()
    {
        BaseScene.CarAdded -= CarAdded;
        BaseScene.CarRemoved -= CarRemoved;
    }

    /// <summary>
    /// Skips the owning car and adds only cars of other players; adding the same car twice is not
    /// filtered.
    /// </summary>
    void CarAdded(CarBehavior carScript)
    {
        if (carScript.gameObject == myGameObject) return;
        if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
            opponentCarBehaviours.Add(carScript);
    }

    void CarRemoved(CarBehavior carScript)
    {
        if (carScript == myGameObject) return;
        if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
            opponentCarBehaviours.Remove(carScript);
    }

}
