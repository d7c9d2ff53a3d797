/*
 * Quit button that needs two presses: the first arms it for activeDuration seconds, showing active
 * sprites and a localized quit label, and a second press within that window leaves the networked
 * game. Update counts the window down in unscaled time, so it still expires when the time scale is
 * zero, and then restores the inactive look.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerQuitButton : MonoBehaviour
{
    public float activeDuration = 2f;
    private bool _isActivated;
    public Sprite quitActiveDown;
    public Sprite quitActiveUp;
    public Sprite quitInactiveDown;
    public Sprite quitInactiveUp;

    public Text quitText;
    private float _timer;
    public Image targetImage;

    private void Start()
    {
        this.SetInactiveSprites();
        this.quitText.text = string.Empty;
    }

    private void Update()
    {
        if (this._isActivated)
        {
            if (this._timer <= 0f)
            {
                this.SetInactiveSprites();
                this.quitText.text = string.Empty;
                this._isActivated = false;
            }
            else
            {
                // Example: with activeDuration 2 the button reverts on the first frame after about
                // two real seconds; with a zero duration it reverts on the next frame.
                this._timer -= Time.unscaledDeltaTime;
            }
        }
    }

    public void OnClick()
    {
        if (this._isActivated)
        {
            MyNetworkManager.disconnectionInfo.disconnectedMyself = true;
            if (UnityEngine.Networking.NetworkServer.active)
            {
                // Stopping is delayed half a second by name through Invoke, while the back
                // navigation below runs at once.
                UnityEngine.Networking.NetworkManager.singleton.Invoke("StopHost", 0.5f);
            }
            else if (UnityEngine.Networking.NetworkClient.active)
            {
                UnityEngine.Networking.NetworkManager.singleton.Invoke("StopClient", 0.5f);
            }
            GetComponentInParent<GameUI>().OnClickBack();
        }
        else
        {
            this.SetActiveSprites();
            this._timer = this.activeDuration;
            this.quitText.text = LocalizationManager.Instance.GetString("quit");
            this._isActivated = true;
        }
    }

    private void SetInactiveSprites()
    {
        Button button = gameObject.GetComponent<Button>();
        // SpriteState is a struct, so the copy is changed and assigned back for the button to see
        // it.
        SpriteState spriteState = button.spriteState;
        spriteState.pressedSprite = this.quitInactiveDown;
        button.spriteState = spriteState;
        this.targetImage.sprite = this.quitInactiveUp;
    }

    private void SetActiveSprites()
    {
        Button button = gameObject.GetComponent<Button>();
        SpriteState spriteState = button.spriteState;
        spriteState.pressedSprite = quitActiveDown;
        button.spriteState = spriteState;
        this.targetImage.sprite = this.quitActiveUp;
    }
}
