/*
 * Lobby network manager that tracks game-player objects in static lists shared across the game and
 * records why a session ended. Creating game players on the server fills Players and
 * ClientPlayers, and stopping the host or client replaces both lists with empty ones. A disconnect
 * on either side goes through DisconnectionHappened, which sets the menu return path, stops
 * matchmaking and classifies the error before the client or host is stopped.
 * NetworkProblemsDetected is a flag that stays raised for a few seconds after each report, then
 * clears itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class MyNetworkManager : NetworkLobbyManager {

    /// <summary>
    /// Static, so it survives scene changes; DisconnectionHappened fills it and the menu scene
    /// check reads it.
    /// </summary>
    public static DisconnectionInfo disconnectionInfo;

    public static List<Multiplayer> Players
    {
        get{return players;}
    }
    public static List<Multiplayer> ClientPlayers
    {
        get { return clientPlayers; }
    }

    /// <summary>
    /// Every game player created on this server, including the one for the host's own connection.
    /// </summary>
    private static List<Multiplayer> players = new List<Multiplayer>();
    /// <summary>
    /// Only players whose connection id is above zero, which leaves out the host's local connection
    /// (id 0).
    /// </summary>
    private static List<Multiplayer> clientPlayers = new List<Multiplayer>();
    private static Multiplayer hostPlayer;
    public static Multiplayer HostPlayer
    {
        get { return hostPlayer; }
        set { hostPlayer = value; }
    }

    public override void OnLobbyStartHost()
    {
        base.OnLobbyStartHost();
    }

    public override void OnLobbyStartClient(NetworkClient client)
    {
        base.OnLobbyStartClient(client);
        GameManager.Instance.matchSettings.gameMode = Utils.GameMode.Multiplayer;
    }

    public override void OnLobbyClientSceneChanged(NetworkConnection conn)
    {
        base.OnLobbyClientSceneChanged(conn);

        // Entering the Game scene switches the game state to the main scene.
        if (NetworkManager.networkSceneName.Equals("Game"))
        {
            GameManager.Instance.activeScene = Utils.Scenes.Main;
        }
        else if (NetworkManager.networkSceneName.Equals("Menu") && NetworkServer.active)
        {
            if (disconnectionInfo.disconnectedMyself || disconnectionInfo.error == MultiplayerErrors.OpponentLeftMidGame)
            {
                string announceAction = "WIFI";
            }
        }
    }

    public static bool AllPlayersLoaded()
    {
        // Needs at least two players, all of them initialized; two players with one initialized
        // gives 1 < 2 and returns false.
        if (players.Count < 2 || players.Where(x => x.isInitialized).Count() < players.Count)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Yields one frame at a time until AllPlayersLoaded returns true and has no timeout, so it
    /// keeps waiting while any player stays uninitialized.
    /// </summary>
    public static System.Collections.IEnumerator WaitForPlayersToInitialize()
    {
        while (!AllPlayersLoaded())
        {
            yield return null;
        }
    }

    public override GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId)
    {
        // The player object is spawned at the origin with no rotation.
        GameObject playerGameObject = Instantiate(gamePlayerPrefab, Vector3.zero, Quaternion.identity);

        Multiplayer player = playerGameObject.GetComponent<Multiplayer>();
        players.Add(player);
        if (conn.connectionId > 0)
        {
            clientPlayers.Add(player);
        }

        return playerGameObject;
    }

    public override GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId)
    {
        GameObject obj = Instantiate(lobbyPlayerPrefab.gameObject);
        return obj;
    }

    public override void OnLobbyClientConnect(NetworkConnection conn)
    {
        base.OnLobbyClientConnect(conn);
    }

    void StopSearching()
    {
        GameManager.Instance.GetComponent<NetworkConnector>().StopMatchmaking(true);
    }

    public override void OnLobbyClientDisconnect(NetworkConnection conn)
    {
        // The disconnect is classified and recorded before the client is stopped.
        DisconnectionHappened();
        NetworkManager.singleton.StopClient();
    }

    public override void OnLobbyServerDisconnect(NetworkConnection conn)
    {
        DisconnectionHappened();
        NetworkManager.singleton.StopHost();
    }

    public override void OnLobbyStopHost()
    {
        Init();
    }

    public override void OnLobbyStopClient()
    {
        Init();
    }

    /// <summary>
    /// Assigns new lists instead of clearing, so a list fetched earlier through Players or
    /// ClientPlayers keeps its old contents.
    /// </summary>
    private void Init()
    {
        players = new List<Multiplayer>();
        clientPlayers = new List<Multiplayer>();
    }

    void DisconnectionHappened()
    {
        // When the other side ended the session, the menu reopens at Main followed by
        // ModeSelection2P.
        if (!disconnectionInfo.disconnectedMyself)
        {
            var gm = GameManager.Instance;
            gm.initialMenuOrder.Clear();
            gm.initialMenuOrder.Add(Utils.Menus.Main);
            gm.initialMenuOrder.Add(Utils.Menus.ModeSelection2P);
        }

        StopSearching();

        // Any cause other than an opponent leaving is reported as a network problem.
        if (disconnectionInfo.error != MultiplayerErrors.OpponentLeft && disconnectionInfo.error != MultiplayerErrors.OpponentLeftMidGame)
        {
            disconnectionInfo.error = MultiplayerErrors.NetworkProblem;
        }
        // Records whether this machine was acting as server when the disconnect happened.
        disconnectionInfo.wasHost = NetworkServer.active;

        if (!disconnectionInfo.disconnectedMyself && disconnectionInfo.error == MultiplayerErrors.NetworkProblem)
        {
        }
    }

    /// <summary>
    /// The flag stays true while networkProblemTimer, restarted on every report, is above zero.
    /// </summary>
    bool networkProblemsDetected;
    float networkProblemTimer;
    [SerializeField]
    float networkProblemFlagDisplayTime = 3f;
    public bool NetworkProblemsDetected
    {
        get { return networkProblemsDetected; }
        set
        {
            // Setting false does nothing. A true report while the flag is raised only restarts the
            // countdown; otherwise it starts the countdown coroutine. With the default 3 s,
            // reports at 0 s and 2 s keep the flag raised until about 5 s.
            if (value)
            {
                if (networkProblemsDetected)
                {
                    networkProblemTimer = networkProblemFlagDisplayTime;
                }
                else
                {
                    StartCoroutine(RaiseNetworkProblemFlag());
                }
            }
        }
    }
    IEnumerator RaiseNetworkProblemFlag()
    {
        networkProblemTimer = networkProblemFlagDisplayTime;
        networkProblemsDetected = true;

        // The timer is decremented after each yield, so the flag stays raised for at least one
        // full frame.
        while(networkProblemTimer > 0)
        {
            yield return null;
            networkProblemTimer -= Time.deltaTime;
        }

        networkProblemsDetected = false;
    }
}
