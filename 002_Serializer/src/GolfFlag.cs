using UnityEngine;

/// <summary>
/// The pole of a golf hole; FootballGoal plays its animation when a golf ball drops in.
/// </summary>
public class GolfFlag : MonoBehaviour
{
    public Animator poleAnimator;

    void Awake()
    {
        if (poleAnimator == null)
        {
            poleAnimator = GetComponent<Animator>();
        }
    }

    public void PlayPoleAnimation()
    {
        if (poleAnimator != null)
        {
            poleAnimator.SetTrigger("Play");
        }
    }
}
