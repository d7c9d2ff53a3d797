/*
 * Each frame polls whether the car's Skill2 is usable. It fires OnStart and plays a sound when the
 * skill becomes usable, and fires OnReset when it stops being usable.
 */
using UnityEngine;
using UnityEngine.Events;

public class SuperSoccerSkillAura : MonoBehaviour {
    [SerializeField]
    private Car _car;

    [SerializeField]
    private UnityEvent OnStart;
    [SerializeField]
    private UnityEvent OnReset;

    private bool started = false;
   
    private void Update()
    {
        // The started flag makes each event fire once per transition rather than every frame.
        if (!this.started && this._car.Skill2.CanUseSkill(this._car.Skill2Data))
        {
            this.StartAura();
        }
        else if(this.started && !this._car.Skill2.CanUseSkill(this._car.Skill2Data))
        {
            this.ResetAura();
        }
    }

    private void StartAura()
    {
        if(OnStart != null)
        {
            OnStart.Invoke();
        }

        this.started = true;
        AudioManager.Instance.FXPlayOneShot("Rocket_Jump_Load");
    }

    private void ResetAura()
    {
        if(OnReset != null)
        {
            this.OnReset.Invoke();
        }

        this.started = false;
    } 
}
