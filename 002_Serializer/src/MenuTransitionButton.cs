/*
 * Turns a Button click into a generic MenuTransition event carrying the serialized screen name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuTransitionButton : MonoBehaviour
{
	[SerializeField]
	private string _menuScreenName = null;

	private UnityAction _onclickListener = null;

	private void OnEnable()
	{
		// The lambda is created once and kept, so OnDisable removes the very delegate OnEnable
		// added.
		if( _onclickListener == null )
		{
			_onclickListener = () => { OnButtonOnClick(); };
		}

		GetComponent<Button>().onClick.AddListener( _onclickListener );
	}

	private void OnDisable()
	{
		GetComponent<Button>().onClick.RemoveListener( _onclickListener );
	}

	private void OnButtonOnClick()
	{
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent( "MenuTransition", _menuScreenName );
	}
}
