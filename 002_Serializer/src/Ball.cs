/*
 * Animates a 2D ball and runs its super-shot state. Each frame, Update either stretches the sprite
 * and shadow along a fast velocity and restores the full trail, or resets their scale and shortens
 * the trail time, then counts down the explosion timer. SuperShot zeroes gravity and starts an
 * explosion. The next collision raises OnBallHit with the other object's tag and puts the recorded
 * gravity back. OnEnable caches the Rigidbody2D and gravity scale that Update and the collision
 * handler rely on.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{

    [SerializeField]
    private GameObject _ballExplosion;

    [SerializeField]
    private SpriteRenderer _shadow;

    [SerializeField]
    private float _minTimeBetweenExplosions;

    [SerializeField]
    private Transform _sprite;


    [SerializeField]
    private TrailRenderer _trail;

    [SerializeField]
    private float _stretchingVelocityThreshold = 400f;

    [SerializeField]
    private bool _useStretching;

    [SerializeField]
    private float _trailFadeTime = 5f;

    private float trailScalar;
    private float trailTargetLength;

    private bool superShotActive;
    private float explosionTimer;

    // Use this for initialization
    private void Start()
    {
        // The trail's inspector time becomes the full length that the fade counts down from.
        trailTargetLength = _trail.time;
    }



    public static event DoOnBallEvent OnBallHit = (string tag) => { };

    public delegate void DoOnBallEvent(string tag);

    private float RealGravityScale;

    // Update is called once per frame
    private void Update()
    {
        if (_useStretching && body.velocity.magnitude >= _stretchingVelocityThreshold)
        {

            _sprite.up = body.velocity;
            _sprite.localScale = new Vector3(0.6f, 1.4f, 1);
            _shadow.transform.localScale = _sprite.localScale;
            _shadow.transform.up = body.velocity;

            trailScalar = trailTargetLength;

            _trail.time = trailScalar;

        }
        else
        {

            _sprite.localScale = new Vector3(1f, 1f, 1);
            _shadow.transform.localScale = _sprite.localScale;

            // With a trail length of 0.5 and _trailFadeTime 5, the trail shrinks by 5 per second,
            // so it is gone about 0.1 seconds after the ball slows.
            trailScalar -= Time.deltaTime * _trailFadeTime;
            trailScalar = Mathf.Clamp(trailScalar, 0, trailTargetLength);
            _trail.time = trailScalar;

        }

        explosionTimer -= Time.deltaTime;
        // Because of the two subtractions, the timer runs down at twice real time.
        explosionTimer -= Time.deltaTime;
        if (explosionTimer < 0f)
        {
            _ballExplosion.SetActive(false);
        }
        else
        {
            // Shadow alpha scales with how far the timer is above 1.5. With
            // _minTimeBetweenExplosions 3 and a timer of 2.25, alpha is 0.3 * 0.75 / 1.5 = 0.15.
            _shadow.color = new Color(0.1320755f, 0, 0, 0.3f * ((explosionTimer - 1.5f) / (_minTimeBetweenExplosions - 1.5f)));
        }

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(OnBallHit != null)
        {
            OnBallHit(collision.gameObject.tag);
        }

        superShotActive = false;
        body.gravityScale = RealGravityScale;
    }

    private Rigidbody2D body;

    void OnEnable()
    {
        if (body == null)
        {
            body = GetComponent<Rigidbody2D>();
        }

        // A stored value is replaced only when it is not positive. So once a positive scale is
        // known, a zero gravity left by an interrupted SuperShot is not recorded over it.
        if (RealGravityScale <= 0f)
        {
            RealGravityScale = body.gravityScale;
        }

        explosionTimer = 0f;
        superShotActive = false;

        _ballExplosion.SetActive(false);

        body.gravityScale = RealGravityScale;
    }


    public void SuperShot()
    {
        superShotActive = true;
        body.gravityScale = 0f;
        Explode();
    }

    private void Explode()
    {
        // SuperShot sets the flag just before calling this, so from there only an unexpired timer
        // blocks a new explosion.
        if (explosionTimer <= 0f && superShotActive)
        {
            _ballExplosion.SetActive(true);
            explosionTimer = _minTimeBetweenExplosions;
            _shadow.color = new Color(0.1320755f, 0, 0, 0.3f);
        }
    }

}
