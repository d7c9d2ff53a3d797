/*
 * Drives a promotion character. It shows a speech bubble with the next promotion item, rotates a
 * body pivot and a hand pivot between start and end angles over appearTime, loops a wobble, and
 * pushes a physics head when touched. AppearAnimation and Hide are the entry points. FixedUpdate
 * advances both timers: the rotation timer counts down and, when it reaches zero, either starts
 * the wobble or deactivates the object, depending on _direction.
 */
using UnityEngine;

public class BobbleheadController : MonoBehaviour
{
	public float rotation;
	public GameObject rotationPoint, handRotationPoint, torso;
	public Rigidbody2D head;
	public BobbleheadBubble bubble;
	public AnimationCurve easingCurve, wobbleCurve;
	private float _timer;
	private float _startRotation;
	private float _endRotation;
	private float _handStartRotation, _handEndRotation;
	public float appearTime = 0.4f, wobbleTime = 1, wobbleAngle = 10;
	/// <summary>
	/// -1 means the wobble is off; any value of zero or more is the position within the current
	/// wobble cycle.
	/// </summary>
	private float _wobbleTimer = -1;
	private bool _direction = true;
	/// <summary>
	/// Makes Hide run its exit only once per appearance; AppearAnimation clears it.
	/// </summary>
	private bool _hidden = true;

	void Start ()
	{
	
	}

	public void AppearAnimation()
	{
		// The item is prepared before the availability check, so the character stays inactive when
		// no promotion is ready.
		GameManager.Instance.PromotionManager.SetupNextPromotionItem();
		if (!GameManager.Instance.PromotionManager.IsNextPromotionItemAvailable()) return;
		gameObject.SetActive(true);
		bubble.gameObject.SetActive(true);
		_hidden = false;
		ShowBubble();
	}

	public void DisappearAnimation()
	{
		// Restarting the countdown at appearTime with _direction false makes FixedUpdate rotate
		// back toward the start angles; the wobble is stopped so it no longer overrides that
		// rotation.
		_timer = appearTime;
		_direction = false;
		_wobbleTimer = -1;
	}
	
	void FixedUpdate () {
	    if (_timer > 0)
	    {
	        _timer -= Time.fixedDeltaTime;
	        if (_timer <= 0)
	        {
	            _timer = 0;
	            if (_direction)
	            {
	                ShowBubble();
	                _wobbleTimer = 0;
	            }
	            else
                {
                    gameObject.SetActive(false);
	            }
	        }
	        // Progress runs from 0 to 1 as the timer drains: with appearTime 0.4 and 0.1 left, the
	        // ratio is 0.75 before easing. On the step the timer reaches zero it is exactly 1, so
	        // the pivots land on their final angles in that same step.
	        float ratio = 1 - _timer / appearTime;
	        ratio = easingCurve.Evaluate(ratio);
	        if (_direction)
	        {
	            rotationPoint.transform.localEulerAngles = new Vector3(0, 0, _startRotation + (_endRotation - _startRotation) * ratio);
	            handRotationPoint.transform.localEulerAngles = new Vector3(0, 0, _handStartRotation + (_handEndRotation - _handStartRotation) * ratio);
	        }
	        else
	        {
	            rotationPoint.transform.localEulerAngles = new Vector3(0, 0, _endRotation + (_startRotation - _endRotation) * ratio);
	            handRotationPoint.transform.localEulerAngles = new Vector3(0, 0, _handEndRotation + (_handStartRotation - _handEndRotation) * ratio);
	        }
	    }

	    if (_wobbleTimer >= 0)
	    {
	        _wobbleTimer += Time.fixedDeltaTime;
	        // Subtracting instead of resetting to zero keeps the overshoot, so the cycle repeats
	        // without drift.
	        if (_wobbleTimer >= wobbleTime)
	        {
	            _wobbleTimer -= wobbleTime;
	        }
	        float ratio = _wobbleTimer / wobbleTime;
	        ratio = wobbleCurve.Evaluate(ratio);
	        // The curve value sets an offset within wobbleAngle around the end angle: with
	        // wobbleAngle 10, curve 0 gives end minus 5 and curve 1 gives end plus 5. The hand
	        // pivot swings the opposite way.
	        rotationPoint.transform.localEulerAngles = new Vector3(0, 0, _endRotation - wobbleAngle * 0.5f + ratio * wobbleAngle);
	        handRotationPoint.transform.localEulerAngles = new Vector3(0, 0, _handEndRotation + wobbleAngle * 0.5f - ratio * wobbleAngle);
	    }
	}

    private void ShowBubble()
    {
        if (GameManager.Instance.PromotionManager.IsNextPromotionItemAvailable()
        )
        {
            Utils.PromotionItem item = GameManager.Instance.PromotionManager.GetNextPromotionItem();
            bubble.Refresh(item);
            // The item is consumed right after it is displayed, so the next call moves on to a
            // different item.
            GameManager.Instance.PromotionManager.ConsumeNextPromotionItem();
        }
    }

    public void Hide()
    {
        if (_hidden) return;
        bubble.Hide();
        DisappearAnimation();
        _hidden = true;
    }

    public void HeadTouched()
    {
        float force = 15;
        // Picks a random angle between -145 and -35 degrees, in radians. Every angle in that range
        // has a negative sine, so the impulse of magnitude 15 always points downward, tilted left
        // or right.
        float angle = Random.Range(Mathf.PI * -(180 - 35) / 180, Mathf.PI * -(180 - 145) / 180);
        Vector2 forceVector = new Vector2(force * Mathf.Cos(angle), force * Mathf.Sin(angle));
        head.AddForce(forceVector, ForceMode2D.Impulse);
    }
    
    public void DismissSelected()
    {
        // Only items flagged dismissable let the selection close the character.
        if (bubble.item.dismissable)
        {
            Hide();
        }
    }
}
