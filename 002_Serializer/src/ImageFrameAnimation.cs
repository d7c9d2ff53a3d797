/*
 * Steps a UI Image through a sprite array at a fixed interval of unscaled time, so it keeps
 * running while the time scale is zero. At the end it loops, deactivates itself or holds the last
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFrameAnimation : MonoBehaviour
{
    public Sprite[] animationFrames;
    public bool Loop = true;
    public bool DisableAfterAnimation;
    public float timeBetweenFrames;
    private int _nextFrame;
    private float timer;
    private Image _img;

    void Start()
    {
        _img = GetComponent<Image>();
        ChangeStartingFrame();
    }

    void ChangeStartingFrame()
    {
        _img.sprite = animationFrames[0];
        // Frame 0 is already shown, so the first swap after timeBetweenFrames goes to frame 1.
        _nextFrame++;
    }

    void Update()
    {
        if (_nextFrame >= animationFrames.Length)
        {
            if (Loop)
            {
                _nextFrame = 0;
            }else if ( DisableAfterAnimation)
            {
                gameObject.SetActive(false);
                _nextFrame = 0;
                return;
            }else
            {
                return;
            }
        }

        timer += Time.unscaledDeltaTime;
        if (timer >= timeBetweenFrames)
        {
            _img.sprite = animationFrames[_nextFrame];
            _nextFrame++;
            timer = 0;
        }
    }
}
