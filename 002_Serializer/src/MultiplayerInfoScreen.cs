/*
 * Drives the multiplayer waiting panel: its Show* methods swap the localized main and sub text and
 * toggle the optional win text, ready icon and download button to match the matchmaking state. The
 * opponent-left and disconnected screens start a five-second countdown coroutine that rewrites the
 * sub text each frame and then restarts matchmaking through the NetworkConnector on GameManager.
 * While enabled, the panel takes over the Escape/back key from InputManager. Going back tears down
 * host, client and transport in a fixed order, then deactivates the panel, which hands the back
 * key to InputManager again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Utils;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MultiplayerInfoScreen : MonoBehaviour
{
	public Text mainText;
	public Text subText;
	public GameObject winText;
	public GameObject readyIcon;
	public GameObject downloadButton;

	/// <summary>
	/// Set by the first back press and cleared in OnEnable, so repeated presses while GoBack runs
	/// don't start a second teardown.
	/// </summary>
	private bool _backClickedAlready = false;

	private void OnEnable()
	{
		if (winText != null)
		{
			winText.SetActive(false);
		}

		ShowDefaultScreen();

		if (readyIcon != null)
		{
			readyIcon.SetActive(false);
		}

		// The panel's own Update handles Escape while it is shown, so the global back handling is
		// switched off here and restored in OnDisable.
		InputManager.Instance.EnableAndroidBackButton(false);
		_backClickedAlready = false;
	}

	private void OnDisable()
	{
		InputManager.Instance.EnableAndroidBackButton(true);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackClicked();
		}
	}

	public void ShowOpponentLeftScreen(bool showWinMessage)
	{
		mainText.text = LocalizationManager.Instance.GetString("opponent_left");
		mainText.font = LocalizationManager.Instance.GetCurrentFontFamily();
		// The countdown runs alongside the win text below and ends by calling ShowDefaultScreen
		// and FindGame.
		StartCoroutine(CountdownToMatchmaking(5));

		if (showWinMessage && winText != null)
		{
			Text t = winText.GetComponent<Text>();
			t.text = LocalizationManager.Instance.GetString("you_win");
			t.font = LocalizationManager.Instance.GetCurrentFontFamily();
			winText.SetActive(true);
			t.color = new Color32(67, 167, 248, 255);
		}
	}

	public void ShowDefaultScreen()
	{
		// show default screen of matchmaking in progress
		mainText.text = LocalizationManager.Instance.GetString("waiting_opponent");
		subText.text = LocalizationManager.Instance.GetString("use_same_wifi");
		mainText.font = LocalizationManager.Instance.GetCurrentFontFamily();
		subText.font = LocalizationManager.Instance.GetCurrentFontFamily();

		if (downloadButton != null)
		{
			downloadButton.SetActive(false);
		}
	}

	public void ShowReadyToReplayScreen()
	{
		mainText.text = LocalizationManager.Instance.GetString("waiting_opponent");
		mainText.font = LocalizationManager.Instance.GetCurrentFontFamily();
		// Clears any countdown text left by an earlier screen.
		subText.text = string.Empty;

		if (readyIcon != null)
		{
			readyIcon.SetActive(true);
		}
	}

	public void ShowVersionMismatchScreen()
	{
		mainText.text = LocalizationManager.Instance.GetString("update_required");
		mainText.font = LocalizationManager.Instance.GetCurrentFontFamily();
		subText.text = LocalizationManager.Instance.GetString("download");
		subText.font = LocalizationManager.Instance.GetCurrentFontFamily();

		// The download button is shown only here, and ShowDefaultScreen hides it again.
		if (downloadButton != null)
		{
			downloadButton.SetActive(true);
		}
	}

	public void ShowDisconnectedScreen()
	{
		mainText.text = LocalizationManager.Instance.GetString("network_error");
		mainText.font = LocalizationManager.Instance.GetCurrentFontFamily();

		StartCoroutine(CountdownToMatchmaking(5));
	}

	public void OnclickDownload()
	{
		Application.OpenURL("market://details?id=com.pribevik.driveahead");
	}

	// go back to main setup screen
	public void OnBackClicked()
	{
		if (!_backClickedAlready)
		{
			StartCoroutine(GoBack());
			_backClickedAlready = true;
		}
	}

	IEnumerator GoBack()
	{
		// Inside the game scene the disconnect is flagged as self-made before shutting down, and
		// the half-second wait gives other code a chance to read that flag first.
		if (NetworkManager.networkSceneName.Equals("Game"))
		{
			MyNetworkManager.disconnectionInfo.disconnectedMyself = true;

			yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(0.5f));
		}

		// A host is both server and client, so StopHost runs first; a plain client falls through
		// to StopClient.
		if (NetworkServer.active)
		{
			NetworkManager.singleton.StopHost();
		}

		if (NetworkClient.active)
		{
			NetworkManager.singleton.StopClient();
		}

		NetworkConnector connector = GameManager.Instance.GetComponent<NetworkConnector>();

		// Matchmaking and transport are shut down only if the connector started them, but the flag
		// is cleared either way so the next search starts from a stopped state.
		if (connector.networkTransportStarted == true)
		{
			GameManager.Instance.GetComponent<NetworkConnector>().StopMatchmaking(true);
			NetworkTransport.Shutdown();
		}

		connector.networkTransportStarted = false;
		// Deactivating the panel runs OnDisable, which gives the back key back to InputManager.
		gameObject.SetActive(false);
	}

	IEnumerator CountdownToMatchmaking(float n)
	{
		// n counts down in unscaled seconds, so a paused timeScale does not stall it; Ceil shows
		// whole seconds, e.g. n=5 shows "5", n=4.2 shows "5", n=0.3 shows "1".
		while (n > 0)
		{
			subText.text = LocalizationManager.Instance.GetFormattedString("searching_opponent_in_x_seconds", Mathf.Ceil(n).ToString());
			subText.font = LocalizationManager.Instance.GetCurrentFontFamily();
			yield return null;
			n -= Time.unscaledDeltaTime;
		}

		ShowDefaultScreen();
		GameManager gman = GameManager.Instance;
		// Before a new search the match is reset to level 0 in multiplayer mode, and this panel is
		// handed to FindGame.
		gman.matchSettings.level = 0;
		gman.selectedGameMode = GameMode.Multiplayer;
		gman.GetComponent<NetworkConnector>().FindGame(gameObject);
	}

	/*
     * Debug match
     */
	public void OnDebugStartHostClicked()
	{
		// Matchmaking is stopped and the transport re-initialised before the direct host or client
		// starts, so the new session begins on a fresh transport.
		GameManager.Instance.GetComponent<NetworkConnector>().StopMatchmaking(true);
		NetworkTransport.Shutdown();
		NetworkTransport.Init();
		NetworkManager.singleton.StartHost();
	}

	public void OnDebugStartClientClicked()
	{
		GameManager.Instance.GetComponent<NetworkConnector>().StopMatchmaking(true);
		NetworkTransport.Shutdown();
		NetworkTransport.Init();
		NetworkManager.singleton.StartClient();
	}
}
