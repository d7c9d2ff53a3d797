using System;
public class LeaderboardItemData : IComparable<LeaderboardItemData>
{
    public string name;
    public int score;
    public bool isPlayer;

    public LeaderboardItemData()
    {
        name = "TestName";
        score = 0;
        isPlayer = false;
    }

    public LeaderboardItemData(string name, int score, bool player)
    {
        this.name = name;
        this.score = score;
        this.isPlayer = player;
    }

    /// <summary>
    /// Higher scores sort first. On equal scores the player comes before opponents. A null other
    /// counts as smaller, so nulls sort first.
    /// </summary>
    public int CompareTo(LeaderboardItemData other)
    {
        if (other == null) return 1;

        //Bigger score means smaller position
        if (this.score > other.score)
        {
            return -1;
        }
        else if (this.score < other.score)
        {
            return 1;
        }
        else //if the scores are the same, player should be the first one in the list, so is the smaller position
        {
            if (this.isPlayer && other.isPlayer)
            {
                return 0;
            }

            else if (this.isPlayer && !other.isPlayer)
            {
                return -1;
            }

            else if (!this.isPlayer && other.isPlayer)
            {
                return 1;
            }
        }

        return 0;
    }
}
