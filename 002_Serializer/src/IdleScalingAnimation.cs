/*
 * Makes its object pulse in uniform scale, driven by UpdateManager's static OnUpdate event rather
 * than its own Update, subscribed only while the component is enabled.
 */
using UnityEngine;

public class IdleScalingAnimation : MonoBehaviour
{
    private float _time;
    private float _speed = 1.5f;

    private Transform _myTransform;
    [SerializeField] private AnimationCurve _scaleEasing = AnimationCurve.EaseInOut(0, 0.8f, 1, 1.8f);

    void OnEnable()
    {
        if (_myTransform == null)
        {
            _myTransform = this.transform;
        }

        SubscribeToUpdateManagerEvents(true);
    }

    void OnDisable()
    {
        SubscribeToUpdateManagerEvents(false);
    }

    void Start()
    {
        _myTransform = this.transform;
    }

    void SubscribeToUpdateManagerEvents(bool subscribe)
    {
        // Removing first keeps the handler attached at most once, even if OnEnable runs
        // repeatedly.
        UpdateManager.OnUpdate -= OnUpdate;
        if (subscribe)
        {
            UpdateManager.OnUpdate += OnUpdate;
        }
    }

    void OnUpdate()
    {
        _time += Time.deltaTime * _speed;
        // |sin| rises from 0 to 1 and back every π units of _time, so at speed 1.5 one pulse takes
        // about 2.09 seconds; the default curve maps 0 to scale 0.8 and 1 to scale 1.8.
        float value = _scaleEasing.Evaluate(Mathf.Abs(Mathf.Sin(_time)));
        _myTransform.localScale = new Vector3(value, value, value);
    }
}
