/*
 * Fills a Text with the player data save version, the bundle version and a "Store:" label. It
 * appends the store version once the game manager reports a non-empty one. Outside debug builds
 * the object is destroyed right after its text is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionNumberAndBuildTimeStamp
{
	public const string VERSION_NUMBER = "v2.18.0 14-03-2019 10:32";
}

public class VersionNumberLabel : MonoBehaviour
{
    private bool addedStore = false;

    private void Start()
    {
        GetComponent<Text>().text = "Versions: \nPlayerData: " + GameManager.Instance.PlayerData.saveVersion + "\n" + "Bundle: " + CurrentBundleVersion.version + "\n" + "Store: ";
        if (Debug.isDebugBuild == false)
            Destroy(gameObject);
	}

    private void Update()
    {
        // addedStore makes sure the store version is appended only once, even though Update keeps
        // running.
        if (addedStore == false && GameManager.Instance.daStoreInfo.currentStoreVersion != null && GameManager.Instance.daStoreInfo.currentStoreVersion != string.Empty)
        {
            GetComponent<Text>().text = GetComponent<Text>().text + GameManager.Instance.daStoreInfo.currentStoreVersion.ToString();
            addedStore = true;
        }
    }

}
