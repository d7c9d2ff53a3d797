using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Generic event button to work with the event manager and
/// the SFSEventListener.
/// </summary>
public class DDGenericEventButton : MonoBehaviour
{
    [SerializeField] private string _eventName;

    private UnityEngine.Events.UnityAction _onclickListener;

    private void OnEnable()
    {
        // The delegate is created once and reused, so RemoveListener receives the same instance
        // that AddListener got.
        if (_onclickListener == null)
        {
            _onclickListener = delegate
            {
                OnButtonOnClick();
            };
        }

        GetComponent<Button>().onClick.AddListener(_onclickListener);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(_onclickListener);
    }

    /// <summary>
    /// The event is raised with null data.
    /// </summary>
    private void OnButtonOnClick()
    {
        // add the event
        DDSportsEventManager.AddGenericEvent(_eventName, null);
    }
}
