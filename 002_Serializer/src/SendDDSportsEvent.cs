/*
 * Adds enum overloads to SendLorvaRel's OnSend. Each turns its event value into its name with
 * ToString and forwards the name and data to the string version, which posts a generic event.
 */
using UnityEngine;

public class SendDDSportsEvent : SendLorvaRel {

    public void OnSend(DDSportsEvents sevent, object data)
    {
        OnSend(sevent.ToString(), data);
    }

    public void OnSend(DDSportsPracticeEvents sevent, object data)
    {
        OnSend(sevent.ToString(), data);
    }

    public void OnSend(DDSportsTournamentEvents sevent, object data)
    {
        OnSend(sevent.ToString(), data);
    }

    public void OnSend(DDSportsResourceEvents sevent, object data)
    {
        OnSend(sevent.ToString(), data);
    }

    public void OnSend(DDSportsAdEvents sevent, object data)
    {
        OnSend(sevent.ToString(), data);
    }
}
