/*
 * Pops this object's scale along scaleCurve for one second whenever BaseScene reports that any
 * player scored.
 */
using UnityEngine;

public class KothJumpingScore : MonoBehaviour
{
    public AnimationCurve scaleCurve;

    private Transform _transform;

    public float scaleSpeed = 1.0f;

    // One second, to allow the animation curve to complete
    private float _timer = 1.0f;

    void Awake()
    {
        _transform = GetComponent<Transform>();
    }

    void Update()
    {
        _timer += Time.deltaTime;

        // After the first second, the scale stays at the last value evaluated, not at the curve's
        // end value.
        if (_timer < 1.0f)
        {
            float scale = scaleCurve.Evaluate(_timer);

            _transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    void OnEnable()
    {
        BaseScene.PlayerScored += DoOnScore;
    }

    void OnDisable()
    {
        BaseScene.PlayerScored -= DoOnScore;
    }

    private void DoOnScore(int player, int score, bool won)
    {
        _transform.localScale = Vector3.zero;

        _timer = 0.0f;
    }
}
