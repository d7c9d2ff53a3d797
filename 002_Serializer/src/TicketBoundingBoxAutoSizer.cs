/*
 * Every frame, rescales chosen PolygonCollider2D vertices to the canvas reference height and
 * leaves their x values alone. Points 0 and 1 go to 40% of the height, points 4 and 5 to 50%, and
 * points 8 and 9 to -25%. For a height of 1920 these are 768, 960 and -480. The collider must have
 * at least ten points.
 */
using UnityEngine;
using UnityEngine.UI;
public class TicketBoundingBoxAutoSizer : MonoBehaviour
{
    [SerializeField] private CanvasScaler scaler;
    [SerializeField] private int[] tuning;
    // Update is called once per frame
    void Update()
    {

        float height = scaler.referenceResolution.y;
        Vector2[] vec2 = GetComponent<PolygonCollider2D>().points;

        vec2[0].y = height * 0.4f;
        vec2[1].y = height * 0.4f;

        vec2[5].y = height * 0.5f;
        vec2[4].y = height * 0.5f;

        vec2[8].y = height * -0.25f;
        vec2[9].y = height * -0.25f;

        // The points array read above is a copy, so the edits only take effect once it is assigned
        // back here.
        GetComponent<PolygonCollider2D>().points = vec2;
    }
}
