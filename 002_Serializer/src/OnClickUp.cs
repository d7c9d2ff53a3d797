using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Invokes the same GameObject's Button onClick listeners whenever a pointer is released on it.
/// </summary>
public class OnClickUp : MonoBehaviour, IPointerUpHandler
{
	private Button btn;
	public ScrollRect sr;

	public void OnPointerUp(PointerEventData eventData)
	{
		btn = this.GetComponent<Button>();
		if (btn != null)
		{
			btn.onClick.Invoke();
		}
	}
}
