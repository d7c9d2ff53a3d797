/*
 * Fills a vertical layout with one instantiated row per leaderboard entry and sizes the container
 * to fit them. The local player's season rank points are added as an extra entry and the list is
 * sorted. The last entry is dropped before any rows are built. The placement text shows the
 * player's row number, or a dash when the player sorted last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUI : MonoBehaviour
{
    [SerializeField]
    private Text LeaderboardName;
    [SerializeField]
    private LeaderboardUIItem ItemTemplate;
    [SerializeField]
    private VerticalLayoutGroup Container;

    [SerializeField]
    private Text You;
    [SerializeField]
    private Text YourScore;
    [SerializeField]
    private Text YourPlacement;
    private List<LeaderboardUIItem> Items;

    public void CreateTop20List(List<LeaderboardItemData> listOfItems)
    {
        if (Items == null)
        {
            Items = new List<LeaderboardUIItem>();
        }
        else if (Items.Count > 0)
        {
            ClearItems();
        }
        int score = SingletonBase<TournamentRankManager>.Instance.GetSeasonRankPoints();
        LeaderboardName.text = SingletonBase<LocalizationManager>.Instance.GetString("leaderboard_name");
        You.text = SingletonBase<LocalizationManager>.Instance.GetString("you");
        YourScore.text = score.ToString();
        LeaderboardItemData temp = new LeaderboardItemData(You.text, score, true);

        // The caller's list is changed in place: it gains the player entry and loses whichever
        // entry sorts last.
        listOfItems.Add(temp);
        listOfItems.Sort();

        if (listOfItems[listOfItems.Count - 1].isPlayer)
        {
            YourPlacement.text = "-";
        }
        listOfItems.RemoveAt(listOfItems.Count - 1);

        // Height is top padding plus each row's height and spacing, minus the spacing after the
        // last row, plus bottom padding; e.g. three 50-unit rows, spacing 10, padding 5 and 5 give
        // 5+180-10+5 = 180.
        float height = 0;

        height += Container.padding.top;
        int i = 1;
        foreach (LeaderboardItemData item in listOfItems)
        {
            LeaderboardUIItem go = Instantiate(ItemTemplate.gameObject).GetComponent<LeaderboardUIItem>();
            go.transform.SetParent(Container.transform);
            go.SetTexts(i.ToString() + ".", item.name, item.score.ToString(), item.isPlayer);
            height += go.GetComponent<RectTransform>().rect.height;
            height += Container.spacing;
            Items.Add(go);
            if (item.isPlayer)
            {
                YourPlacement.text = i.ToString() + ".";
            }
            i++;
            // z is reset to 0 after parenting so the row lies on the container's plane.
            Vector3 pos = go.transform.localPosition;
            pos.z = 0;
            go.transform.localPosition = pos;
        }
        height -= Container.spacing;
        height += Container.padding.bottom;

        Container.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
    }

    public void CreateList(List<LeaderboardItemData> listOfItems)
    {
        CreateTop20List(listOfItems);
    }

    private void ClearItems()
    {
        if (Items != null)
        {
            foreach (LeaderboardUIItem item in Items)
            {
                Destroy(item.gameObject);
            }
            Items.Clear();
        }
        else
        {
            Items = new List<LeaderboardUIItem>();
        }
    }
}
