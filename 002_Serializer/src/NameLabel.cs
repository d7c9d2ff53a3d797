/*
 * Fills the attached Text once in Start, with the localized "you" string for Player1 or the stored
 * opponent name for Player2; any other player type leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameLabel : MonoBehaviour
{
    [SerializeField] private PlayerType _playerType = PlayerType.Player1;

    void Start()
    {
        switch(_playerType)
        {
            case PlayerType.Player1:
                GetComponent<Text>().text = SingletonBase<LocalizationManager>.Instance.GetString("you");
                break;
            case PlayerType.Player2:
                GetComponent<Text>().text = SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentName);
                break;
        }
    }
}
