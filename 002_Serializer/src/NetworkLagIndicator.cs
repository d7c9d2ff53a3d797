/*
 * Shows a blinking lag icon while the game's MyNetworkManager reports network problems. Update
 * toggles the icon only when that flag changes, tracked by _showingLagIndicator. A coroutine runs
 * while this component is enabled and alternates the icon between two sprites.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NetworkLagIndicator : MonoBehaviour
{
    public GameObject lagIndicatorImageObj;

    public Sprite lagIndicatorImage1;
    public Sprite lagIndicatorImage2;

    MyNetworkManager myNetworkManager;

    private Image _image;
    private Coroutine _spriteSwitchRoutine;

    private bool _showingLagIndicator;

    void Start()
    {
        myNetworkManager = (MyNetworkManager)NetworkManager.singleton;
        _image = lagIndicatorImageObj.GetComponent<Image>();
    }

    void OnEnable()
    {
        lagIndicatorImageObj.SetActive(false);
        _spriteSwitchRoutine = StartCoroutine(SwitchSpriteEveryNFrames(40));
    }

    void OnDisable()
    {
        StopCoroutine(_spriteSwitchRoutine);
    }

    void Update()
    {
        if (myNetworkManager.NetworkProblemsDetected && !_showingLagIndicator)
        {
            lagIndicatorImageObj.SetActive(true);
            _showingLagIndicator = true;
        }
        else if (!myNetworkManager.NetworkProblemsDetected && _showingLagIndicator)
        {
            lagIndicatorImageObj.SetActive(false);
            _showingLagIndicator = false;
        }
    }

    private IEnumerator SwitchSpriteEveryNFrames(int n)
    {
        int frameCount = 0;
        while (true)
        {
            yield return null;

            // Frames are counted only while the icon is shown, so with n = 40 the sprite flips
            // after every 40 visible frames, and a partial count carries over between showings.
            if(_showingLagIndicator)
            {
                frameCount++;
            }

            if(frameCount >= n)
            {
                frameCount = 0;
                // Any sprite other than the first, including none, switches to the first.
                if (_image.sprite == lagIndicatorImage1)
                {
                    _image.sprite = lagIndicatorImage2;
                }
                else
                {
                    _image.sprite = lagIndicatorImage1;
                }
            }
        }
    }
}
