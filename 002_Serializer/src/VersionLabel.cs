/*
 * Writes the version into the Text as "v " plus the version, with ".b" and the build appended only
 * when a build string is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionLabel : MonoBehaviour {

	void Start () {
	   GetComponent<Text>().text = "v " + CurrentBundleVersion.version +
	       (string.IsNullOrEmpty(CurrentBundleVersion.build) ? "" : ".b" + CurrentBundleVersion.build);
	}
	
}
