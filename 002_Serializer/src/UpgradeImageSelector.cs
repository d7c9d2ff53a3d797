/*
 * Shows the first sprite, in array order, whose name contains "_" followed by the given id, and
 * enables the Image; if no name matches, the Image is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeImageSelector : MonoBehaviour
{

    public Sprite[] images;

    public void SetImage(int id)
    {
        foreach (var item in images)
        {
            if (item.name.Contains("_" + id.ToString()))
            {
                GetComponent<Image>().sprite = item;
                GetComponent<Image>().enabled = true;
                break;
            }

        }

    }

}
