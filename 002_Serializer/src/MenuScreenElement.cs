/*
 * Describes one part of a menu screen: which AnimatedElement components play when the screen opens
 * and closes, and which IMenuScreenElementBehaviour components sit beneath it. It shows or hides
 * itself by toggling its GameObject.
 */
using UnityEngine;

public class MenuScreenElement : MonoBehaviour
{
	[SerializeField]
	bool _findAnimatedElementsINFromChildren = true;
	[SerializeField]
	bool _findAnimatedElementsOUTFromChildren = true;

	[SerializeField]
	AnimatedElement[] _animatedElementsIN = null;
	[SerializeField]
	AnimatedElement[] _animatedElementsOUT = null;

	/// <summary>
	/// With the flag on, returns every active AnimatedElement on this object and its children, the
	/// same set the OUT getter gives; with it off, returns the serialized array, which may be null.
	/// </summary>
	public AnimatedElement[] GetAnimatedElementsIN()
	{
		if( _findAnimatedElementsINFromChildren )
		{
			return GetComponentsInChildren<AnimatedElement>();
		}
		else
			return _animatedElementsIN;
	}

	public AnimatedElement[] GetAnimatedElementsOUT()
	{
		if( _findAnimatedElementsOUTFromChildren )
		{
			return GetComponentsInChildren<AnimatedElement>();
		}
		else
			return _animatedElementsOUT;
	}

	public IMenuScreenElementBehaviour[] GetMenuScreenElementBehaviours()
	{
		return GetComponentsInChildren<IMenuScreenElementBehaviour>();
	}

	public void ShowMenuScreenElement()
	{
		gameObject.SetActive( true );
	}

	public void ShowMenuScreenElementWithoutAnimating()
	{
		gameObject.SetActive( true );
	}

	public void HideMenuScreenElement()
	{
		gameObject.SetActive( false );
	}

	public void HideMenuScreenElementWithoutAnimating()
	{
		gameObject.SetActive( false );
	}
}
