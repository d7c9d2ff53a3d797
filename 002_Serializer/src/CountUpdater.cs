using UnityEngine;

/// <summary>
/// Base of the counters of the resource bar (tickets, energy, coins). Once it can start, it keeps
/// the count it shows and tells the subclass each change of the player's count; while an offer or
/// popup holds the counters (HoldCounters until ResumeCounters) changes wait.
/// </summary>
public abstract class CountUpdater : MonoBehaviour, ILorvaRelObserver
{
	public AnimationCurve CurveOnChangeMore;
	public AnimationCurve CurveOnChangeLess;
	/// <summary>The icon of the resource, where flying items land.</summary>
	public GameObject itemImage;

	protected int currentCount;
	/// <summary>Items gained but still on their way to the icon.</summary>
	protected int itemBuffer;

	private bool _started;
	private bool _held;

	protected virtual void OnEnable()
	{
		DDSportsEventManager.AddObserver(this, DDSportsEvents.HoldCounters);
		DDSportsEventManager.AddObserver(this, DDSportsEvents.ResumeCounters);
	}

	protected virtual void OnDisable()
	{
		DDSportsEventManager.RemoveObserver(this, DDSportsEvents.HoldCounters);
		DDSportsEventManager.RemoveObserver(this, DDSportsEvents.ResumeCounters);
		_held = false;
	}

	private void Update()
	{
		if (!_started)
		{
			if (!CanStartUp())
			{
				return;
			}
			currentCount = GetCurrentCount();
			_started = true;
			StartUp();
		}
		if (!_held)
		{
			int count = GetCurrentCount();
			if (count != currentCount)
			{
				int oldCount = currentCount;
				currentCount = count;
				CountChanged(oldCount, count);
				if (count > oldCount)
				{
					GainedItems(count - oldCount);
				}
				else
				{
					LostItems(oldCount - count);
				}
			}
		}
		OnUpdate();
	}

	protected abstract int GetCurrentCount();

	protected virtual bool CanStartUp()
	{
		return true;
	}

	protected virtual void StartUp()
	{
	}

	protected virtual void CountChanged(int OldCount, int NewCount)
	{
	}

	protected virtual void GainedItems(int diff)
	{
	}

	protected virtual void LostItems(int diff)
	{
	}

	protected virtual void OnUpdate()
	{
	}

	/// <summary>An item on its way has landed.</summary>
	protected virtual void ItemAdded(int amount)
	{
		itemBuffer -= amount;
	}

	protected virtual void ResetBuffer()
	{
		itemBuffer = 0;
	}

	public void EventHappened(LorvaRel se)
	{
		if (se.EventName == DDSportsEvents.HoldCounters.ToString())
		{
			_held = true;
		}
		else if (se.EventName == DDSportsEvents.ResumeCounters.ToString())
		{
			_held = false;
		}
	}

	public string ObserverId()
	{
		return GetType().Name;
	}
}
