/*
 * Lobby player kept across scene loads; the local instance reports ready on start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LobbyPlayer : NetworkLobbyPlayer
{

    private void Awake () {
        DontDestroyOnLoad(gameObject);
    }

    private void Start () {
        if (isLocalPlayer)
            SendReadyToBeginMessage();
    }

}
