/*
 * While Pulse is on, the outline is enabled and its alpha follows the absolute sine of unscaled
 * time. It fades in and out about every 3.14 seconds, and it keeps doing so even when timeScale is
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutlinePulsing : MonoBehaviour
{
    [SerializeField] private bool _pulse = false;
    [SerializeField] private Outline OutlineToPulse;

    private Color tempColor;

    public bool Pulse
    {
        get { return _pulse; }
        set { _pulse = value; }
    }

    void Update()
    {
        OutlineToPulse.enabled = Pulse;
        if (Pulse)
        {
            tempColor = OutlineToPulse.effectColor;
            tempColor.a = Mathf.Abs(Mathf.Sin(Time.unscaledTime));
            OutlineToPulse.effectColor = tempColor;
        }
    }
}
