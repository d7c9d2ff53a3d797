/*
 * Delays scene loads until running menu animations finish. It counts animations through the static
 * AnimatedMenuElement start and complete events. When a TransitionMenuButton is clicked, it raises
 * OnLoadingScene and waits until no animation is pending or _maxWaitTime passes, then asks
 * SceneController to load the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneLoadHelper : MonoBehaviour
{
	[SerializeField]
	float _maxWaitTime = 5f;

	public delegate void DoOnSceneLoadHelperEvent();

	public static event DoOnSceneLoadHelperEvent OnLoadingScene = () => {};

	bool _isLoadingScene = false;

	/// <summary>
	/// Used only as a counter: each start event pushes and each complete event pops, so Count is
	/// the number of animations still running.
	/// </summary>
	Stack<bool> _waitingFlags = new Stack<bool>();

	void OnEnable()
	{
		SubscribeToAnimatedMenuElementsEvents( true );
		SubscribeToTransitionMenuButtonEvents( true );
	}

	void OnDisable()
	{
		SubscribeToAnimatedMenuElementsEvents( false );
		SubscribeToTransitionMenuButtonEvents( false );
	}

	void Wait()
	{
		_waitingFlags.Push( true );
	}

	void MarkReady()
	{
		_waitingFlags.Pop();
	}

	void SubscribeToAnimatedMenuElementsEvents( bool subscribe )
	{
		// Removing before adding keeps a handler from being registered twice; removing an absent
		// handler does nothing.
		AnimatedMenuElement.OnAnimatedMenuElementAnimatingStart -= OnAnimatedMenuElementAnimatingStart;
		AnimatedMenuElement.OnAnimatedMenuElementAnimatingComplete -= OnAnimatedMenuElementAnimatingComplete;

		if( subscribe )
		{
			AnimatedMenuElement.OnAnimatedMenuElementAnimatingStart += OnAnimatedMenuElementAnimatingStart;
			AnimatedMenuElement.OnAnimatedMenuElementAnimatingComplete += OnAnimatedMenuElementAnimatingComplete;
		}
	}

	void SubscribeToTransitionMenuButtonEvents( bool subscribe )
	{
		TransitionMenuButton.OnTransitionMenuButtonOnClick -= OnTransitionMenuButtonOnClick;

		if( subscribe )
		{
			TransitionMenuButton.OnTransitionMenuButtonOnClick += OnTransitionMenuButtonOnClick;
		}
	}

	void OnAnimatedMenuElementAnimatingStart( AnimatedMenuElement animatedMenuElement )
	{
		Wait();
	}

	void OnAnimatedMenuElementAnimatingComplete( AnimatedMenuElement animatedMenuElement )
	{
		MarkReady();
	}

	void OnTransitionMenuButtonOnClick( string menuName )
	{
		// Clicks that arrive while a load is pending are ignored.
		if( !_isLoadingScene )
		{
			StartCoroutine( WaitForSceneLoad( menuName ) );
		}
	}

	IEnumerator WaitForSceneLoad( string sceneToLoad )
	{
		_isLoadingScene = true;

		OnLoadingScene();
		
		float time = 0.0f;

		while( _waitingFlags.Count > 0 )
		{
			time += Time.deltaTime;

			// With the default 5 s limit, a count that never reaches zero still lets the load
			// start after about 5 seconds.
			if( time >= _maxWaitTime )
			{
				break;
			}

			yield return null;
		}

		_isLoadingScene = false;

		SingletonBase<SceneController>.Instance.LoadScene( sceneToLoad, false, false );
	}
}
