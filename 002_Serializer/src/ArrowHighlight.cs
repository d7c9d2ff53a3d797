/*
 * Keeps an arrow on a target object and bobs it along a direction. InitArrow turns the child
 * arrow, stores target, direction and offset, then starts AnimateArrow, which each frame moves
 * this object onto the target and shifts the arrow by a fixed plus an animated offset. When the
 * target is destroyed or inactive, FirstTimeFlowHighlighter destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ArrowHighlight : MonoBehaviour
{
    [SerializeField]
    private Transform ArrowTransform;

    [SerializeField]
    private AnimationCurve ArrowAnimation;
    [SerializeField]
    private float AnimationAplifier;

    public Transform Target;
    private Vector2 Direction;
    private float Angle;
    private float Offset;

    public ArrowHighlight()
    {
        AnimationAplifier = 2.0f;
        Direction = Vector2.zero;
        Offset = 1.0f;
    }

    public void InitArrow(Vector2 direction, Transform target, float offset = 0.0f)
    {
        Angle = Vector2.Angle(Vector2.right, direction);
        ArrowTransform.Rotate(0.0f, 0.0f, Angle);
        Target = target;
        Direction = direction;
        Offset = offset;
        StartCoroutine(AnimateArrow());
    }

    IEnumerator AnimateArrow()
    {
        float counter = 0.0f;

        Vector3 initialOffset = Direction * Offset;

        while (Target != null && Target.gameObject.activeInHierarchy)
        {
            transform.position = Target.position;

            ArrowTransform.localPosition = Vector3.zero;
            // Example: direction (1,0), offset 10, curve value 0.5 and amplifier 2 put the arrow
            // at (11,0,0).
            Vector3 offset = Direction * ArrowAnimation.Evaluate(counter) * AnimationAplifier;

            offset = offset + initialOffset;
            ArrowTransform.localPosition = offset;
            counter += Time.deltaTime;
            // Wraps the curve time, so the curve's 0 to 1 range repeats.
            if (counter > 1.0f)
            {
                counter = 0.0f;
            }
            yield return null;
        }

        if (Target == null || !Target.gameObject.activeInHierarchy)
        {
            FirstTimeFlowHighlighter.Instance.ResetHighlight(gameObject);
        }
    }

    private Vector2 Vector2FromAngle(float a)
    {
        a *= Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(a), Mathf.Sin(a));
    }
}
