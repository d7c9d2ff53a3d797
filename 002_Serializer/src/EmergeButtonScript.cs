/*
 * Shows and hides this object through Animator triggers, with state 0 meaning hidden and 1 shown,
 * so repeated calls do nothing. The opposite trigger is reset so a pending one cannot fire
 * afterwards.
 */
using UnityEngine;

public class EmergeButtonScript : MonoBehaviour {

    int state;

    public void Show()
    {
        if(state < 1)
        {
            state = 1;
            gameObject.SetActive(true);
            GetComponent<Animator>().SetTrigger("Show");
            GetComponent<Animator>().ResetTrigger("Hide");
        }
    }
    
    public void Hide()
    {
        if (state > 0)
        {
            state = 0;
            GetComponent<Animator>().SetTrigger("Hide");
            GetComponent<Animator>().ResetTrigger("Show");
        }
    }

    /// <summary>
    /// Hide leaves the object active, and this method is what turns it off.
    /// </summary>
    void DelayedDisable()
    {
        state = 0;
        gameObject.SetActive(false);
    }

}
