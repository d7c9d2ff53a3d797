/*
 * Loops three arrow images in a cascading pulse. While fading in, the bottom arrow's alpha rises
 * by fadeSpeed each frame; the middle arrow starts only once the bottom one reaches 1, and the top
 * one only once the middle one does. After the top one is full, the arrows hold for waitTime
 * seconds. They then fade out in the same bottom-to-top order, hold again, and start over. The
 * steps are per frame, not per second, so with the default 0.05 each arrow takes about 20 frames
 * whatever the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButtonAnimation : MonoBehaviour
{

    private bool fadeIn = true;
    private bool fadeOut = false;
    private float waitTimer;

    public float fadeSpeed = 0.05f;
    public float waitTime = 0.30f;


    public Image arrowTop;
    public Image arrowMid;
    public Image arrowBottom;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (fadeIn == true)
        {
            // Alpha is not clamped, so the bottom arrow keeps climbing past 1 while the arrows
            // above it fade in; the Vector4 also forces the colour to white.
            arrowBottom.color = new Vector4(1, 1, 1, arrowBottom.color.a + fadeSpeed);

            if (arrowBottom.color.a >= 1)
            {
                arrowMid.color = new Vector4(1, 1, 1, arrowMid.color.a + fadeSpeed);

                if (arrowMid.color.a >= 1)
                {
                    arrowTop.color = new Vector4(1, 1, 1, arrowTop.color.a + fadeSpeed);

                    if (arrowTop.color.a >= 1)
                    {
                        // Only the hold time uses real seconds, from Time.deltaTime.
                        waitTimer += Time.deltaTime;
                        if (waitTimer >= waitTime)
                        {
                            fadeIn = false;
                            fadeOut = true;
                            // Sets every alpha back to exactly 1 so the fade-out starts evenly,
                            // since the lower arrows overshot above 1.
                            arrowBottom.color = new Vector4(1, 1, 1, 1);
                            arrowMid.color = new Vector4(1, 1, 1, 1);
                            arrowTop.color = new Vector4(1, 1, 1, 1);
                            waitTimer = 0;
                        }
                    }
                }
            }
        }
        // A separate if rather than else, so the first fade-out step runs in the same frame that
        // the fade-in finishes.
        if (fadeOut == true)
        {
            arrowBottom.color = new Vector4(1, 1, 1, arrowBottom.color.a - fadeSpeed);

            if (arrowBottom.color.a <= 0)
            {
                arrowMid.color = new Vector4(1, 1, 1, arrowMid.color.a - fadeSpeed);

                if (arrowMid.color.a <= 0)
                {
                    arrowTop.color = new Vector4(1, 1, 1, arrowTop.color.a - fadeSpeed);

                    if (arrowTop.color.a <= 0)
                    {
                        waitTimer += Time.deltaTime;
                        if (waitTimer >= waitTime)
                        {
                            fadeIn = true;
                            fadeOut = false;
                            // Sets alphas back to exactly 0 for the same reason, after the lower
                            // arrows dropped below 0.
                            arrowBottom.color = new Vector4(1, 1, 1, 0);
                            arrowMid.color = new Vector4(1, 1, 1, 0);
                            arrowTop.color = new Vector4(1, 1, 1, 0);
                            waitTimer = 0;
                        }
                    }
                }
            }
        }
    }
}
