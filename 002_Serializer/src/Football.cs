using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The ball of the older match stack, tagged "Football" (goals score it). It takes the match's
/// ball scale, plays kick, post and bounce sounds (each at most every 0.2 s) and, in a LAN match,
/// can be hidden on the client while the host owns it.
/// </summary>
public class Football : MonoBehaviour
{
    /// <summary>An acceleration added every physics step by sports that shape the ball's flight.</summary>
    public Vector2 AddedVelocity { get; set; }

    protected Rigidbody2D _rigidBody2D;
    protected float _groundTimer;
    protected float _poleTimer;
    protected float _shoeTimer;

    /// <summary>The scale before the match's ball scale; a copy of a ball keeps its original's.</summary>
    [SerializeField, HideInInspector]
    private Vector3 _originalScale;

    protected void Awake()
    {
        _rigidBody2D = GetComponent<Rigidbody2D>();
        if (_originalScale == Vector3.zero)
        {
            _originalScale = transform.localScale;
        }
    }

    protected void Start()
    {
        transform.localScale = _originalScale * SingletonBase<GameManager>.Instance.matchSettings.ballScale;
    }

    protected void Update()
    {
        _groundTimer -= Time.deltaTime;
        _poleTimer -= Time.deltaTime;
        _shoeTimer -= Time.deltaTime;
    }

    protected void OnEnable()
    {
        _groundTimer = 0f;
        _poleTimer = 0f;
        _shoeTimer = 0f;
    }

    protected void OnDisable()
    {
        if (_rigidBody2D != null)
        {
            _rigidBody2D.velocity = Vector2.zero;
            _rigidBody2D.angularVelocity = 0f;
        }
    }

    /// <summary>
    /// The impact is the squared closing speed times both masses; a car part kicks above 1e6, the
    /// ground bounces above 1e8, a goal post always rings.
    /// </summary>
    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject go = collision.gameObject;
        Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
        Vector2 otherVelocity = rb != null ? rb.velocity : Vector2.zero;
        float otherMass = rb != null ? rb.mass : 0f;
        Vector2 velocityDifference = otherVelocity - _rigidBody2D.velocity;
        float impactForceOfCollision = velocityDifference.sqrMagnitude * (otherMass + _rigidBody2D.mass);

        if (go.CompareTag("Body") || go.CompareTag("InvisibleTyre") || go.CompareTag("Helmet") || go.CompareTag("Tyre") || go.CompareTag("Part"))
        {
            if (_shoeTimer <= 0 && impactForceOfCollision > 1000000)
            {
                SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "Football_Kick1", "Football_Kick2" });
                _shoeTimer = 0.2f;
            }
        }
        else if (go.CompareTag("FootballGoal"))
        {
            if (_poleTimer <= 0)
            {
                SingletonBase<AudioManager>.Instance.FXPlayOneShot("Ylarima");
                _poleTimer = 0.2f;
            }
        }
        else if (go.CompareTag("Ground"))
        {
            if (_groundTimer <= 0 && impactForceOfCollision > 100000000)
            {
                SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "Football_Bounce1", "Football_Bounce2" });
                _groundTimer = 0.2f;
            }
        }
    }

    public virtual void SetSortingOrder(int sortingOrder)
    {
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.sortingOrder = sortingOrder;
        }
    }

    /// <summary>On a LAN client the ball's sprites are shown again (after a goal).</summary>
    protected void ShowBallOnClient()
    {
        if (NetworkServer.active)
        {
            return;
        }
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = true;
        }
    }

    /// <summary>On a LAN client the ball's sprites are hidden (a goal was scored on the host).</summary>
    protected void HideBallOnClient()
    {
        if (NetworkServer.active)
        {
            return;
        }
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }
    }
}
