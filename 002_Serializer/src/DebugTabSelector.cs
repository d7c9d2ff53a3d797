using UnityEngine;

/// <summary>
/// Toggles debug tabs by child name so that at most one child of Tabs is active at a time.
/// </summary>
public class DebugTabSelector : MonoBehaviour
{
    //the panel that showd te tabs 
    public GameObject Tabs;
    //when a tab is clicked show that tab and hide all others
    public void OnClickSelectTab(string TabName)
    {
        //if the tabs are not inside the scene 
        if (Tabs == null)
        {
            //show that in the console 
            Debug.Log("DebugMenu: Tabs not found");
            // With no Tabs panel assigned, the click is logged and ignored rather than throwing.
            return;
        }

        //go though all the children of the Tabs GameObject 
        foreach (Transform child in Tabs.transform)
        {
            //if the name of the child is the the one clicked 
            if (child.name == TabName)
            {
                //than show the opposite of it's current state 
                child.gameObject.SetActive(!child.gameObject.activeInHierarchy);
            }
            else
            {
                //else hide it 
                child.gameObject.SetActive(false);
            }
        }
    }
}
