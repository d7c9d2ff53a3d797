/*
 * Spins a core sprite that speeds up each frame toward a cap, while a cooldown overlay fades out
 * as the speed builds. On a 2D collision with one of the listed tags it plays sounds and pushes
 * the hit body away from the bumper, scaled by the current fraction of top speed, and may recoil
 * itself. It then resets the speed to zero and ignores hits until a short timer restarts spinning.
 * The push strength therefore depends on how long the bumper has recharged since its last hit.
 */
using UnityEngine;
using System.Collections;

public class Bumber : MonoBehaviour
{
    private bool spin = true;
    private float wait = 0.0f;
    private float rotate = 0.0f;
    public GameObject spinningCore;
    public SpriteRenderer coolDown;
    private float maxRotationSpeed = 980.0f;
    /// <summary>
    /// The increment is added per frame, not per second: at a multiplier of 1 it takes 49 frames to
    /// go from 0 to 980.
    /// </summary>
    private float rotationAccelerationPerUpdate = 20.0f; // multiplier is rotationalAcceleration
    [Header("Speed when bumper rotates to maximum")]
    public float RotationAccelerationMultiplier = 1.0f;
    [Header("Force multiplier that affects the force used to bounce the ball")]
    public float BumperForceMultiplierBall = 1.0f;
    [Header("Force multiplier that affects the force used to bounce the other object except ball")]
    public float BumperForceMultiplierOther = 1.0f;
    [Header("Bumper is affected by a recoil force when it bounces someone")]
    public bool UseRecoil = true;
    [Header("Recoil force multiplier")]
    public float RecoilMultiplier = 1.0f;

    void Update()
    {
        if (spin == true && spinningCore != null)
        {
            // The overlay is hidden once full speed is reached, and rotate is held at the cap.
            if (rotate >= maxRotationSpeed)
            {
                rotate = maxRotationSpeed;
                if (coolDown != null)
                    coolDown.enabled = false;
            }
            else
            {
                rotate += RotationAccelerationMultiplier * rotationAccelerationPerUpdate;
                if (coolDown != null)
                {
                    Color color = coolDown.color;
                    // The overlay alpha is the missing charge, e.g. rotate 490 gives alpha 0.5.
                    color.a = 1.0f - (rotate / maxRotationSpeed);
                    coolDown.color = color;
                }
            }
            // rotate is used as degrees per second around the z axis.
            spinningCore.transform.Rotate(Vector3.forward * rotate * Time.deltaTime);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // wait is above zero only during the post-hit cooldown, which blocks repeated hits.
        if (wait <= 0)
        {
            if (other == null)
                return;

            if (other.rigidbody == null)
                return;
            if ((other.rigidbody.CompareTag("Body") || other.rigidbody.CompareTag("InvisibleTyre") || other.rigidbody.CompareTag("Helmet") || other.rigidbody.CompareTag("Tyre") || other.rigidbody.CompareTag("Football") || other.rigidbody.CompareTag("UntaggedBall") || other.rigidbody.CompareTag("Part")))
            {
                // The push direction runs from the bumper's centre to the hit object's position.
                Vector2 direction = (other.transform.position - transform.position);
                direction = direction.normalized;
                float force = 400.0f * BumperForceMultiplierOther;
                // The integer Random.Range excludes its upper bound, so s1 is 0 or 1 and each
                // sound has an even chance.
                int s1 = Random.Range(0, 2);
                string sound1 = "Bumber1";
                if (s1 == 1)
                    sound1 = "Bumber2";
                SingletonBase<AudioManager>.Instance.FXPlayOneShot(sound1, 0.7f, pitch: 1.0f, delay: 0);
                SingletonBase<AudioManager>.Instance.FXPlayOneShot("BumberCharge", 0.3f, pitch: 1.0f, delay: 0);
                if (other.rigidbody.CompareTag("Football") || other.rigidbody.CompareTag("UntaggedBall"))
                {
                    force = 400.0f * BumperForceMultiplierBall;
                    // The push scales with the charge: at rotate 490 and a multiplier of 1, the
                    // ball gains 400 * 0.5 = 200 along the direction.
                    other.rigidbody.velocity += direction * force * (rotate / maxRotationSpeed);
                    if(UseRecoil)
                    GetComponent<Rigidbody2D>().velocity += (-direction * (force / 10.0f) * RecoilMultiplier * (rotate / maxRotationSpeed));
                }
                else
                {
                    CarBehavior go = other.transform.GetComponentInParent<CarBehavior>();
                    if (go != null)
                    {
                        go.CanJump();
                    }
                    // Every rigidbody among the hit object's siblings gets the same push, so a
                    // multi-part object moves as one.
                    for (int i = 0; i < other.transform.parent.childCount; i++)
                    {
                        Rigidbody2D rg2d = other.transform.parent.GetChild(i).GetComponent<Rigidbody2D>();
                        if (rg2d != null)
                        {
                            rg2d.velocity += direction * force * (rotate / maxRotationSpeed);
                        }
                    }

                    if (UseRecoil)
                    GetComponent<Rigidbody2D>().velocity += (-direction * (force / 10.0f) * RecoilMultiplier * (rotate / maxRotationSpeed));

                }
                // wait must be set before StartTimer starts, because the coroutine reads it for
                // its delay. Zeroing rotate makes the next hit weak until the bumper recharges.
                wait = 0.1f;
                spin = false;
                rotate = 0.0f;
                if (coolDown != null)
                {
                    coolDown.enabled = true;
                    Color color = coolDown.color;
                    color.a = 1.0f;
                    coolDown.color = color;
                }
                GetComponent<Animator>().SetTrigger("Fire");
                StartCoroutine(StartTimer());
            }
        }
    }
    /// <summary>
    /// Waits the cooldown in scaled time, then clears wait and lets the core accelerate again from
    /// zero.
    /// </summary>
    IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(wait);
        wait = 0.0f;
        spin = true;
    }
}
