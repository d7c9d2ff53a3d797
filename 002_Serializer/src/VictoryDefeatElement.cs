/*
 * Base for win/loss elements: Start computes the result once, then the subclass's UpdateElement
 * applies it.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class VictoryDefeatElement : MonoBehaviour {
    protected enum MatchResult {Victory, Defeat};
    [SerializeField] protected PlayerType _player;

    protected MatchResult _matchResult;

    protected virtual void Start()
    {
        InitElement();
    }

    protected virtual void InitElement()
	{
		// Victory only when the pending result equals 1 and the element is for Player1; every
		// other case, including any Player2 element, is Defeat.
		_matchResult = SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult == 1 && _player == PlayerType.Player1 ?
							MatchResult.Victory : MatchResult.Defeat;

        UpdateElement();
	}

	protected abstract void UpdateElement();
		
}
