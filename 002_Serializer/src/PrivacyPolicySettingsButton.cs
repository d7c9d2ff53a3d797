/*
 * Opens the data request dialog when its Button is clicked, and removes itself unless GameManager
 * reports an EU user.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PrivacyPolicySettingsButton : MonoBehaviour
{
	private UnityAction _onClickAction = null;

	private void OnEnable()
	{
		if( _onClickAction == null )
		{
			_onClickAction = () => { OnPrivacyPolicySettingsButtonOnClick(); };
		}

		GetComponent<Button>().onClick.AddListener( _onClickAction );
	}

	private void OnDisable()
	{
		GetComponent<Button>().onClick.RemoveListener( _onClickAction );
	}

	private void Start()
	{
		if( !GameManager.IsUserEUCitizen() )
		{
			// The whole GameObject is destroyed, not just this component, so the button disappears
			// from the UI.
			Destroy( this.gameObject );
		}
	}

	private void OnPrivacyPolicySettingsButtonOnClick()
	{
		SingletonBase<DialogManager>.Instance.GetDialog<DataRequestDialog>().Show();
	}
}
