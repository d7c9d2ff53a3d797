/*
 * Stores a tournament player's ID and name on the icon object and can dim the icon. DimIcon halves
 * the red, green and blue of every SpriteRenderer on this object and its children and forces alpha
 * to 1, so each further call halves them again.
 */
using UnityEngine;

public class TournamentPlayerIcon : MonoBehaviour
{
    [SerializeField] private int _tournamentPlayerID;
    [SerializeField] private string _playerName;

    public int TournamentPlayerID
    {
        get
        {
            return _tournamentPlayerID;
        }
        set
        {
            _tournamentPlayerID = value;
        }
    }

    public string PlayerName
    {
        get
        {
            return _playerName;
        }
        set
        {
            _playerName = value;
        }
    }

    public void DimIcon()
    {
        // Darken sprite Colors
        SpriteRenderer[] sprites = this.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; i++)
        {
            Color color = sprites[i].color;
            sprites[i].color = new Color(color.r / 2, color.g / 2, color.b / 2, 1f);
        }
    }
}
