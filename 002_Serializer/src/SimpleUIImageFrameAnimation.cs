/*
 * Cycles a UI Image through a sprite array at a fixed interval of unscaled time, so it keeps
 * animating while the time scale is zero. Before animating, Start uses the network role, the
 * object's name and its horizontal scale to decide whether to swap the frames between red and blue
 * variants. It rebuilds the array by renaming each frame and looking the new name up in the asset
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;

public class SimpleUIImageFrameAnimation : MonoBehaviour
{
    public Sprite[] animationFrames;
    public float timeBetweenFrames;
    private int _nextFrame;
    private float timer = 0;

    private Image _img;

    // Use this for initialization
    void Start()
    {
        _img = GetComponent<Image>();

        //dirty hacks to change frames when spawning at wrong side
        if (!NetworkServer.active && NetworkClient.active)
        {
            if (gameObject.name.Equals("goal_lights_red"))
            {
                ChangeFrameColors(false);
            }
            else
            {
                ChangeFrameColors(true);
            }

            ChangeStartingFrame();
        }
        else if (transform.localScale.x < 0)
        {
            if (!NetworkClient.active || NetworkServer.active)
                ChangeFrameColors(true);
        }
        else if (NetworkClient.active && !NetworkServer.active)
        {
            // On a pure client with normal scale, any sprite whose name carries a colour also
            // switches to red frames.
            if (_img.sprite.name.Contains("blue") || _img.sprite.name.Contains("red"))
                ChangeFrameColors(true);
        }
    }

    void ChangeFrameColors(bool toRed)
    {
        // Every occurrence of one colour word is replaced in each frame name. For example, with
        // toRed, "x_blue_2" becomes "x_red_2" before the lookup.
        Sprite[] newFrames = new Sprite[animationFrames.Length];

        string toReplace = toRed ? "blue" : "red";
        string newReplace = toRed ? "red" : "blue";

        for (int i = 0; i < animationFrames.Length; ++i)
        {
            string frame = animationFrames[i].name;

            frame = frame.Replace(toReplace, newReplace);

            newFrames[i] = AssetManager.Instance.GetSprite( frame, false);
        }

        animationFrames = newFrames;
    }

    void ChangeStartingFrame()
    {
        string startFrame = _img.sprite.name;

        string change = string.Empty;

        if (_img.sprite.name.Contains("red"))
            change = startFrame.Replace("red", "blue");
        else
            change = startFrame.Replace("blue", "red");

        _img.sprite = AssetManager.Instance.GetSprite(change, false);
    }

    // Update is called once per frame
    void Update()
    {

        timer += Time.unscaledDeltaTime;

        // The timer resets to zero instead of subtracting the interval, so time left over at each
        // frame change is dropped.
        if (timer >= timeBetweenFrames)
        {
            _img.sprite = animationFrames[_nextFrame];
            _nextFrame++;

            if (_nextFrame >= animationFrames.Length)
                _nextFrame = 0;

            timer = 0;
        }
    }
}
