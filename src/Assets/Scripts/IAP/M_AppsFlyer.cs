/*
 * Keeps one instance alive across scene loads and reports each purchase it is given to AppsFlyer
 * as an af_purchase event, with content id, kind, revenue and a quantity of one.
 */
using System.Collections.Generic;
using UnityEngine;

// Sends purchase events to AppsFlyer (IapManager calls TrackRichEvent after a paid purchase).
public class M_AppsFlyer : MonoBehaviour
{
    private static M_AppsFlyer sInstance;

    public static M_AppsFlyer Instance
    {
        get { return sInstance; }
        private set { }
    }

    private void Awake()
    {
        // The first instance is kept; a later duplicate destroys only its own component and leaves
        // its GameObject in place.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    public void TrackRichEvent(string productId, string price, string kind)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_content_id", productId);
        eventValues.Add("af_content_type", kind);
        eventValues.Add("af_revenue", price);
        // The currency is always USD, whatever the price string holds.
        eventValues.Add("af_currency", "USD");
        eventValues.Add("af_quantity", "1");

        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }
}
