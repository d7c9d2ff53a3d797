/*
 * Keeps a 2D ball bouncing and under a speed cap. Collisions with the ground or with car parts
 * apply upward impulses, Update damps the velocity once it passes maxSpeed, and SetTrailColor
 * recolours the trail.
 */
using UnityEngine;

public class BasketballBehaviour : MonoBehaviour
{
    public float groundForce;
    public float hitForce;
    public float maxSpeed;
    public TrailRenderer trail;
    private Rigidbody2D rb2d;
    // Use this for initialization
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (rb2d.velocity.magnitude > maxSpeed)
        {
            // Scales the velocity by 0.9 each frame while it is over the cap, so the excess decays
            // over several frames instead of being clamped. For example, a speed of 20 with a cap
            // of 15 becomes 18, then 16.2, then 14.58.
            rb2d.velocity = new Vector2(rb2d.velocity.x * 0.9f, rb2d.velocity.y * 0.9f);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.tag == "Ground")
        {
            rb2d.AddForce(Vector3.up * groundForce, ForceMode2D.Impulse);
        }
        else if (coll.collider.tag == "Helmet" || coll.collider.tag == "Body" || coll.collider.tag == "Tyre")
        {
            rb2d.AddForce(Vector3.up * hitForce, ForceMode2D.Impulse);
        }
    }

    public void SetTrailColor(Color c1, Color c2)
    {
        // Two keys at the ends give a linear blend from c1 to c2 along the trail, fully opaque
        // throughout.
        Gradient gradient = new Gradient();

        GradientColorKey[] colorKeys = new GradientColorKey[2];
        colorKeys[0].color = c1;
        colorKeys[0].time = 0f;

        colorKeys[1].color = c2;
        colorKeys[1].time = 1f;


        GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];
        alphaKeys[0].alpha = 1f;
        alphaKeys[0].time = 0f;

        alphaKeys[1].alpha = 1f;
        alphaKeys[1].time = 1f;

        gradient.SetKeys(colorKeys, alphaKeys);
        trail.colorGradient = gradient;
    }

}
