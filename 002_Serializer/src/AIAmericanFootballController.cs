using UnityEngine;
using System;
using System.Collections.Generic;

public class AIAmericanFootballController : ICarController 
{
    public int minAIDifficulty = 15;

    GameObject myGameObject;
    Rigidbody2D myHead;
    CarBehavior myCarBehaviour;
    Rigidbody2D myBody;
    ScoreCounter scoreCounter;
    List<CarBehavior> opponentCarBehaviours;
    float startMovingDelay;
    Utils.LevelTheme levelType;
    float _timer1 = 0;
    float _timer2 = 0;
    float flippingAngle = 80;
    float flippingTolerance = 10;
    float onAirStabilizeAngle = 20;
    float levelAngle = 2;
    float takeDownDirection;
    float opponentCloseDistanceSq = 3600f;
    float takeDownTimer = 0;
    float takeDownTime = .5f;
    int controlFrame = 0;
    int framesPerControl = 2;
    int pwmOneFrames = 1;
    int pwmWidth = 40;
    int pwmPosition = 0;
    bool wentAround = false;
    bool jump = false;
    int tries = 0;
    Vector2 lastPosition;
    Vector2 delta;
    int samples = 80;
    bool invertMovementDirection = false;
    private BallLauncher _ballLauncher;

    int startMovingCounter = 0;

    public AIAmericanFootballController(GameObject owner, List<CarBehavior> cars, Utils.LevelTheme levelType) 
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
        scoreCounter = UnityEngine.Object.FindObjectOfType<ScoreCounter>();
    }

    public bool ControlsOn { get; set; }

    public int GetMinAIDifficulty()
    {
        return minAIDifficulty;
    }

    public float GetJump(GameUI ui)
    {
        if(jump == true)
        {
            jump = false;
            return 1;
        }

        return 0;
    }

    public float GetControl()
    {
#if UNITY_EDITOR
        Debug.DrawLine(myGameObject.transform.position, scoreCounter.ball.transform.position, Color.green, 5);
#endif
        samples--;
        if(samples <= 0)
        {
            if(delta.magnitude < 10)
            {
                if (invertMovementDirection == false)
                    invertMovementDirection = true;
                else
                    invertMovementDirection = false;
            }
            else if(invertMovementDirection == true)
                invertMovementDirection = false;
            samples = 120;
            delta = Vector2.zero;
            wentAround = false;
        }
              
        Vector3 myHeadLocation = myHead.position;
        Vector3 opponentLocation = Vector3.zero;
        
        float minSquareDistance = float.MaxValue;
        CarBehavior opponentBehaviour = null;

        if (lastPosition == Vector2.zero)
            lastPosition = myHeadLocation;
        
        Vector2 currentPosition = myHeadLocation;
        
        currentPosition = lastPosition - currentPosition;
        currentPosition.x = Mathf.Abs(currentPosition.x);
        currentPosition.y = Mathf.Abs(currentPosition.y);
        delta += currentPosition;

        pwmPosition++;
        if (pwmPosition >= pwmWidth)
            pwmPosition = 0;

        // Get the ball position
        Vector3 ball = scoreCounter.ball.transform.position;

        Vector3 redGoal = scoreCounter.redGoal.transform.position;

        if(_ballLauncher == null)
        {
            _ballLauncher = scoreCounter.ballLauncher.GetComponent<BallLauncher>();
        }

        if(!_ballLauncher.ballLaunched)
        {
            startMovingCounter++;

            if(startMovingCounter > 120)
            {
                return 1;
            }

            return 0;
        }

        if (GameManager.Instance.matchSettings.level == 110)
        {
            if(myHeadLocation.x < -275)
            {
                if(myCarBehaviour.id != 6 && myCarBehaviour.id != 3)
                    return 1;

                if (wentAround == false)
                {
                    wentAround = true;
                    return 1;
                }
            }
            else if(myHeadLocation.x > 275)
            {
                if(myCarBehaviour.id != 6 && myCarBehaviour.id != 3)
                    return -1;

                if (wentAround == false)
                {
                    wentAround = true;
                    return 1;
                }
            }
        }

        //Determine whether the target is the goal or the ball
        if (myHeadLocation.x > ball.x)
        {
            opponentLocation = ball;
        }
        else if (scoreCounter.spawnedSuddenDeathBalls != null && scoreCounter.spawnedSuddenDeathBalls.Count > 0)
        {
            bool foundTarget = false;

            for (int i = 0; i < scoreCounter.spawnedSuddenDeathBalls.Count; i++)
            {
                if(scoreCounter.spawnedSuddenDeathBalls[i] != null)
                {
                    if(myHeadLocation.x > scoreCounter.spawnedSuddenDeathBalls[i].transform.position.x)
                    {
                        opponentLocation = scoreCounter.spawnedSuddenDeathBalls[i].transform.position;
                        foundTarget = true;
                        break;
                    }
                }
            }

            if(foundTarget == false)
            {
                if (ball.x > redGoal.x)
                {
                    opponentLocation = ball;
                }
                else
                {
                    opponentLocation = redGoal;
                }
            }
        }
        else if (ball.x > redGoal.x)
        {
            opponentLocation = ball;
        }
        else
        {
            opponentLocation = redGoal;
        }

        float deltaX = Mathf.Abs(myHeadLocation.x - opponentLocation.x);
        float deltaY = Mathf.Abs(myHeadLocation.y - opponentLocation.y);

        if (myHeadLocation.x > opponentLocation.x)
        {
            if (deltaX < 30)
            {
                if (myBody.velocity.x < 0)
                {
                    if (deltaY < 50)
                    {
                        jump = true;
                    }
                }
            }
        }

        if (takeDownTimer >= takeDownTime)
        {
            if (takeDownDirection >= 0)
            {
                if (myBody.rotation > -levelAngle)
                    takeDownTimer = 0;
                lastPosition = myHeadLocation;
                if(invertMovementDirection == true)
                    return 1;
                return -1;
            }
            else
            {
                if (myBody.rotation < levelAngle)
                    takeDownTimer = 0;
                lastPosition = myHeadLocation;
                if (invertMovementDirection == true)
                    return -1;
                return 1;
            }
        }

        if (myHeadLocation.x > opponentLocation.x && myBody.rotation >= -flippingAngle && myCarBehaviour.IsOnGround())
        {
            lastPosition = myHeadLocation;
            if (invertMovementDirection == true)
                return -1;
            return 1;
        }
        else if (myHeadLocation.x <= opponentLocation.x && myBody.rotation <= flippingAngle && myCarBehaviour.IsOnGround())
        {
            lastPosition = myHeadLocation;
            if (invertMovementDirection == true)
                return 1;
            return -1;
        }
        else if (myBody.rotation >= flippingAngle + flippingTolerance)
        {
            takeDownTimer += Time.deltaTime;
            takeDownDirection = -1;

            lastPosition = myHeadLocation;
            if (invertMovementDirection == true)
                return -1;
            return 1;
        }
        else if (myBody.rotation < -flippingAngle - flippingTolerance)
        {
            takeDownTimer += Time.deltaTime;
            takeDownDirection = 1;

            lastPosition = myHeadLocation;
            if (invertMovementDirection == true)
                return 1;
            return -1;
        }

        lastPosition = myHeadLocation;
        if (invertMovementDirection == true)
            return -1;
        return 1;
    }

    float PwmControl(float speed)
    {
        int frames = (int)Mathf.Floor(pwmWidth * speed);
        if (pwmPosition <= frames)
            return 1;
        return 0;
    }

    public void Destroy()
    {
        BaseScene.CarAdded -= CarAdded;
        BaseScene.CarRemoved -= CarRemoved;
    }

    void CarAdded(CarBehavior carScript)
    {
        if (carScript.gameObject == myGameObject) return;
        if(carScript.GetPlayer() != myCarBehaviour.GetPlayer())
            opponentCarBehaviours.Add(carScript);
    }

    void CarRemoved(CarBehavior carScript)
    {
        if (carScript == myGameObject) return;
        if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
            opponentCarBehaviours.Remove(carScript);
    }
}
