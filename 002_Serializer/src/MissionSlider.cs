/*
 * Each Toggle flips the Animator between two size triggers and plays a cogwheel sound effect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class MissionSlider : MonoBehaviour
{
    bool heighten;

    Animator animator;

    void OnEnable() {
        if (animator == null) {
            animator = GetComponent<Animator>();
        }        
    }

    /// <summary>
    /// Clearing the flag means the first Toggle after re-enabling fires MakeBig.
    /// </summary>
    void OnDisable() {
        //reset
        heighten = false;
    }

    public void Toggle() {
        heighten = !heighten;
        if(heighten) {
            animator.SetTrigger("MakeBig");
        } else {
            animator.SetTrigger("MakeSmall");
        }

        AudioManager.Instance.FXPlayOneShot("CogWheel", true);
    }
}
