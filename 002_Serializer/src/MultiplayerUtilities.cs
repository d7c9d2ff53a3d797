/*
 * Mirrors horizontally the sprites of the children named Stadium and Crowd under the given
 * background, skips any that are missing or have no SpriteRenderer, and returns the same object.
 */
using UnityEngine;

public class MultiplayerUtilities
{



    public static ArenaBackground FlipBackground(ArenaBackground background)
    {
        string[] backgrounds = { "Stadium", "Crowd"};
        for (int i = 0; i < backgrounds.Length; i++)
        {  
            Transform temp = background.transform.Find(backgrounds[i]);
            if (temp != null)
            {
                SpriteRenderer tempSr = temp.GetComponent<SpriteRenderer>();
                if (tempSr != null)
                {
                    tempSr.flipX = true;
                }
            }
        }
        return background;
    }
}
