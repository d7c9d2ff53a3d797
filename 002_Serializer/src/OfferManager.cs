/*
 * Rotates through the offers in OfferData on a timer and tells listeners when the current offer
 * changes. Init subscribes to offer open, close and accept events and starts a once-per-second
 * loop. The loop compares Time.time with the start time saved under OfferData.Id and calls
 * CheckOfferState when that time has run out. CheckOfferState selects and saves an offer, then
 * raises OfferChanged, which OfferRotator uses to redraw. An open offer pauses the loop until it
 * is closed.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class OfferManager : SingletonBase<OfferManager>, ILorvaRelObserver
{
    bool checkTimeOnlyOnLoad;

    OfferBase activeOffer;

    /// <summary>
    /// Set while an offer is open and cleared when it closes; while it is true, the loop skips its
    /// time check.
    /// </summary>
    private bool holdCheck = false;

    public IEnumerator Init()
    {
        DDSportsEventManager.AddObserver(this, CalveViaOfferEvents.OfferOpened);
        DDSportsEventManager.AddObserver(this, CalveViaOfferEvents.OfferClosed);
        DDSportsEventManager.AddObserver(this, CalveViaOfferEvents.OfferAccepted);
        StartCoroutine(UpdateOfferStateConstantly());
        yield return null;
    }

    public OfferBase GetActiveOffer()
    {
        // The match is cached. If no offer has the saved id, the method returns null and searches
        // again on the next call.
        if(activeOffer == null)
        {
            foreach (OfferBase offer in SingletonBase<DDDatabase>.Instance.OfferData.ListOfOffers)
            {
                if (offer.Id == GameManager.Instance.GetString(DDDatabase.Instance.OfferData.Id))
                {
                    activeOffer = offer;
                }
            }
        }

        return activeOffer;
    }

    private IEnumerator UpdateOfferStateConstantly()
    {
        while(true)
        {
            yield return new WaitForSeconds(1);

            if (holdCheck)
                continue;
            
            // The OfferData.Id key holds two values, an int start time and a string offer id,
            // which GameManager keeps apart.
            var secondsSinceOfferStarted = (int)Time.time - SingletonBase<GameManager>.Instance.GetInt(SingletonBase<DDDatabase>.Instance.OfferData.Id);
            // Example: interval 3600, saved start 100, Time.time 3701 gives 3601 > 3600, so the
            // offer rotates. A negative difference, where the saved start is later than the
            // current Time.time, also counts as expired.
            if (secondsSinceOfferStarted > SingletonBase<DDDatabase>.Instance.OfferData.SecondsBetweenRotations || secondsSinceOfferStarted < 0)
            {
                CheckOfferState(SingletonBase<DDDatabase>.Instance.OfferData);
            }
        }
    }

    private void CheckOfferState(OfferData data)
    {
        var secondsSinceOfferStarted = (int)Time.time - SingletonBase<GameManager>.Instance.GetInt(SingletonBase<DDDatabase>.Instance.OfferData.Id);

        // With a null or empty list nothing is selected and no OfferChanged event is raised.
        if (data != null && data.ListOfOffers != null && data.ListOfOffers.Count > 0)
        {
            // No offer saved yet: shows the first offer and saves its id and start time.
            if (GameManager.Instance.GetString(DDDatabase.Instance.OfferData.Id) == "")
            {
                activeOffer = data.ListOfOffers[0];
                GameManager.Instance.SetString(SingletonBase<DDDatabase>.Instance.OfferData.Id, data.ListOfOffers[0].Id);
                GameManager.Instance.SetInt(SingletonBase<DDDatabase>.Instance.OfferData.Id, (int)Time.time);
            }
            else if ((secondsSinceOfferStarted > data.SecondsBetweenRotations || secondsSinceOfferStarted < 0))
            {
                // If the saved id is not in the list, the index stays -1, so the offer at index 0
                // is chosen next.
                int savedOfferIndex = -1;
                for (int i = 0; i < data.ListOfOffers.Count; i++)
                {
                    if (data.ListOfOffers[i].Id == GameManager.Instance.GetString(DDDatabase.Instance.OfferData.Id))
                    {
                        savedOfferIndex = i;
                        break;
                    }
                }

                // This wraps the rotation. Example: with 3 offers and saved index 2, the index
                // becomes -1 and the next offer is index 0.
                if (savedOfferIndex == (data.ListOfOffers.Count - 1))
                {
                    savedOfferIndex = -1;
                }

                activeOffer = data.ListOfOffers[savedOfferIndex + 1];
                GameManager.Instance.SetString(SingletonBase<DDDatabase>.Instance.OfferData.Id, data.ListOfOffers[savedOfferIndex + 1].Id);
                GameManager.Instance.SetInt(SingletonBase<DDDatabase>.Instance.OfferData.Id, (int)Time.time);
            }
            else
            {
                // The time has not run out yet, so only the cached offer is restored from the
                // saved id, and the start time is kept.
                foreach (OfferBase offer in data.ListOfOffers)
                {
                    if (offer.Id == GameManager.Instance.GetString(DDDatabase.Instance.OfferData.Id))
                    {
                        activeOffer = offer;
                    }
                }
            }

            // This is raised on every branch, so listeners also redraw when the offer is
            // unchanged.
            DDSportsEventManager.AddGenericEvent(CalveViaOfferEvents.OfferChanged);
        }
    }

    /// <summary>
    /// The rotation is held while an offer is open and goes on when it closes.
    /// </summary>
    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == CalveViaOfferEvents.OfferOpened.ToString())
        {
            holdCheck = true;
        }
        else if (se.EventName == CalveViaOfferEvents.OfferClosed.ToString())
        {
            holdCheck = false;
        }
        else if (se.EventName == CalveViaOfferEvents.OfferAccepted.ToString())
        {
            // Setting the start time to 0 makes the difference equal Time.time. The accepted offer
            // therefore rotates on the first tick after Time.time passes the interval.
            GameManager.Instance.SetInt(DDDatabase.Instance.OfferData.Id, 0);
        }
    }

    public string ObserverId()
    {
        return "OfferManager";
    }

}
