/*
 * Drives the replay UI for a recorded video: a VideoPlayer plays a URL set from outside, one call
 * toggles play and pause with matching buttons, a slider both follows and seeks playback, and a
 * button alternates normal and slow speed. Static events announce when the UI opens from Start,
 * when share is clicked, and just before the replay scene is unloaded on close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class RecordingPlayer : MonoBehaviour
{
    public delegate void ReplayUIClosedDelegate();
    public static event ReplayUIClosedDelegate ReplayUIClosed = delegate { };
    
    public delegate void ReplayUIOpenedDelegate();
    public static event ReplayUIOpenedDelegate ReplayUIOpened = delegate { };
    
    public delegate void ReplayUIShareClickedDelegate();
    public static event ReplayUIShareClickedDelegate ReplayUIShareClicked;
    
    
    [SerializeField] VideoPlayer _videoPlayer;
    [SerializeField] GameObject _playButton;
    [SerializeField] GameObject _pauseButton;
    [SerializeField] Text _speedText;
    [SerializeField] private UnityEngine.UI.Slider _slider;
    /// <summary>
    /// While true, Update stops moving the slider so the user's drag position is not overwritten.
    /// </summary>
    private bool _isSliderDragged = false;
    
    private bool _paused = true;
    
    private enum PlaybackSpeed
    {
        fastest = 200,
        fast = 150,
        normal = 100,
        slow = 50,
        slowest = 25
    }
    private PlaybackSpeed speed = PlaybackSpeed.normal;

    void Start()
    {
        ReplayUIOpened();
    }

    void Update()
    {
        if (!_isSliderDragged)
        {
            // Maps frame progress onto the slider range, e.g. frame 150 of 300 with maxValue 1
            // gives 0.5.
            _slider.value = ((float)_videoPlayer.frame / (float)_videoPlayer.frameCount) * _slider.maxValue; 
        }

    }

    public void SetVideoURL(string url)
    {
        _videoPlayer.url = url;
    }

    public void PlayRecording()
    {
        // _paused starts true, so the first call plays; each later call flips between play and
        // pause.
        if (_paused)
        {
            _videoPlayer.Play();
            _pauseButton.SetActive(true);
            _playButton.SetActive(false);
            _paused = false;
        }
        else
        {
            _videoPlayer.Pause();
            _pauseButton.SetActive(false);
            _playButton.SetActive(true);
            _paused = true;
        }

    }

    public void PauseRecording()
    {
        _videoPlayer.Pause();
    }

    public void Close()
    {
        //ScenceManager doesn't work so i do it here for ios and it works
        ReplayUIClosed();
        SceneManager.UnloadSceneAsync("ReplayScene");
    }

    public void Share()
    {
        ReplayUIShareClicked();
    }


    public void SetSpeed()
    {
        // Only normal and slow alternate, starting from normal. Example: normal becomes slow, 50 /
        // 100f is 0.5, shown as "0.5x".
        if (speed == PlaybackSpeed.normal)
            speed = PlaybackSpeed.slow;
        else if (speed == PlaybackSpeed.slow)
            speed = PlaybackSpeed.normal;

        float actualSpeed = (int)speed / 100f;
        _videoPlayer.playbackSpeed = actualSpeed;
        _speedText.text = actualSpeed.ToString("0.0") + "x";
    }

    public void OnDrag()
    {
        float frame = _slider.value / _slider.maxValue;

        // Inverse of the Update mapping: slider 0.5 of a 300-frame video seeks to frame 150; the
        // cast truncates.
        _videoPlayer.frame = (int)(frame * _videoPlayer.frameCount);
    }

    public void OnDragBegin()
    {
        _isSliderDragged = true;
    }

    public void OnDragEnd()
    {
        _isSliderDragged = false;
    }
}
