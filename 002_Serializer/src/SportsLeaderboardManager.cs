/*
 * Sets up Google Play Games as the Social platform and signs the player in when player data asks
 * for it. Init builds a default client configuration, turns on debug logging, activates the
 * platform and then starts authentication, yielding one frame. The score and leaderboard members
 * below only log or return fixed values.
 */
using System;
using System.Collections;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SportsLeaderboardManager : MonoBehaviour
{
    public string      leaderboardToShow  = string.Empty;
    private IScore[] todaysScores;
    private static Action<bool> coe;

    public IEnumerator Init()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();

        AuthenticateToGameCenter();
        yield return null;
    }

    private void Start()
    {

    }
    public void Load()
    {

    }

    private void AuthenticateToGameCenter()
    {
        // loadingSocial stays true from the request until the authentication callback runs. When
        // no login is asked for, it is cleared at once.
        if (GameManager.Instance.PlayerData.askLogin)
        {
            GameManager.Instance.loadingSocial = true;
            Social.localUser.Authenticate(
                (bool success) =>
                {
                    GameManager.Instance.loadingSocial = false;
                    if (success)
                    {
                        Debug.Log("Authentication successful");     
                        PlayGamesPlatform.Activate();
                    }
                    else
                    {
                        Debug.Log("Authentication failed");
                    }
                });
        }
        else
        {
            GameManager.Instance.loadingSocial = false;
        }
    }

    /// <summary>
    /// Both branches only write to the log. Debug builds add a second line saying the score is not
    /// posted.
    /// </summary>
    public void ReportScore(long score, string leaderboardID)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
            Debug.Log("DEBUG BUILD - NOT POSTING SCORE!");
        }
        else
        {
            Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
        }
    }

    public void ShowLeaderboard()
    {
    }

    public void LoadScoresFromLeaderboard()
    {
    }

    public int GetHighScore()
    {
        return -1;
    }

    public string GetHighScoreToString()
    {
        var foundBEat = GameManager.Instance.kothChallengeManager.GetKothChallenge().isBetterThan(1, 2);
        if (foundBEat)
        {
            return 1.ToString();
        }
        return 50.ToString();
    }
}
