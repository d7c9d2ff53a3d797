/*
 * Plays a frame sequence on the sprite renderer each time a chosen event fires on a turret or golf
 * ball component on the same object. At Start it may swap every frame for a red variant and then
 * subscribes. Each event restarts the sequence from the first frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

/// <summary>
/// Event driven frame-by-frame sprite animation.
/// </summary>
public class EventFrameAnimation : MonoBehaviour 
{
	// Used to determine which event we are subscribing to
	private enum AnimationEventType
	{
		TurretShoot,
		BallTouched
	};

	public Sprite[] animationFrames;
	public SpriteRenderer _spriteRenderer;
	public float timeBetweenFrames;
	[SerializeField] AnimationEventType animationEvent;

	int _nextFrame;
	IEnumerator _animationSequence;

	void Start()
	{
		// Switch to the red frames depending on facing direction and network role
		if( transform.localScale.x < 0)
		{
			// Mirrored objects switch to red unless running as a client only, that is offline or
			// as host; unmirrored objects switch only on a pure client.
			if( ! NetworkClient.active || (NetworkClient.active && NetworkServer.active))
				ChangeToRedFrames();
		}
		else 
		{
			if( NetworkClient.active && ! NetworkServer.active)
				ChangeToRedFrames();
		}

		switch(animationEvent)
		{
			case AnimationEventType.TurretShoot:
				gameObject.GetComponent<TurretBehaviour>().OnTurretShoot += OnAnimationEvent;
				break;
			case AnimationEventType.BallTouched:
				gameObject.GetComponent<GolfBall>().OnBallTouch += OnAnimationEvent;
				break;
		}
	}

	private void ChangeToRedFrames()
	{
		Sprite[] redFrames = new Sprite[animationFrames.Length];
		for( int i = 0; i < animationFrames.Length; ++i)
		{
			string spriteName = animationFrames[i].name;
			// Each red sprite is looked up by replacing blue with red in the frame's name.
			spriteName = spriteName.Replace("blue", "red");
			redFrames[i] = AssetManager.Instance.GetSprite(spriteName, false);
		}
		animationFrames = redFrames;
	}

	public void OnAnimationEvent()
	{
		// Stopping the running coroutine first keeps two sequences from writing frames at once.
		if(_animationSequence!=null)
		{
			StopCoroutine(_animationSequence);
			_animationSequence = AnimationSequence ();
			StartCoroutine (_animationSequence);
		}
		else
		{
			_animationSequence = AnimationSequence ();
			StartCoroutine (_animationSequence);
		}
	}

	IEnumerator AnimationSequence()
	{
		for (int i = 0; i < animationFrames.Length; i++) 
		{
			_spriteRenderer.sprite = animationFrames[i];
			yield return new WaitForSeconds(timeBetweenFrames);
		}

		yield return null;
	}
}
