/*
 * Raises the configured tutorial event as a generic event with null data on each frame that T is
 * pressed down.
 */
using UnityEngine;

public class TutorialTester : MonoBehaviour
{
    [SerializeField]
    private string _tutorialEventName;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            LorvaRelManager<DDSportsEventManager>.AddGenericEvent(_tutorialEventName, null);
        }
    }
}
