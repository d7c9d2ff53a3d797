/*
 * Cycles the sprites of imgArray through one Image by fading its alpha between 0 and 1, and holds
 * at full opacity for stayStillTime seconds before fading again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoomInOutWheel : MonoBehaviour
{
    public UnityEngine.UI.Image currentImage;

    public float fadeSpeed = 0.1f;
    public Sprite[] imgArray;
    public float stayStillTime = 1;

    private float stayStillCounter = 0;

    private int imgIndex = 0;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (currentImage.color.a >= 1 && stayStillCounter < stayStillTime)
        {
            stayStillCounter += Time.deltaTime;
        }
        else
        {
            // Alpha changes by fadeSpeed per frame, not per second, so 0.1 takes about 10 frames
            // to cross the full range; the colour is reset to white each time.
            currentImage.color = new Vector4(1, 1, 1, currentImage.color.a - fadeSpeed);
        }

        // Reaching either bound flips the sign of fadeSpeed and clamps alpha exactly; at 0 the
        // next sprite is shown, wrapping to the first, and the hold counter resets.
        if(currentImage.color.a <= 0 || currentImage.color.a >= 1)
        {
            fadeSpeed = -fadeSpeed;
            if (currentImage.color.a <= 0)
            {
                currentImage.color = new Vector4(1, 1, 1, 0);
                imgIndex++;
                stayStillCounter = 0;

                if (imgIndex >= imgArray.Length)
                    imgIndex = 0;

                currentImage.sprite = imgArray[imgIndex];
            }
            else if(currentImage.color.a >= 1)
            {
                currentImage.color = new Vector4(1, 1, 1, 1);
            }
        }
    }
}
