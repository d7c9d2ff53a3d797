/*
 * Lets other code move and show a top bar through named LorvaRelManager events, observing four
 * names while enabled. It raises its Canvas sorting order to _topSortingOrder or restores the
 * order it had at Start. It also shows or hides a MenuComponent found in its children.
 */
using UnityEngine;

public class TopBar : MonoBehaviour, ILorvaRelObserver
{
	[SerializeField]
	int _topSortingOrder = 99;

	int _defaultSortingOrder;

	void OnEnable()
	{
		SubscribeToDDSportsEvents( true );
	}

	void OnDisable()
	{
		SubscribeToDDSportsEvents( false );
	}

	void Start()
	{
		// The order set in the editor is captured here; it is what BringTopBarOnDefaultOrder
		// restores.
		_defaultSortingOrder = GetComponent<Canvas>().sortingOrder;
	}

	void SubscribeToDDSportsEvents( bool subscribe )
	{
		if( subscribe )
		{
			LorvaRelManager<DDSportsEventManager>.AddObserver( this, "BringTopBarOnFront" );
			LorvaRelManager<DDSportsEventManager>.AddObserver( this, "BringTopBarOnDefaultOrder" );
			LorvaRelManager<DDSportsEventManager>.AddObserver( this, "HideTopBar" );
			LorvaRelManager<DDSportsEventManager>.AddObserver( this, "ShowTopBar" );
		}
		else
		{
			LorvaRelManager<DDSportsEventManager>.RemoveObserver( this, "BringTopBarOnFront" );
			LorvaRelManager<DDSportsEventManager>.RemoveObserver( this, "BringTopBarOnDefaultOrder" );
			LorvaRelManager<DDSportsEventManager>.RemoveObserver( this, "HideTopBar" );
			LorvaRelManager<DDSportsEventManager>.RemoveObserver( this, "ShowTopBar" );
		}
	}

	void BringTopBarOnTop()
	{
		GetComponent<Canvas>().sortingOrder = _topSortingOrder;
	}

	void BringTopBarOnDefaultOrder()
	{
		GetComponent<Canvas>().sortingOrder = _defaultSortingOrder;
	}

	void ShowTopBar()
	{
		// Does nothing if no active MenuComponent sits beneath the top bar.
		MenuComponent menuComponent = GetComponentInChildren<MenuComponent>();
		if( menuComponent != null )
		{
			menuComponent.ShowMenuComponent();
		}
	}

	void HideTopBar()
	{
		MenuComponent menuComponent = GetComponentInChildren<MenuComponent>();
		if( menuComponent != null )
		{
			menuComponent.HideMenuComponent();
		}
	}

	public void EventHappened( LorvaRel se )
	{
		if( se.EventName.Equals( "ShowTopBar" ) )
		{
			ShowTopBar();
		}

		if( se.EventName.Equals( "HideTopBar" ) )
		{
			HideTopBar();
		}

		// The event named BringTopBarOnFront maps to BringTopBarOnTop. Each name is checked
		// independently, and unknown names are ignored.
		if( se.EventName.Equals( "BringTopBarOnFront" ) )
		{
			BringTopBarOnTop();
		}

		if( se.EventName.Equals( "BringTopBarOnDefaultOrder" ) )
		{
			BringTopBarOnDefaultOrder();
		}
	}

	/// <summary>
	/// The same fixed identifier for every TopBar instance.
	/// </summary>
	public string ObserverId()
	{
		return "Top Bar";
	}
}
