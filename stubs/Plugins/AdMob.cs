// Stand-in for the AdMob plug-in: AdMob, AdMobBanner and AdMobLocation; no ad is ever shown.
public enum AdMobBanner
{
    SmartBanner
}

public enum AdMobLocation
{
    BottomCenter
}

public static class AdMob
{
    public static void init(string androidPublisherId, string iosPublisherId)
    {
    }

    public static void createBanner(string androidAdUnitId, string iosAdUnitId, AdMobBanner bannerType, AdMobLocation location)
    {
    }

    public static void destroyBanner()
    {
    }
}
