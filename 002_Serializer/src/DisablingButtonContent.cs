/*
 * Shows or hides this object to match the interactable state reported by the nearest SoundButton
 * in its parents. It subscribes on enable but unsubscribes only on destroy, so it keeps listening
 * while inactive and can turn itself back on.
 */
using UnityEngine;

public class DisablingButtonContent : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        SubscribeToButtonEvents(true);
    }

    protected virtual void OnDisable()
    {

    }

    protected virtual void OnDestroy()
    {
        SubscribeToButtonEvents(false);
    }

    protected void SubscribeToButtonEvents( bool subscribe )
    {
        SoundButton button = GetComponentInParent<SoundButton>();
        if ( button != null )
        {
            // Removing the handler before adding it means repeated OnEnable calls never register
            // it twice.
            button.OnButtonInteractable -= OnButtonInteractable;

            if ( subscribe )
            {
                button.OnButtonInteractable += OnButtonInteractable;
            }
        }
    }

    protected virtual void OnButtonInteractable( bool isInteractable )
    {
        gameObject.SetActive( isInteractable );
    }
}
