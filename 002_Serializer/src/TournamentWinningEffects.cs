using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using FullSerializer;
using NorveVikAssets;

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
        // Stops the particles four seconds later; the object stays active.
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
