/*
 * A Football that passes its Start, Update, OnEnable and OnDisable through to the base class. It
 * adds setters that recolor its own sprite or a child sprite and that turn its trail on or off.
 */
using UnityEngine;


public class ColoredFootball : Football {
    public SpriteRenderer ChildRenderer;
    public TrailRenderer trail;

    new void Start()
    {
        base.Start();
    }

    new void Update()
    {
        base.Update();
    }

    new void OnEnable()
    {
        base.OnEnable();
    }

    new void OnDisable()
    {
        base.OnDisable();
    }

    public void ColorBallMain(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
    }

    public void ColorBallSub(Color color)
    {
        ChildRenderer.color = color;
    }

    public void UseTrail(bool useTrail)
    {
        trail.enabled = useTrail;
    }
}
