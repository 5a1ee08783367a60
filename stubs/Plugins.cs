// Stand-ins for the smaller plugins the scripts call (analytics, push, Google+ buttons, Chartboost, Standard Assets water): each logs what it would do.
using UnityEngine;

public class Analytics
{
    public static Analytics gua = new Analytics();

    public void sendEventHit(string category, string action)
    {
        Debug.Log("[analytics] event hit: " + category + ", " + action);
    }
}

public static class PushNotificator
{
    public static void setPushTag(string key, string value)
    {
        Debug.Log("[push] tag " + key + " = " + value);
    }
}

public class PlusButtonsAPIExample : MonoBehaviour
{
    public static PlusButtonsAPIExample mee;

    void Awake()
    {
        mee = this;
    }

    public void HideButtons()
    {
        Debug.Log("[plusbuttons] HideButtons");
    }
}

// Sits on the gameConfigs object and receives its SendMessage("showInterstitial").
public class Chartboost : MonoBehaviour
{
    void showInterstitial()
    {
        Debug.Log("[chartboost] showing an interstitial");
    }
}

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour
    {
    }
}

namespace p31.rest
{
}
