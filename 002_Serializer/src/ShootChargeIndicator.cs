/*
 * Each frame places this sprite on a circle of the given radius around the car body, pointing
 * along the car's aim direction, and scales it by the car's shoot charge.
 */
using UnityEngine;

public class ShootChargeIndicator : MonoBehaviour
{
    [SerializeField]
    private Transform _carBody;
    [SerializeField]
    private float _radius;
    [SerializeField]
    private float _scaleAmount;

    [SerializeField]
    private SpriteRenderer _arrowHighlight;

    [SerializeField]
    private float _freshRate = 5;

    private SecretSoccerCarBehaviour _carBehavior;

    private Transform _transform;
    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        _transform = transform;
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        _carBehavior = GetComponentInParent<SecretSoccerCarBehaviour>();
    }

    private void Update()
    {
        Vector2 aimDir = _carBehavior.AimDirection;

        float highlightValue = _carBehavior._shootCharge;

        _transform.position = _carBody.position + new Vector3(aimDir.x, aimDir.y, 0) * _radius;
        _transform.up = aimDir;

        // From a charge of 0.8 up, the highlight pulses with a clamped sine and is fully
        // transparent for half of each cycle. The pulse adds up to 0.5 to the scale; e.g. charge 1
        // with scale amount 2 at full pulse gives 2.5.
        if (highlightValue >= 0.8f)
        {
            float highlight = Mathf.Clamp01(Mathf.Sin(Time.time * _freshRate));
            _arrowHighlight.color = new Color(1,1,1, highlight);

            float scale = highlightValue * _scaleAmount + highlight * 0.5f;
            _transform.localScale = new Vector3(scale, scale, 1);
        }
        else
        {
            _arrowHighlight.color = new Color(1, 1, 1, 0f);
            _transform.localScale = new Vector3(highlightValue * _scaleAmount, highlightValue * _scaleAmount, 1);
        }

    }

}
