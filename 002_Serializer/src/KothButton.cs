/*
 * Keeps a button's three star objects in step with the stars earned by the player's current daily
 * challenge score. Update fetches the challenge again when the player's current challenge id
 * changes. When the star count changes, Update records which stars should appear and fires the
 * Animator's "Animate" trigger. The ShowStar methods then activate only the recorded stars.
 */
using UnityEngine;

public class KothButton : MonoBehaviour
{

    public GameObject Star1, Star2, Star3;
    private bool star1Shown;
    private bool star2Shown;
    private bool star3Shown;
    private DailyKothChallenge koth;
    /// <summary>
    /// Starts at -1 so the first Update plays the animation, unless getStars itself returns -1.
    /// </summary>
    private int starsShown = -1;

    void Start()
    {
        koth = GameManager.Instance.kothChallengeManager.GetKothChallenge();
        Star1.SetActive(false);
        Star2.SetActive(false);
        Star3.SetActive(false);
    }

    void Update()
    {
        if (koth == null || GameManager.Instance.PlayerData.currentKoth != koth.id)
        {
            koth = GameManager.Instance.kothChallengeManager.GetKothChallenge();
        }
        if (starsShown != koth.getStars(GameManager.Instance.PlayerData.currentKothScore))
        {
            starsShown = koth.getStars(GameManager.Instance.PlayerData.currentKothScore);
            // These are cumulative thresholds: for example, 2 stars marks star1 and star2 as shown
            // and star3 as hidden.
            if (starsShown > 0)
            {
                star1Shown = true;
            }else
            {
                star1Shown = false;
            }
            if (starsShown > 1)
            {
                star2Shown = true;
            }else
            {
                star2Shown = false;
            }
            if (starsShown > 2)
            {
                star3Shown = true;
            }else
            {
                star3Shown = false;
            }
            Animate();
        }
    }

    void Animate()
    {
        GetComponent<Animator>().speed = 0.9f;
        GetComponent<Animator>().SetTrigger("Animate");
    }

    public void ShowStar1()
    {
        if (star1Shown)
        {
            Star1.SetActive(true);
        }
    }

        public void ShowStar2()
    {
        if (star2Shown)
        {
          Star2.SetActive(true);  
        }
    }

        public void ShowStar3()
    {
        if (star3Shown)
        {
            Star3.SetActive(true);
        }
    }
}
