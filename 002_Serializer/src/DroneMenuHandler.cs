/*
 * Keeps one lazily created drone per DroneType and slides them in and out of slots taken from
 * layout objects. Init runs once, from Start or from the first GetDroneObject call, and turns each
 * child of each layout object into a slot position with a matching item slot, then makes layout 0
 * current. GetDroneObject builds a drone from its prefab only on first request, parents it here
 * and registers this handler with it. EnterMenuItem places a drone one screen away along its hide
 * direction, records it in the current layout's slot and tells it to move in. HideMenuItem clears
 * its slots and tells it to move out.
 */
using System.Collections.Generic;
using UnityEngine;

public class DroneMenuHandler : MonoBehaviour
{
	private void Start()
	{
		Init();
	}

	public GameObject[] layouts;

	public GameObject prefabReplayDrone;
	public GameObject prefabCasinoDrone;
	public GameObject prefabTutorialDrone;
	public GameObject prefabRewardNormalDrone;
	public GameObject prefabRewardBigDrone;
	public GameObject prefabSpecialOfferDrone;
	public GameObject prefabLeagueStatusDrone;
	public GameObject prefabLeagueNextRankReachedDrone;
	public GameObject prefabLeagueChest;
	public GameObject prefabLeagueLostStar;

	/// <summary>
	/// One entry per DroneType name, indexed by the enum value, filled on demand.
	/// </summary>
	GameObject[] _drones;
	/// <summary>
	/// Guards Init so it runs once whether Start or GetDroneObject reaches it first.
	/// </summary>
	bool init;
	public float MoveSpeedMultiplier { get; set; }
	public bool DynamicLayout { get; set; }
	public DroneLayout Layout { get; set; }
	List<DroneLayout> _layouts = new List<DroneLayout>();
	Vector2 _windowSize = new Vector2(400.0f, 300.0f);

	public GameObject GetDroneObject(DroneType type)
	{
		if (!init)
		{
			Init();
		}

		if (_drones[(int)type] == null)
		{
			_drones[(int)type] = InstantiateDrone(type);
		}

		// Reward drones refresh their coin texts on every fetch, not only on creation, so a cached
		// drone shows current values.
		if(type == DroneType.RewardNormal || type == DroneType.RewardBig)
        {
			_drones[(int)type].GetComponent<DroneReward>().UpdateCoinTexts();
		}

		return _drones[(int)type];
	}

	/// <summary>
	/// The index must lie within the layouts list; drones already recorded in the previous layout
	/// stay recorded there.
	/// </summary>
	public void SetLayoutIndex(int index)
	{
		Layout = _layouts[index];
	}

	void Init()
	{
		if (!init)
		{
			init = true;

			MoveSpeedMultiplier = 3.0f;
			DynamicLayout = false;
			// Sized from the count of enum names, None included, so any DroneType value is a valid
			// index.
			_drones = new GameObject[System.Enum.GetNames(typeof(DroneType)).Length];

			int i = 0;
			//Find all the layouts
			foreach (GameObject layout in layouts)
			{
				DroneLayout layoutObj = new DroneLayout();
				// Each child of a layout object is one slot, and its world position is read only
				// here, so moving those children later has no effect.
				layoutObj.positionAmount = layout.transform.childCount;
				layoutObj.positions = new Vector2[layout.transform.childCount];
				layoutObj.items = new DroneMenuItem[layout.transform.childCount];
				int j = 0;
				foreach (Transform child in layout.transform)
				{
					layoutObj.positions[j++] = child.GetComponent<RectTransform>().position;
				}

				_layouts.Add(layoutObj);
				i++;
			}

			// Needs at least one entry in layouts, or indexing the empty list throws.
			SetLayoutIndex(0);

			// Screen size in pixels replaces the default and becomes the distance drones start
			// off-screen.
			_windowSize = new Vector2(Screen.width, Screen.height);
		}
	}

	GameObject InstantiateDrone(DroneType type)
	{
		GameObject obj = null;

		switch (type)
		{
			case DroneType.Replay:
				obj = Instantiate(prefabReplayDrone);
				break;
			case DroneType.Casino:
				obj = Instantiate(prefabCasinoDrone);
				break;
			case DroneType.Tutorial:
				obj = Instantiate(prefabTutorialDrone);
				break;
			case DroneType.RewardNormal:
				obj = Instantiate(prefabRewardNormalDrone);
				break;
			case DroneType.RewardBig:
				obj = Instantiate(prefabRewardBigDrone);
				break;
			case DroneType.SpecialOffer:
				obj = Instantiate(prefabSpecialOfferDrone);
				break;
			case DroneType.LeagueStatus:
				obj = Instantiate(prefabLeagueStatusDrone);
				break;
			case DroneType.LeagueNextRankReached:
				obj = Instantiate(prefabLeagueNextRankReachedDrone);
				break;
			case DroneType.LeagueChest:
				obj = Instantiate(prefabLeagueChest);
				break;
			case DroneType.LeagueStarLost:
				obj = Instantiate(prefabLeagueLostStar);
				break;
			default:
				break;
		}

		// Types with no matching case, such as None, leave obj null and the drone slot stays
		// empty.
		if (obj == null)
		{
			return null;
		}

		obj.transform.parent = transform;
		// The prefab must carry a DroneMenuItem; the handler reference lets the item call back
		// here.
		obj.GetComponent<DroneMenuItem>().SetHandler(this);

		return obj;
	}

	public GameObject EnterMenuItem(DroneType item, int position)
	{
		GameObject obj = GetDroneObject(item);
        if (obj != null)
        {
			EnterMenuItem(obj.GetComponent<DroneMenuItem>(), position);
		}

		return obj;
	}

	public void EnterMenuItem(DroneMenuItem item, int position)
	{
		// Start point is slot plus hide offset, e.g. slot (200,150) with hide direction Up on a
		// 1080-pixel-high screen starts at (200,1230) and then moves to the slot.
		item.gameObject.transform.position = PositionVector(position) + OffsetVector(item);
		// Replaces whatever item held this slot without sending it to hide.
		Layout.items[position] = item;
		item.MoveToPosition(position);
	}

	/// <summary>
	/// A full screen width or height places the drone just outside the view; any other direction
	/// gives a zero offset.
	/// </summary>
	public Vector2 OffsetVector(DroneMenuItem item)
	{
		if (item.hideDirection == DroneMenuItem.Direction.Up)
		{
			return new Vector2(0.0f, _windowSize.y);
		}
		else if (item.hideDirection == DroneMenuItem.Direction.Down)
		{
			return new Vector2(0.0f, -_windowSize.y);
		}
		else if (item.hideDirection == DroneMenuItem.Direction.Left)
		{
			return new Vector2(-_windowSize.x, 0.0f);
		}
		else if (item.hideDirection == DroneMenuItem.Direction.Right)
		{
			return new Vector2(_windowSize.x, 0.0f);
		}

		return new Vector2();
	}

	public void HideMenuItem(DroneMenuItem item)
	{
		// Clears every slot holding this item, so an item entered at two positions is removed from
		// both.
		for (int i = 0; i < Layout.items.Length; i++)
		{
			if (Layout.items[i] == item)
			{
				Layout.items[i] = null;
			}
		}
		item.MoveToHide();
	}

	public void HideMenuItem(int position)
    {

    }

	public void HideAllMenuItems()
	{
		for (int i = 0; i < Layout.items.Length; i++)
		{
			// Entries set to null by earlier HideMenuItem calls in this loop are skipped.
			if (Layout.items[i] == null)
			{
				continue;
			}

			HideMenuItem(Layout.items[i]);
		}
	}

	public Vector2 PositionVector(int position)
	{
		return Layout.positions[position];
	}

	public enum DroneType
	{
		Replay,
		Casino,
		Tutorial,
		RewardNormal,
		RewardBig,
		SpecialOffer,
		LeagueStatus,
		LeagueNextRankReached,
		LeagueChest,
		LeagueStarLost,

		None
	};
}
