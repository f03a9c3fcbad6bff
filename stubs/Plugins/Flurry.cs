// Stand-in for the Flurry Android analytics plug-in: off a device nothing is recorded or sent.
using System.Collections.Generic;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool enableTestAds)
    {
    }

    public static void setUserID(string userId)
    {
    }

    public static void setAge(int age)
    {
    }

    public static void logEvent(string eventName, bool isTimed)
    {
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
    }

    public static void endTimedEvent(string eventName)
    {
    }
}
