/*
 * Shows the player's energy from GameManager's PlayerData: a text as count/max, a bar fill scaled
 * on x by energy over max, and the time to the next energy addition taken from ResourceManager. It
 * overrides CountUpdater hooks. CanStartUp reports whether GameManager and its PlayerData exist,
 * StartUp fills everything once, and OnUpdate refreshes the timer and pulses the outline while an
 * energy booster is active. A gain or a loss scales the text with one of two curves.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyCountUpdater : CountUpdater
{
    [SerializeField] private Transform Fill;
    [SerializeField] private Text TimerText;
    [SerializeField] private OutlinePulsing _pulsing;

    [SerializeField] private Text EnergyText;
    [SerializeField] private Transform position;

    private string offlineTranslation = string.Empty;

    protected override void CountChanged(int OldCount, int NewCount)
    {
        SetText(currentCount);
        Vector3 vScale = Fill.transform.localScale;
        // With 3 of 10 energy, the x scale becomes 0.3; without the float casts, integer division
        // would give 0.
        vScale.x = (float)SingletonBase<GameManager>.Instance.PlayerData.energy / (float)SingletonBase<GameManager>.Instance.PlayerData.maxEnergy;
        Fill.transform.localScale = vScale;
    }

    protected override int GetCurrentCount()
    {
        return SingletonBase<GameManager>.Instance.PlayerData.energy;
    }

    protected override void StartUp()
    {
        // CountChanged ignores both counts and redraws from currentCount and PlayerData, so the 0
        // here only triggers a first draw.
        CountChanged(0, SingletonBase<GameManager>.Instance.PlayerData.energy);
        offlineTranslation = SingletonBase<LocalizationManager>.Instance.GetString("offline");
        TimerText.text = SingletonBase<ResourceManager>.Instance.NextEnergyAddition;

    }

    void SetText(int amount)
    {
        EnergyText.text = amount.ToString() + "/" + SingletonBase<GameManager>.Instance.PlayerData.maxEnergy.ToString();
    }

    protected override bool CanStartUp()
    {
        GameManager gameManager = SingletonBase<GameManager>.Instance;
        if (gameManager != null && gameManager.PlayerData != null) return true;
        return false;
    }

    public void OnClickEnergy()
    {
        // The energy purchase opens only from game phase 5 on, and never while the Game scene is
        // active.
        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase < 5) return;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game") return;


        EnergyIAPDialog EnergyIAPDialog = SingletonBase<DialogManager>.Instance.GetDialog<EnergyIAPDialog>();
        // ResourceBar is passed as the location the dialog was opened from.
        EnergyIAPDialog.Show("ResourceBar");
    }


    protected override void OnUpdate()
    {
        TimerText.text = SingletonBase<ResourceManager>.Instance.NextEnergyAddition;
        _pulsing.Pulse = SingletonBase<BoosterManager>.Instance.IsBoosterActive(Boosters.Energy);
    }

    protected override void GainedItems(int diff)
    {
        QuareNex.SimpleTransformScaling(EnergyText.transform, 0.5f, CurveOnChangeMore);
        SetText(currentCount);
    }

    protected override void LostItems(int diff)
    {
        QuareNex.SimpleTransformScaling(EnergyText.transform, 0.5f, CurveOnChangeLess);
        SetText(currentCount);
    }
}
