/*
 * Shows a star result in two steps: ShowStars records which of three stars are earned and which
 * are new, then ShowStar1, ShowStar2 and ShowStar3 act on those flags, so ShowStars must run
 * before them. ShowAwards separately shows the reward popup when the game manager's koth challenge
 * manager has any of its three award flags set.
 */
using UnityEngine;

public class KothStarsEnding : MonoBehaviour
{
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject RewardPopup;

    private bool star1active = false;
    private bool star2active = false;
    private bool star3active = false;
    private bool star1new = false;
    private bool star2new = false;
    private bool star3new = false;

    /// <summary>
    /// All six flags are cleared on each call, so an earlier result never carries into a later one;
    /// star n is active when stars is at least n.
    /// </summary>
    public void ShowStars (int stars, int newStars)
    {
        star1active = false;
        star2active = false;
        star3active = false;
        star1new = false;
        star2new = false;
        star3new = false;

        if(stars < 1)
            star1active = false;
        else
            star1active = true;

        if(stars < 2)
            star2active = false;
        else
            star2active = true;

        if(stars < 3)
            star3active = false;
        else
            star3active = true;

        // New stars are taken from the top of the earned ones: stars 3 with newStars 2 marks stars
        // 2 and 3, while stars 2 with newStars 2 marks stars 1 and 2.
        if(newStars == 3)
        {
            star1new = true;
            star2new = true;
            star3new = true;
        } else if (newStars == 2)
        {
            if(star3active)
            {
                star2new = true;
                star3new = true;
            } else
            {
                star1new = true;
                star2new = true;
            }
        } else
        {
            // Any other newStars, including 0 or 1, marks only the highest active star as new, or
            // star 1 when none is active; stars 2 gives star 2.
            if(star3active)
                star3new = true;
            else if(star2active)
                star2new = true;
            else
                star1new = true;
        }

    }

    public void ShowStar1 ()
    {
        if(star1active)
            Star1.SetActive(true);
        if(star1new)
            Star1.GetComponentInChildren <FlashWhite>().Flash();

    }

    public void ShowStar2 ()
    {
        if(star2active)
            Star2.SetActive(true);
        if(star2new)
            Star2.GetComponentInChildren <FlashWhite>().Flash();
    }

    public void ShowStar3 ()
    {
        if(star3active)
            Star3.SetActive(true);
        if(star3new)
            Star3.GetComponentInChildren <FlashWhite>().Flash();

    }

    public void ShowAwards ()
    {
        if(SingletonBase<GameManager>.Instance.kothChallengeManager.AwardCoins || SingletonBase<GameManager>.Instance.kothChallengeManager.AwardTickets || SingletonBase<GameManager>.Instance.kothChallengeManager.AwardUpgradePoints)
            RewardPopup.SetActive(true);
    }
}
