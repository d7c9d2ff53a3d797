using UnityEngine;

/// <summary>
/// The character upgrade menu's stats panel, brought in by its animation when the menu opens.
/// </summary>
[RequireComponent(typeof(Animator))]
public class ShowHideUpgrade : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
		GetComponent<Animator>().SetTrigger("Show");
	}
}
