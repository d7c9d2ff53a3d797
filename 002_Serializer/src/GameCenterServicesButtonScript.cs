/*
 * Shows the platform achievements screen from a button and signs the user in first when needed.
 * Start leaves only the Android button visible and uses the Android image as the shared button's
 * target graphic. A click does nothing while GameManager's loadingSocial flag is set. Otherwise it
 * opens the achievements UI straight away if the user is signed in, or after a successful
 * Authenticate callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameCenterServicesButtonScript : MonoBehaviour
{
    [SerializeField]
    private GameObject AndroidButton;
    [SerializeField]
    private GameObject IOSButton;

    [SerializeField]
    private Button GameCenterServicesButton;
    [SerializeField]
    private Image IOSTargetGraphic;
    [SerializeField]
    private Image AndroidTargetGraphic;
    
    void Start()
    {
        // Both buttons are turned off before Android is turned back on, so the iOS button stays
        // hidden; no branch here ever selects it.
        AndroidButton.SetActive(false);
        IOSButton.SetActive(false);
        AndroidButton.SetActive(true);
        GameCenterServicesButton.targetGraphic = AndroidTargetGraphic;
    }

    public void OnClickGameCenterServices()
    {
        if (GameManager.Instance.loadingSocial)
            return;

        if (!GameManager.Instance.achievementsInit)
        {
            // This runs before the sign-in check, so it also runs when the user is already
            // authenticated.
            GameManager.Instance.SAM.Initialize();
        }
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // The flag is set before Authenticate and cleared at the start of the callback, so
            // taps made while sign-in is pending return at the first check.
            GameManager.Instance.loadingSocial = true;
            Social.localUser.Authenticate(delegate (bool success) {
                GameManager.Instance.loadingSocial = false;
            
                if (success)
                {
                    // askLogin is saved only on success; on failure it is set to false but
                    // SaveGame is not called on that path.
                    GameManager.Instance.PlayerData.askLogin = true;
                    GameManager.Instance.SaveGame();
                    Social.ShowAchievementsUI();
                }
                else
                { 
                    GameManager.Instance.PlayerData.askLogin = false;
                    DialogManager.Instance.GetDialog<OkWithDescDialog>().Show(LocalizationManager.Instance.GetString("sorry"), LocalizationManager.Instance.GetString("cannot_log_in"), null, false);
                }
            });
        }
    }
}
