/*
 * Moves this object along the line opposite its own anchor offset, by a distance proportional to
 * how far the target sits from the target's anchor point. Start fixes both anchor points and the
 * default distances once from the starting positions, and Update rescales every frame. At start
 * the target is exactly the targetAnchor length from its anchor point, so the ratio is 1 and the
 * object stays where it began.
 */
using UnityEngine;

public partial class DistanceMover : MonoBehaviour {
    public Vector2 anchor;
    public Vector2 targetAnchor;
    private Vector2 _anchorLocalPosition, _targetAnchorLocalPosition, _unit;

    public GameObject target;

    private float _direction;
    private float _defaultDistance;

    private float _targetDefaultDistance;

    void Start()
    {
        Vector2 position = this.transform.localPosition;

        _direction = Mathf.Atan2(-this.anchor.y, -this.anchor.x);

        _defaultDistance = this.anchor.magnitude;
        _anchorLocalPosition = position + this.anchor;

        _targetAnchorLocalPosition = (Vector2)target.transform.localPosition + this.targetAnchor;

        _targetDefaultDistance = this.targetAnchor.magnitude;

        _unit = (-this.anchor).normalized;
    }

    void Update()
    {
        // For example, anchor (3,4) gives default distance 5 along (-0.6,-0.8); with targetAnchor
        // length 10 and the target now 5 away, ratio 0.5 moves the object 2.5 units, a delta of
        // (-1.5,-2) from its anchor point.
        Vector2 relative = new Vector2(target.transform.localPosition.x, target.transform.localPosition.y) - _targetAnchorLocalPosition;
        float distance = relative.magnitude;

        float ratio = distance / _targetDefaultDistance;

        float moveAmount = _defaultDistance * ratio;

        Vector2 delta = _unit * moveAmount;

        this.transform.localPosition = _anchorLocalPosition + delta;
    }

   
}
