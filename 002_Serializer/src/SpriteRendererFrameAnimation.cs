/*
 * Steps a SpriteRenderer through a list of frames every FrameStepTime seconds. It can loop,
 * ping-pong, hold the last frame, or destroy the object at the end. OnEnable shows the first frame
 * and restarts the countdown but keeps the current index. Update does nothing while the list is
 * null or empty.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteRendererFrameAnimation : MonoBehaviour {
	[SerializeField]private List<Sprite> AnimationFrames = null;
	[SerializeField]private float FrameStepTime;
	[SerializeField]private bool PlayOnce = false;
	[SerializeField]private bool PingPong = false;
	[SerializeField]private bool DieAfterAnimation = false;

	SpriteRenderer _renderer;
	
	int idx = 0 ;
	float changeFrame = 0.0f;
	bool positiveDirection = true;

	void OnEnable(){
		_renderer = GetComponent<SpriteRenderer>();
		if(AnimationFrames != null && AnimationFrames.Count > 0)
		{
			_renderer.sprite = AnimationFrames[0];
		}
		changeFrame = FrameStepTime;
	}

	// Update is called once per frame
	void Update () {
		if(AnimationFrames == null || AnimationFrames.Count == 0)
		{
			return;
		}
		
		changeFrame -= Time.deltaTime;
		if(changeFrame < 0f)
		{
			changeFrame = FrameStepTime;
			if(PingPong)
			{
				if(positiveDirection)
				{
					idx++;
					if(idx >= AnimationFrames.Count)
					{
						// With PlayOnce, ping-pong holds the last frame. Otherwise it turns back
						// one frame, so three frames play 0,1,2,1,0,1,2.
						idx = AnimationFrames.Count-1;
						if(!PlayOnce)
						{
							idx--;
							positiveDirection = false;
						}
					}
				}
				else
				{
					idx--;
					if(idx <= -1)
					{
						// The index goes from 0 up to 1, so the first frame is not shown twice at
						// the turn.
						idx = 0;
						idx++;
						positiveDirection = true;
					}
				}
			}
			else
			{
				idx++;
				if(idx >= AnimationFrames.Count)
				{
					if(DieAfterAnimation)
					{
						// Destroy takes effect at the end of the frame, so the rest of this update
						// still assigns a sprite.
						Destroy(gameObject);
					}
					
					if(PlayOnce)
						idx = AnimationFrames.Count-1;
					else
						idx = 0;
				}
			}

			if(idx >= 0 && idx < AnimationFrames.Count)
			{
				_renderer.sprite = AnimationFrames[idx];
			}
		}
	}
}
