using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily tickets button of the main menu: it spawns one ticket for each ticket the player has
/// not claimed yet, and a tap on a ticket claims it.
/// </summary>
public class DailyTicketScript : MonoBehaviour
{
	[SerializeField]
	private Button _ticketPrefab;
	[SerializeField]
	private float _spawnInterval = 0.3f;

	public void StartTicketSpawning()
	{
		StartCoroutine(SpawnRoutine());
	}

	private IEnumerator SpawnRoutine()
	{
		int tickets = SingletonBase<GameManager>.Instance.PlayerData.UnclaimedTickets;
		for (int i = 0; i < tickets; i++)
		{
			Button ticket = Instantiate(_ticketPrefab, transform);
			ticket.onClick.AddListener(() => ClaimTicket(ticket));
			yield return new WaitForSeconds(_spawnInterval);
		}
	}

	private void ClaimTicket(Button ticket)
	{
		GameManager gameManager = SingletonBase<GameManager>.Instance;
		gameManager.PlayerData.UnclaimedTickets--;
		gameManager.PlayerData.tickets++;
		gameManager.SaveGame();
		Destroy(ticket.gameObject);
	}
}
