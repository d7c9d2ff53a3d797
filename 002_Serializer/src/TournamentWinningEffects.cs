/*
 * Activates the particle effect object on a win. OnWinClose stops its emission four seconds later
 * by calling TurnOffWin by name, which leaves the object active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentWinningEffects : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem Effects;

    public void OnWin()
    {
        TurnOnWin();
    }

    public void OnWinClose()
    {
        this.Invoke("TurnOffWin", 4f);
    }

    private void TurnOnWin()
    {
        Effects.gameObject.SetActive(true);
    }

    private void TurnOffWin()
    {
        Effects.Stop();
    }
}
