/*
 * Turns the football into a ball that charges from hard hits by car parts and then blasts toward a
 * goal. A collision's impact force is its squared relative speed times the two bodies' summed
 * mass, and each hit above the threshold adds power-up steps while fading the "Middle" sprite.
 * When the steps reach PowerUpStepsBeforeBlast, StartExplosion freezes the body, pushes nearby
 * objects and starts the homing coroutine. That coroutine lifts the ball and then fires it toward
 * the goal picked by the last scoring hitter. The shared dontExplode counter, drained by
 * explosionCooldown, blocks new blasts until it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Energyball : Football
{
    
    /// <summary>
    /// Optional; when absent the blast skips the outward push but the homing still runs.
    /// </summary>
    protected BallForceExplosion    bfe;
    protected bool                  exploding;
    /// <summary>
    /// Remaining blast cooldown in seconds; any positive value makes StartExplosion return early.
    /// </summary>
    protected float                 dontExplode;

    public float            BallVelocityAfterBlast = 1000f;
    public float            BlastCooldown = 2f;
    public float            PreBlastAirHangTime = 0.8f;
    public float            EnergyBlastForce = 4000f;
    public float            RequiredImpactForceToPowerUp = 10000000;
    public int              PowerUpStepsBeforeBlast = 10;
    /// <summary>
    /// Charge level; UpdateBallGraphics maps it to the Middle sprite's alpha, and a blast starts
    /// when it reaches PowerUpStepsBeforeBlast.
    /// </summary>
    protected int           currentPowerUpStep;
    protected float         alphaStep;
    protected SpriteRenderer middleRenderer;
    protected bool          lastHitByP1;

    void Start()
    {
        base.Start();
        // Integer division: with the default of 10 steps this is 255 / 9 = 28.
        alphaStep = 255 / (PowerUpStepsBeforeBlast - 1);
        bfe = GetComponent<BallForceExplosion>();
        // Requires a child named "Middle" with a SpriteRenderer.
        middleRenderer = transform.Find("Middle").GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        base.Update();
    }

    void OnEnable()
    {
        base.OnEnable();
        // On the first enable Start has not run yet, so the renderer is still null and there is
        // nothing to update.
        if(middleRenderer != null)
        {
            UpdateBallGraphics();
        }
    }
    void OnDisable()
    {
        base.OnDisable();
        // Clears the charge and cooldown so a re-enabled ball starts uncharged.
        exploding = false;
        currentPowerUpStep = 0;
        dontExplode = 0;
    }

    void OnDestroy()
    {
        exploding = false;
        currentPowerUpStep = 0;
        dontExplode = 0;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        var go = collision.gameObject;
        var rb = go.GetComponent<Rigidbody2D>();

        if (rb == null)
            return;
        var ballVelocity = Vector2.zero;
        ballVelocity = _rigidBody2D.velocity;
        var velocityDifference = rb.velocity - ballVelocity;
        // Squared speed, so doubling the relative speed quadruples the force; for example a
        // relative speed of 1000 with masses summing to 11 gives 1.1e7, just over the default 1e7
        // threshold.
        float magnitude = velocityDifference.magnitude * velocityDifference.magnitude;
        float massTotal = rb.mass + _rigidBody2D.mass;
        float impactForceOfCollision = magnitude * massTotal;

        if (go.CompareTag("Body") || go.CompareTag("InvisibleTyre") || go.CompareTag("Helmet") || go.CompareTag("Tyre") || go.CompareTag("Part"))
        {
            if (impactForceOfCollision > RequiredImpactForceToPowerUp)
            {
                // The graphics are refreshed only after this first increment; the bonus steps
                // below show at the next refresh.
                currentPowerUpStep++;
                UpdateBallGraphics();
                GameObject car = go;
                // Expects an ancestor whose name contains "Car" that carries a CarBehavior.
                while (!car.name.Contains("Car"))
                {
                    car = car.transform.parent.gameObject;
                }
                if (car.GetComponent<CarBehavior>().GetPlayer() == 1)
                {
                    lastHitByP1 = true;
                }
                else
                {
                    lastHitByP1 = false;
                }
            }
            // With the defaults, an impact above 2e7 earns two steps in one collision.
            if (impactForceOfCollision > RequiredImpactForceToPowerUp * 2)
            {
                currentPowerUpStep++;
            }
            // With the defaults, above 1.5e8 the ball charges fully at once.
            if (impactForceOfCollision > RequiredImpactForceToPowerUp * PowerUpStepsBeforeBlast * 1.5f)
            {
                currentPowerUpStep = PowerUpStepsBeforeBlast;
            }
        }

        // Plays hitting sound
        if (go.CompareTag("Body") || go.CompareTag("InvisibleTyre") || go.CompareTag("Helmet")) {
            // The kick sound needs 1e6 of impact and plays only when the kick timer is at or below
            // zero; resetting the timer to 0.2 debounces repeated contacts.
            if(_shoeTimer <= 0 && impactForceOfCollision > 1000000)
            {
                SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] {"Football_Kick1", "Football_Kick2" });
                _shoeTimer = 0.2f;
            }
        }
        // Stops playing the bouncing sound after hitting a fence / goal post
        else if (go.CompareTag("FootballGoal"))
        {
            if (_poleTimer <= 0)
            {
                SingletonBase<AudioManager>.Instance.FXPlayOneShot("Ylarima");
                SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "Crowd_Miss_01", "Crowd_Miss_02" });
                _poleTimer = 0.2f;
            }
        }
        // Plays bouncing sound
        else if (go.tag.Equals("Ground"))
        {
            // Ground bounces need a far larger impact, 1e8, than kicks before they make a sound.
            if (_groundTimer <= 0 && impactForceOfCollision > 100000000)
            {
                SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "Football_Bounce1", "Football_Bounce2" });
                _groundTimer = 0.2f;
            }
        }

        // This runs after the sound checks for every collision, including non-car hits, so a
        // charge left over from an earlier hit still starts the blast.
        if (currentPowerUpStep >= PowerUpStepsBeforeBlast)
        {
            StartExplosion();
        }


    }


    private void StartExplosion()
    {
        // While the cooldown runs the step count is not reset here; explosionCooldown keeps it at
        // zero instead.
        if (dontExplode > 0)
        {
            // return of the hentisball is on cooldown.
            return;
        }

        // reset power up steps
        currentPowerUpStep = 0;

        // Stop movement so we are unaffected
        _rigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        // Freezing the body lets the homing coroutine move the ball through its transform without
        // physics pulling it back.
        _rigidBody2D.angularVelocity = 0;
        _rigidBody2D.velocity = Vector2.zero;

        // Explode outwards
        if (bfe != null)
        {
            bfe.ForceExplode(EnergyBlastForce);
        }
        // Move to proper place within a second
        HomingExplosion(PreBlastAirHangTime);
    }

    private void ShowBallOnClient()
    {
       base.ShowBallOnClient();
    }

    private void HideBallOnClient()
    {
        base.HideBallOnClient();
    }

    private void HomingExplosion(float time)
    {
        // The time argument is not used; the hang time comes from PreBlastAirHangTime inside
        // homing.
        exploding = true;        
        string teamName;
        if (lastHitByP1)
            teamName = "Goal1";
        else
            teamName = "Goal2";

        // The goal objects must exist in the scene under these exact names.
        var target = GameObject.Find(teamName).transform.position;
        StartCoroutine(homing(target));
    }

    IEnumerator DelayedExplosion(float time)
    {
        // Raises the ball every 0.02 seconds of unscaled time until the wait ends. It then fires
        // the ball in a random direction scaled by BallVelocityAfterBlast and starts the cooldown.
        exploding = true;
        StartCoroutine(moveBallUp());
        dontExplode = 0;
        yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(time));
        exploding = false;
        // Reset force of ball
        _rigidBody2D.velocity = Vector2.zero;
        // Move to a random direction
        var newVelocity = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        newVelocity = newVelocity * BallVelocityAfterBlast;
        _rigidBody2D.constraints = RigidbodyConstraints2D.None;
        _rigidBody2D.AddRelativeForce(newVelocity, ForceMode2D.Impulse);
        dontExplode = BlastCooldown;
        UpdateBallGraphics();
        StartCoroutine(explosionCooldown());
    }

    /// <summary>
    /// Prevents fast player fire where player just keeps colliding with ball and refreshes the blast radius
    /// before it has cooled down
    /// </summary>
    IEnumerator explosionCooldown()
    {
        // Each pass subtracts the game time measured across the previous 0.2 second unscaled wait,
        // and the first pass subtracts 0.2. With BlastCooldown 2 the loop runs about ten times.
        float lastTime = 0;
        float thisTime = 0.2f;
        while(dontExplode > 0)
        {
            dontExplode -= thisTime;
            currentPowerUpStep = 0; // power up steps stay at zero while the blast cools down
            lastTime = Time.time;
            yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(0.2f));
            thisTime = Time.time - lastTime;
        }
    }

    IEnumerator moveBallUp()
    {
        // Lifts the ball one unit every 0.02 seconds while exploding is set.
        while (exploding)
        {
            var pos = gameObject.transform.position;
            pos.y += 1;
            gameObject.transform.position = pos;
            yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(0.02f));
        }
    }

    IEnumerator homing(Vector3 target)
    {
        float steps = 0;
        var ballPosition = transform.position;                
        // Because this is an absolute difference, the ball always rises; with a 0.8 hang time
        // there are 40 steps, so a height gap of 8 gives 0.2 per step.
        var yDiff = Mathf.Abs(ballPosition.y - target.y);            
        steps = PreBlastAirHangTime / 0.02f;

        float stepY = yDiff / steps;

        float rotationSteps = _rigidBody2D.rotation / 0.02f;
        // For any nonzero rotation this simplifies to 0.02, so the angle shrinks by 0.02 degrees
        // per step.
        float rotationStep = _rigidBody2D.rotation / rotationSteps;

        while(steps > 0)
        {
            steps--;
            var pos = gameObject.transform.position;
            pos.y += stepY;
            transform.position = pos;
            _rigidBody2D.rotation -= rotationStep;
            yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(0.02f));
        }

        ballPosition = transform.position;
        exploding = false;
        // Reset force of ball
        _rigidBody2D.velocity = Vector2.zero;
        // Rotation is zeroed before the relative force is added, so the body's local axes match
        // world axes and the impulse points straight at the goal.
        _rigidBody2D.rotation = 0;
        var dist = Vector2.Distance(ballPosition, target);
        var direction = (Vector2) (target - ballPosition);
        direction.Normalize();
        direction = direction * BallVelocityAfterBlast;          
        _rigidBody2D.constraints = RigidbodyConstraints2D.None;
        _rigidBody2D.AddRelativeForce(direction, ForceMode2D.Impulse);
        // Starts the cooldown only once the shot has been fired.
        dontExplode = BlastCooldown;
        UpdateBallGraphics();
        StartCoroutine(explosionCooldown());
    }


    private void UpdateBallGraphics()
    {
        float a = alphaStep * currentPowerUpStep;
        Color c = middleRenderer.color;
        // Clamps the fade: with a step of 28, ten steps give 280, which becomes 255, so the sprite
        // is fully transparent.
        if (255f - a < 0f)
        {
            a = 255f;
        }
        c.a = (255f - a) / 255f;
        middleRenderer.color = c;
    }

    // Because if the football is in an animation you cannot set sorting order
    public override void SetSortingOrder(int sortingOrder)
    {
        // Expects the trail renderer as child 0 and sprite renderers on children 1 through 5.
        transform.GetChild(0).GetComponent<TrailRenderer>().sortingOrder = sortingOrder;
        for (int i = 1; i < 6; i++)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        }
    }
}
