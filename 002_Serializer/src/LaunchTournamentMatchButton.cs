/*
 * Wires the button's click to setting up and starting a tournament match. The handler picks a
 * random level from a fixed list and writes tournament match settings with player one human and
 * player two AI. It forces some gameplay options in PlayerPrefs, raises and saves the streak
 * counter, and logs an analytics event. It then saves the tournament and only afterwards loads the
 * game scene.
 */
using UnityEngine;
using Utils;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Used in the tournamentmatch menu for starting the next match
/// </summary>
public class LaunchTournamentMatchButton : MonoBehaviour
{
    [SerializeField]
    private TournamentController _tournamentController;

    /// <summary>
    /// Apply listener to button.
    /// </summary>
    private void Start()
    {
        (GetComponent<Button>()).onClick.AddListener(() => { LaunchTournamentMatchOnClick(); });
    }

    /// <summary>
    /// Launches a basic match of supersoccer,
    /// Launches a random level that is not clubstadium
    /// </summary>
    private void LaunchTournamentMatchOnClick()
    {
        // Random.Range with integer arguments excludes the upper bound, so indices 0 to 8 pick any
        // of the nine levels with equal chance.
        LevelID[] availableLevels =
        {
            LevelID.soccerfield,
            LevelID.gap,
            LevelID.playfield,
            LevelID.pinball,
            LevelID.bumperfields,
            LevelID.goggles,
            LevelID.tunnel,
            LevelID.infinity,
            LevelID.platform
        };

        SingletonBase<GameManager>.Instance.selectedGameMode = GameMode.Tournament;
        GameManager.MatchSettings matchSettings = SingletonBase<GameManager>.Instance.matchSettings;
        matchSettings.gameMode = GameMode.Tournament;
        matchSettings.level = (int)availableLevels[Random.Range(0, availableLevels.Length)];
        matchSettings.p1Car = 5;
        matchSettings.p2Car = 5;
        matchSettings.ballScale = 1f;
        matchSettings.p1AIOn = false;
        matchSettings.p2AIOn = true;

        // Each option is rewritten only when it holds the opposite sign, so a stored 0 is left as
        // is; otherwise random objects and special balls end up at -1 and continuous matches at 1.
        if (PlayerPrefs.GetInt("RandomObjectsEnabled") > 0)
            PlayerPrefs.SetInt("RandomObjectsEnabled", -1);

        if (PlayerPrefs.GetInt("ContinousMatchesEnabled") < 0)
            PlayerPrefs.SetInt("ContinousMatchesEnabled", 1);
         
        if (PlayerPrefs.GetInt("SpecialBallsEnabled") > 0)
            PlayerPrefs.SetInt("SpecialBallsEnabled", -1);

        //streaks
        int superSoccerStreak = SingletonBase<GameManager>.Instance.PlayerData.superSoccerStreak;

        superSoccerStreak ++;
        // Example: a streak of 10 becomes 11 and is clamped back to 10.
        superSoccerStreak = Mathf.Clamp (superSoccerStreak, 0, 10);

        SingletonBase<GameManager>.Instance.PlayerData.superSoccerStreak = superSoccerStreak;

        SingletonBase<GameManager>.Instance.SaveGame();

        // Since p2AIOn was just set to true, the single-player event is the one logged here.
        if (SingletonBase<GameManager>.Instance.matchSettings.p2AIOn == false)
        {
            SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartSuperSoccer2P, new Dictionary<string, string>
                  {
                      { "level", "Random" }
                  });
        }
        else
        {
            SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartSuperSoccer1P, new Dictionary<string, string>
                  {
                      { "level", "Random" }
                  });
        }
        //Save the tournament
        _tournamentController.SaveTournament();

        //And then start the game
        SingletonBase<SceneController>.Instance.LoadScene("Game");

    }
}
