/*
 * Bobs a UI element up and down around the position captured in Awake while isAnimating is true,
 * using an easing curve sampled over time. StartShaking stops itself after shakeTime, while
 * SetShaking toggles with no timer. Stopping snaps the element back to its captured position.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CoinAnimation : MonoBehaviour
{
    private Vector3 _defaultPosition, _animationPosition;
    private Vector2 _origSize;
    private RectTransform _transform;
    private Image _image;


    public AnimationCurve scaleEasing;
    public float shakeSpeed = 10f;
    public float jumpSize = 50f;


    //how long to keep shaking the coin
    public float shakeTime = 2.5f;
    public bool isAnimating = true;

    private void Awake()
    {
        _transform = GetComponent<RectTransform>();
        // The rest position is captured only once, so moving the coin later makes stopping snap it
        // back to the old spot.
        _defaultPosition = _transform.localPosition;
        _image = GetComponent<Image>();

        _origSize = _transform.rect.size;
    }

    public void SetShaking(bool toggle)
    {
        isAnimating = toggle;
        if (isAnimating == false)
        {
            _transform.localPosition = _defaultPosition;
            return;
        }
    }

    public void StartShaking()
    {
        isAnimating = true;
        // The call is found by method name, so renaming StopShaking silently breaks the timed
        // stop.
        Invoke("StopShaking", shakeTime);
    }

    public void StopShaking()
    {
        isAnimating = false;
        _transform.localPosition = _defaultPosition;
    }

    private void Update()
    {
        if (isAnimating)
        {
            float val = scaleEasing.Evaluate(Time.time * shakeSpeed);
            _animationPosition = _defaultPosition;
            // A curve value of 1 leaves the coin at rest. For example, 1.5 with jumpSize 50 raises
            // it 25 units.
            _animationPosition.y += (val - 1) * jumpSize;
            _transform.localPosition = _animationPosition;
        }
    }
}
