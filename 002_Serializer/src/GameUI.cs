using UnityEngine;

/// <summary>
/// The canvas of the "Game" scene: the on-screen controls (virtual axes and jump buttons, one set
/// per player), the HUD and the game-over panel, whose buttons come here.
/// </summary>
public class GameUI : MonoBehaviour
{
    public static string P1HorizontalVirtualAxisName = "P1Horizontal";
    public static string P2HorizontalVirtualAxisName = "P2Horizontal";
    public static string P1JumpVirtualButtonName = "P1Jump";
    public static string P2JumpVirtualButtonName = "P2Jump";

    public GameObject gameOverPanel;
    public GameObject hud;

    public void ShowGameOver()
    {
        if (gameOverPanel != null)
        {
            gameOverPanel.SetActive(true);
        }
    }

    /// <summary>Leaves the match for the menus.</summary>
    public void OnClickBack()
    {
        Time.timeScale = 1f;
        SingletonBase<SceneController>.Instance.LoadScene("Menu");
    }

    /// <summary>Plays the match again in the same arena.</summary>
    public void OnClickRetry()
    {
        if (gameOverPanel != null)
        {
            gameOverPanel.SetActive(false);
        }
        BaseScene scene = FindObjectOfType<BaseScene>();
        if (scene != null)
        {
            scene.Retry();
        }
    }
}
