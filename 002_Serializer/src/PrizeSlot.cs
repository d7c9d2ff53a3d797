/*
 * Shows one prize tier in the tournament UI. CreateSlot fills in the icon and tier label and picks
 * one visual state. UnlockSlot later pops the unlocked icon in by scaling it up from zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PrizeSlot : MonoBehaviour
{
	public void CreateSlot(TournamentPrizeTier tier, bool unlocked, string tierText, bool ongoing)
	{
		this.tier = tier;
		this.isUnlocked = unlocked;
		this.PrizeSprite.sprite = this.GetIcon();
		this.TierText.text = tierText;
		// Ongoing takes precedence over unlocked, and unlocked over locked.
		if (ongoing)
		{
			this.SetAsOngoing();
		}
		else if (unlocked)
		{
			this.SetUnlocked();
		}
		else
		{
			this.SetLocked();
		}
	}

	public void UnlockSlot()
	{
		this.isUnlocked = true;
		base.StartCoroutine(this.ScaleUp(0.25f));
	}

	private IEnumerator ScaleUp(float time)
	{
		float t = 0f;
		this.UnlockedIcon.enabled = this.isUnlocked;
		this.UnlockedIcon.transform.localScale = Vector3.zero;
		// Scale follows t / time on scaled Time.deltaTime: with time 0.25, the icon is at 0.4
		// after 0.1 s.
		while (t < time)
		{
			t += Time.deltaTime;
			this.UnlockedIcon.transform.localScale = t / time * Vector3.one;
			yield return null;
		}
		// The last loop step can overshoot 1, so the scale is snapped to exactly one.
		this.UnlockedIcon.transform.localScale = Vector3.one;
		yield break;
	}

	private Sprite GetIcon()
	{
		// Custom tiers load by their own icon name, all others by the PrizeIcon enum name, under
		// Tournament/Icons.
		if (this.tier.Icon == PrizeIcon.Custom)
		{
			return Resources.Load<Sprite>("Tournament/Icons/" + this.tier.CustomIconName);
		}
		return Resources.Load<Sprite>("Tournament/Icons/" + this.tier.Icon);
	}

	/// <summary>
	/// Hides both the fade and the unlocked icon, marking the tier currently being worked toward.
	/// </summary>
	public void SetAsOngoing()
	{
		this.FadeScreen.enabled = false;
		this.UnlockedIcon.enabled = false;
	}

	private void SetLocked()
	{
		this.FadeScreen.enabled = true;
		this.UnlockedIcon.enabled = false;
	}

	private void SetUnlocked()
	{
		this.UnlockedIcon.enabled = true;
		this.FadeScreen.enabled = false;
	}

	public TournamentPrizeTier tier;

	public bool isUnlocked;

	[SerializeField]
	private Image PrizeSprite;

	[SerializeField]
	private Image UnlockedIcon;

	[SerializeField]
	private Text TierText;

	[SerializeField]
	private Image FadeScreen;
}
