/*
 * Each call flips a flag and enables or disables this object's Button to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOffToggle : MonoBehaviour
{
    public bool isEnabled = true;

     public void OnClickToggle()
    {

        isEnabled = isEnabled ? false : true;
        gameObject.GetComponent<Button>().enabled = isEnabled;

    }

}
