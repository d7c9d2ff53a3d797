/*
 * Keeps this object only for users of its configured region: at Start it is destroyed unless EU
 * matches an EU user or Other matches a non-EU user, as reported by GameManager.
 */
using UnityEngine;

public class EnablePrivacyPolicyButton : MonoBehaviour
{
    private enum Region
    {
        EU,
        Other
    };

    [SerializeField]
    Region _regionToShowButton;



    void Start()
    {
        bool IsEUCitizen = GameManager.IsUserEUCitizen();
        if ((_regionToShowButton == Region.EU && !IsEUCitizen)
            || (_regionToShowButton == Region.Other && IsEUCitizen))
        {
            Destroy(gameObject);
        }
    }

}
