using UnityEngine;

/// <summary>
/// The backdrop of the "Menu" scene: it shows the picture of the sport (or special event) the
/// current screen is about. It belongs to its scene, so it is found through Instance while that
/// scene is loaded.
/// </summary>
public class MenuBackgroundScript : MonoBehaviour
{
	public static MenuBackgroundScript Instance { get; private set; }

	/// <summary>The backgrounds, each at the index of its Utils.SportsType value.</summary>
	[Header("Backgrounds, use same order as SportsType Enums!")]
	[SerializeField]
	private GameObject[] _sportBackgrounds = new GameObject[0];

	/// <summary>The backgrounds of special events, each at the index of its Utils.SpecialEventType value; Default has none.</summary>
	[Header("Event backgrounds, use same order as SpecialEventType Enums!")]
	[SerializeField]
	private GameObject[] _eventBackgrounds = new GameObject[0];

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>Shows the event's background where the event has one, else the sport's.</summary>
	public void SetBackground(Utils.SportsType sport, Utils.SpecialEventType specialEvent = Utils.SpecialEventType.Default)
	{
		GameObject background = null;
		if ((int)specialEvent < _eventBackgrounds.Length)
		{
			background = _eventBackgrounds[(int)specialEvent];
		}
		if (background == null && (int)sport < _sportBackgrounds.Length)
		{
			background = _sportBackgrounds[(int)sport];
		}
		SetActive(_sportBackgrounds, background);
		SetActive(_eventBackgrounds, background);
	}

	private void SetActive(GameObject[] backgrounds, GameObject shown)
	{
		for (int i = 0; i < backgrounds.Length; i++)
		{
			if (backgrounds[i] != null)
			{
				backgrounds[i].SetActive(backgrounds[i] == shown);
			}
		}
	}
}
