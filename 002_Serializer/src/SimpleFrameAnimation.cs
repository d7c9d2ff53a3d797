using UnityEngine;

/// <summary>
/// Frame-by-frame sprite animation: shows the frames in turn, looping, unless paused. PlayOnce
/// runs the frames a single time and stops on the last.
/// </summary>
public class SimpleFrameAnimation : MonoBehaviour
{
    public Sprite[] frames;
    public SpriteRenderer spriteRenderer;
    public float timeBetweenFrames = 0.1f;
    public bool loop = true;

    private int _currentFrame;
    private float _timer;
    private bool _paused;

    void Awake()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }

    void Update()
    {
        if (_paused || frames == null || frames.Length == 0)
        {
            return;
        }

        _timer += Time.deltaTime;
        if (_timer < timeBetweenFrames)
        {
            return;
        }
        _timer = 0f;

        if (_currentFrame + 1 >= frames.Length && !loop)
        {
            _paused = true;
            return;
        }
        ShowFrame((_currentFrame + 1) % frames.Length);
    }

    public void Pause()
    {
        _paused = true;
    }

    public void UnPause()
    {
        _paused = false;
    }

    /// <summary>Shows the given frame at once; the animation goes on from there.</summary>
    public void ChangeFrameTo(int frame)
    {
        _timer = 0f;
        ShowFrame(frame);
    }

    public void PlayOnce()
    {
        loop = false;
        _paused = false;
        ChangeFrameTo(0);
    }

    private void ShowFrame(int frame)
    {
        if (frames == null || frame < 0 || frame >= frames.Length)
        {
            return;
        }
        _currentFrame = frame;
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = frames[frame];
        }
    }
}
