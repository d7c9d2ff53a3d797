using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class ReplaySettings : MonoBehaviour
{
    public ReplaySettings()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
