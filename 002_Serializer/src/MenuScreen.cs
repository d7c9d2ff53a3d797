/*
 * Drives a menu screen made of MenuScreenElement parts. It announces itself through a static event
 * at Start. It opens or closes through coroutines that do four things: switch the elements on,
 * start every element's in or out animations together, wait frame by frame until each one reports
 * completion, and notify the elements' IMenuScreenElementBehaviour components. Opening notifies
 * behaviours after the in animations finish. Closing notifies them before the out animations
 * start, then deactivates every element. Show and Hide switch elements instantly, with no
 * animation or notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuScreen : MonoBehaviour
{
	[Header( "Data" )]
	[SerializeField]
	protected MenuScreenElement[] _menuScreenElements = null;

	[Header( "Debug" )]
	[SerializeField]
	private string _menuScreenID = null;

	public string MenuScreenID
	{
		get { return _menuScreenID; }
		private set { _menuScreenID = value; }
	}

	public delegate void DoOnMenuScreenEvent( MenuScreen menuScreen );

	/// <summary>
	/// Both events start with an empty handler, so they can be raised without a null check even
	/// when nobody subscribed.
	/// </summary>
	public static event DoOnMenuScreenEvent OnMenuScreenAvailable = ( MenuScreen menuScreen ) => { };
	public static event DoOnMenuScreenEvent OnMenuScreenUnAvailable = ( MenuScreen menuScreen ) => { };

	protected virtual void Start()
	{
		// The ID is the name of the scene this object lives in; Start runs once, so the available
		// event fires once per instance.
		MenuScreenID = gameObject.scene.name;
		OnMenuScreenAvailable( this );
	}

	public virtual void OpenMenuScreen( Action onOpenMenuStart = null, Action onOpenMenuCompleted = null )
	{
		// The routine runs on this MonoBehaviour, so disabling or destroying this object stops it
		// midway.
		StartCoroutine( OpenMenuScreenRoutine( onOpenMenuStart, onOpenMenuCompleted ) );
	}

	public virtual void CloseMenuScreen( Action onCloseMenuStart = null, Action onCloseMenuCompleted = null )
	{
		StartCoroutine( CloseMenuScreenRoutine( onCloseMenuStart, onCloseMenuCompleted ) );
	}

	public virtual void ShowMenuScreen()
	{
		for( int i = 0; i < _menuScreenElements.Length; i++ )
		{
			_menuScreenElements[i].ShowMenuScreenElementWithoutAnimating();
		}
	}

	public virtual void HideMenuScreen()
	{
		for( int i = 0; i < _menuScreenElements.Length; i++ )
		{
			_menuScreenElements[i].HideMenuScreenElementWithoutAnimating();
		}
	}

	/// <summary>
	/// Returns the enumerator without starting it, so a caller can yield on it inside its own
	/// coroutine and resume only once the screen has opened.
	/// </summary>
	public virtual IEnumerator GetOpenMenuScreenRoutine( Action onOpenMenuStart = null, Action onOpenMenuCompleted = null )
	{
		return OpenMenuScreenRoutine( onOpenMenuStart, onOpenMenuCompleted );
	}

	public virtual IEnumerator GetCloseMenuScreenRoutine( Action onCloseMenuStart = null, Action onCloseMenuCompleted = null )
	{
		return CloseMenuScreenRoutine( onCloseMenuStart, onCloseMenuCompleted );
	}

	protected virtual IEnumerator OpenMenuScreenRoutine( Action onOpenMenuStart = null, Action onOpenMenuCompleted = null )
	{
		List<AnimatedElement> animatedElements = new List<AnimatedElement>();
		List<IMenuScreenElementBehaviour> menuScreenElementBehaviours = new List<IMenuScreenElementBehaviour>();

		for( int i = 0; i < _menuScreenElements.Length; i++ )
		{
			// Activation comes first because GetComponentsInChildren skips inactive objects by
			// default.
			_menuScreenElements[i].ShowMenuScreenElement();

			AnimatedElement[] animatedElementsIn = _menuScreenElements[i].GetAnimatedElementsIN();
			if( animatedElementsIn != null )
			{
				animatedElements.AddRange( animatedElementsIn );
			}

			IMenuScreenElementBehaviour[] screenElementBehaviours = _menuScreenElements[i].GetMenuScreenElementBehaviours();
			if( screenElementBehaviours != null )
			{
				menuScreenElementBehaviours.AddRange( screenElementBehaviours );
			}
		}

		// All animations play in parallel. Each completion callback bumps the shared counter, and
		// the last one clears runAnimations. With 3 animations, the third callback makes the count
		// 3 >= 3 and the wait loop exits on its next frame.
		int completedAnimations = 0;
		bool runAnimations = true;

		// Without this guard an empty list would leave runAnimations true with no callback to
		// clear it, and the loop would never end.
		if( animatedElements.Count > 0 )
		{
			for( int j = 0; j < animatedElements.Count; j++ )
			{
				animatedElements[j].PlayInAnimation( animationCompletedAction: () =>
				{
					completedAnimations++;
					if( completedAnimations >= animatedElements.Count )
					{
						runAnimations = false;
					}
				} );
			}

			while( runAnimations )
			{
				yield return null;
			}
		}

		// Behaviours are told only after every in animation has finished.
		for( int k = 0; k < menuScreenElementBehaviours.Count; k++ )
		{
			menuScreenElementBehaviours[k].OnShowMenuScreenElement();
		}
	}

	protected virtual IEnumerator CloseMenuScreenRoutine( Action onCloseMenuStart = null, Action onCloseMenuCompleted = null )
	{
		List<AnimatedElement> animatedElements = new List<AnimatedElement>();
		List<IMenuScreenElementBehaviour> menuScreenElementBehaviours = new List<IMenuScreenElementBehaviour>();

		for( int i = 0; i < _menuScreenElements.Length; i++ )
		{
			// Each element is activated here too, so GetComponentsInChildren finds its animated
			// elements and behaviours even if it had been hidden.
			_menuScreenElements[i].ShowMenuScreenElement();

			AnimatedElement[] animatedElementsOut = _menuScreenElements[i].GetAnimatedElementsOUT();
			if( animatedElementsOut != null )
			{
				animatedElements.AddRange( animatedElementsOut );
			}

			IMenuScreenElementBehaviour[] screenElementBehaviours = _menuScreenElements[i].GetMenuScreenElementBehaviours();
			if( screenElementBehaviours != null )
			{
				menuScreenElementBehaviours.AddRange( screenElementBehaviours );
			}
		}


		// Unlike opening, behaviours are notified before the out animations start.
		for( int j = 0; j < menuScreenElementBehaviours.Count; j++ )
		{
			menuScreenElementBehaviours[j].OnCloseMenuScreenElement();
		}

		int completedAnimations = 0;
		bool runAnimations = true;

		if( animatedElements.Count > 0 )
		{
			for( int k = 0; k < animatedElements.Count; k++ )
			{
				animatedElements[k].PlayOutAnimation( animationCompletedAction: () =>
				{
					completedAnimations++;
					if( completedAnimations >= animatedElements.Count )
					{
						runAnimations = false;
					}
				} );
			}

			while( runAnimations )
			{
				yield return null;
			}
		}

		// Elements are deactivated only after every out animation has reported completion.
		for( int l = 0; l < _menuScreenElements.Length; l++ )
		{
			_menuScreenElements[l].HideMenuScreenElement();
		}
	}

	/// <summary>
	/// Opens one element: plays its in animations in parallel, waits for all of them, then notifies
	/// the behaviour if one is given. It does not activate the element, and the final yield adds
	/// one frame before the caller resumes.
	/// </summary>
	protected virtual IEnumerator OpenMenuElement( MenuScreenElement screenElement, IMenuScreenElementBehaviour behaviour )
	{
		// A null array means the element has no in animations.
		List<AnimatedElement> animatedElements = new List<AnimatedElement>( screenElement.GetAnimatedElementsIN() ?? new AnimatedElement[0] );

		int completedAnimations = 0;
		bool runAnimations = true;

		if( animatedElements.Count > 0 )
		{
			for( int i = 0; i < animatedElements.Count; i++ )
			{
				animatedElements[i].PlayInAnimation( animationCompletedAction: () =>
				{
					completedAnimations++;
					if( completedAnimations >= animatedElements.Count )
					{
						runAnimations = false;
					}
				} );
			}

			while( runAnimations )
			{
				yield return null;
			}
		}

		if( behaviour != null )
		{
			behaviour.OnShowMenuScreenElement();
		}

		yield return null;
	}

	/// <summary>
	/// Mirror of OpenMenuElement for out animations; behaviour must not be null here, since it is
	/// called without a check.
	/// </summary>
	protected virtual IEnumerator CloseMenuElement( MenuScreenElement screenElement, IMenuScreenElementBehaviour behaviour )
	{
		List<AnimatedElement> animatedElements = new List<AnimatedElement>( screenElement.GetAnimatedElementsOUT() ?? new AnimatedElement[0] );


		int completedAnimations = 0;
		bool runAnimations = true;

		if( animatedElements.Count > 0 )
		{
			for( int i = 0; i < animatedElements.Count; i++ )
			{
				// This plays the out animation of each element taken from the out list.
				animatedElements[i].PlayOutAnimation( animationCompletedAction: () =>
				{
					completedAnimations++;
					if( completedAnimations >= animatedElements.Count )
					{
						runAnimations = false;
					}
				} );
			}

			while( runAnimations )
			{
				yield return null;
			}
		}

		behaviour.OnCloseMenuScreenElement();

		yield return null;
	}

	/// <summary>
	/// Passes the same state value to every in animated element of every element without starting
	/// any animation; elements whose getter returns null are skipped.
	/// </summary>
	protected virtual void SetAnimationElementsInAnimationState( float state )
	{
		List<AnimatedElement> animatedElements = new List<AnimatedElement>();

		for( int i = 0; i < _menuScreenElements.Length; i++ )
		{
			AnimatedElement[] animatedElementsIn = _menuScreenElements[i].GetAnimatedElementsIN();
			if( animatedElementsIn != null )
			{
				animatedElements.AddRange( animatedElementsIn );
			}
		}

		if( animatedElements.Count > 0 )
		{
			for( int i = 0; i < animatedElements.Count; i++ )
			{
				animatedElements[i].SetInAnimationState( state );
			}
		}
	}
}
