/*
 * Shows the player's ticket count as count/max and animates gains. Callers record where new
 * tickets come from through TicketsAddedFrom or TicketsAddedFromMultiple. GainedItems then buffers
 * the gain and flies particles from those points, and each arrival adds one ticket to the text via
 * ItemAdded. With no recorded source, or on a loss, the text jumps straight to the current count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// handles the updates of the counter and the attraction of tickets.
/// </summary>
public class TicketCountUpdater : CountUpdater
{
	#region Variables::SerializedFields

	[SerializeField]
	private Text TicketText;

	[SerializeField]
	private Transform position;

	#endregion
	#region Variables::Private

	/// <summary>
	/// Starts at -1 so the first OnUpdate refreshes the text with the real maximum.
	/// </summary>
	[NonSerialized]
	private int lastMaxTicket = -1;

	/// <summary>
	/// NaN marks no single source and is tested with float.IsNaN, since NaN never equals itself;
	/// both source fields are static, so every instance shares them.
	/// </summary>
	private static Vector3 PositionTicketsAreComingFrom = new Vector3(float.NaN, float.NaN, float.NaN);
	private static List<Vector3> PositionListWhereTicketsAreComingFrom = new List<Vector3>();

	#endregion

	public static void TicketsAddedFrom(Vector3 position)
	{
		// Clearing the list lets this position win, because GainedItems prefers a non-empty list.
		PositionTicketsAreComingFrom = position;
		PositionListWhereTicketsAreComingFrom.Clear();
	}

	public static void TicketsAddedFromMultiple(Vector3 position)
	{
		// The single position is left as is; the list is used instead while it has entries.
		PositionListWhereTicketsAreComingFrom.Add(position);
	}

	protected override void CountChanged(int OldCount, int NewCount)
	{
	}

	protected override int GetCurrentCount()
	{
		return GameManager.Instance.PlayerData.tickets;
	}

	protected override void StartUp()
	{
		SetText(currentCount);
	}

	private void SetText(int amount)
	{
		TicketText.text = amount.ToString() + "/" + GameManager.Instance.PlayerData.MaxTickets;
	}

	protected override bool CanStartUp()
	{
		GameManager gameManager = GameManager.Instance;

		// GetCurrentCount and SetText both dereference PlayerData, so start-up waits until it
		// exists.
		if (gameManager != null && gameManager.PlayerData != null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    public void OnClickTickets()
    {
        // The dialog is offered only from game phase 5 on and never in the scene named Game.
        if( GameManager.Instance.PlayerData.gamePhase < 5 || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game" )
        {
            return;
        }

        TicketPackDialog dialog = DialogManager.Instance.GetDialog<TicketPackDialog>();
        dialog.Show();
    }

	protected override void OnUpdate()
	{
		if (lastMaxTicket != GameManager.Instance.PlayerData.MaxTickets)
		{
			lastMaxTicket = GameManager.Instance.PlayerData.MaxTickets;
			SetText(currentCount);
		}
	}

	#region Animation

	protected override void GainedItems(int diff)
	{
		QuareNex.SimpleTransformScaling(TicketText.transform, .5f, CurveOnChangeMore);
		if (float.IsNaN(PositionTicketsAreComingFrom.x) && PositionListWhereTicketsAreComingFrom.Count <= 0)
		{
			SetText(currentCount);
			QuareNex.SimpleTransformScaling(TicketText.transform, .5f, CurveOnChangeMore);
			return;
		}

		itemBuffer += diff;

		if (PositionListWhereTicketsAreComingFrom.Count <= 0)
		{
			ParticleGenerator.CreateParticleAttraction(itemImage.transform, PositionTicketsAreComingFrom, diff,
				delegate
				{
					ItemAdded(1);
				});
		}
		else
		{
			int sourceCount = PositionListWhereTicketsAreComingFrom.Count;
			int sourceIndex = 0;
			foreach (Vector3 position in PositionListWhereTicketsAreComingFrom)
			{
				// Splits diff across sources and hands the remainder to the first sources, e.g. 10
				// over 3 gives 4, 3 and 3, so every buffered ticket flies.
				int share = diff / sourceCount + (sourceIndex++ < diff % sourceCount ? 1 : 0);
				ParticleGenerator.CreateParticleAttraction(itemImage.transform, position, share,
					delegate
					{
						ItemAdded(1);
					});
			}
			PositionListWhereTicketsAreComingFrom.Clear();
		}
	}

	protected override void LostItems(int diff)
	{
		QuareNex.SimpleTransformScaling(TicketText.transform, .5f, CurveOnChangeLess);
		// A loss skips the particles: the text jumps to the new count and pending buffer and
		// sources are dropped.
		SetText(currentCount);
		ResetBuffer();
	}

	#endregion
	#region Helper

	protected override void ResetBuffer()
	{
		base.ResetBuffer();
		PositionTicketsAreComingFrom = new Vector3(float.NaN, float.NaN, float.NaN);
		PositionListWhereTicketsAreComingFrom.Clear();
	}

	protected override void ItemAdded(int amount)
	{
		base.ItemAdded(amount);
		// Shows the count minus tickets still buffered; once the buffer is used up the recorded
		// sources are cleared.
		SetText(currentCount - itemBuffer);
		QuareNex.SimpleTransformScaling(itemImage.transform, 0.2f, CurveOnChangeMore);
		if (itemBuffer <= 0)
		{
			ResetBuffer();
		}
	}

	#endregion
}
