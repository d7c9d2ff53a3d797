/*
 * Sizes four corner RectTransforms to cover SliceToThis, each taking half its width and height
 * plus padding on its outer sides. Sizes are recomputed in Update when the target's sizeDelta
 * differs from the cached width and height.
 */
using UnityEngine;

public class NineSliceThis : MonoBehaviour
{
	public RectTransform UpperLeft;
	public RectTransform UpperRight;
	public RectTransform LowerRight;
	public RectTransform LowerLeft;

	public RectTransform SliceToThis;

	public float paddingUp;
	public float paddingRight;
	public float paddingDown;
	public float paddingLeft;
	public bool lockDown;
	public bool lockUp;

	private float width;
	private float height;

	// Update is called once per frame
	private void Update()
	{
		if(width != SliceToThis.sizeDelta.x || height != SliceToThis.sizeDelta.y)
		{
			width = SliceToThis.sizeDelta.x;
			height = SliceToThis.sizeDelta.y;
			if(lockDown || lockUp)
			{
				// With either lock set, the unlocked pair's height / 2 term equals the full target
				// height: a target 100 tall gives those corners 100 plus padding, while the locked
				// pair gets only its padding as height.
				height = height * 2;
			}
			if( lockUp)
            {
				UpperLeft.sizeDelta = new Vector2(width / 2 + paddingLeft, paddingUp);
				UpperRight.sizeDelta = new Vector2(width / 2 + paddingRight, paddingUp );
			} else {
				UpperLeft.sizeDelta = new Vector2(width / 2 + paddingLeft, height / 2 + paddingUp);
				UpperRight.sizeDelta = new Vector2(width / 2 + paddingRight, height / 2 + paddingUp);
			}

			if( lockDown)
            {
				LowerRight.sizeDelta = new Vector2(width / 2 + paddingRight, paddingDown);
				LowerLeft.sizeDelta = new Vector2(width / 2 + paddingLeft, paddingDown);
			} else {
				LowerRight.sizeDelta = new Vector2(width / 2 + paddingRight, height / 2 + paddingDown);
				LowerLeft.sizeDelta = new Vector2(width / 2 + paddingLeft, height / 2 + paddingDown);
			}

			
		}
	}
}
