/*
 * Slides a UI element by moveVector over moveTime seconds each time it is enabled, easing with
 * curve. When moveOnlyOnce is set, later enables snap straight to the end position.
 */
using System.Collections;
using UnityEngine;

public partial class MoveOnEnable : MonoBehaviour
{
    public Vector3 moveVector;
    private Vector3 startPosition;
    private bool _movedAlready;
    public AnimationCurve curve;
    public bool moveOnlyOnce = true;
    public float moveTime;

    private void OnEnable()
    {
        if (!moveOnlyOnce || !_movedAlready)
        {
            base.StartCoroutine(this.Tick());
        }
        else
        {
            base.GetComponent<RectTransform>().localPosition = startPosition + moveVector;
        }
        _movedAlready = true;
    }

    private IEnumerator Tick()
    {
        RectTransform tran = base.GetComponent<RectTransform>();
        float time = 0f;
        startPosition = tran.localPosition;
        while (time < moveTime)
        {
            time += Time.deltaTime;
            if (time > moveTime)
            {
                time = moveTime;
            }
            // Example: moveTime 0.5 with 0.2 s frames gives time 0.2, 0.4, then 0.6 clamped to
            // 0.5, so the curve is sampled at 0.4, 0.8 and 1.
            float percent = curve.Evaluate(time / moveTime);
            tran.localPosition = new Vector2(startPosition.x + (moveVector.x * percent), startPosition.y + (moveVector.y * percent));
            yield return null;
        }
    }
}
