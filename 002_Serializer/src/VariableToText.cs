/*
 * Mirrors a GameManager setting, chosen by id, into a sibling Text label, rewriting the label only
 * when the value differs from the one last shown. The label's starting text is kept as a prefix.
 */
using UnityEngine;
using UnityEngine.UI;

public class VariableToText : MonoBehaviour {

    public int id;
    /// <summary>
    /// Starts at -5 so the first Update writes the label unless the setting already equals -5.
    /// </summary>
    public int oml = -5;
    public string text = string.Empty;

    private void Start()
    {
        text = GetComponent<Text>().text;
    }

    private void Update()
    {
        switch (id)
        {
            case 0:
                if (SingletonBase<GameManager>.Instance.overrideMatchLength != oml)
                {
                    oml = SingletonBase<GameManager>.Instance.overrideMatchLength;
                    // Zero reads as disabled: the prefix "Match" gives "Match Disabled", while 90
                    // gives "Match 90".
                    if (oml == 0)
                        GetComponent<Text>().text = text + " Disabled";
                    else
                        GetComponent<Text>().text = text + " " + oml;
                }
                break;
            case 1:
                if (SingletonBase<GameManager>.Instance.PlayerData.AIDifficulty != oml)
                {
                    oml = SingletonBase<GameManager>.Instance.PlayerData.AIDifficulty;
                    GetComponent<Text>().text = text + " " + oml;
                }
                break;
        }
    }
}
