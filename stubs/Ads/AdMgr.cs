// Stand-in for the ad SDK's manager: shows nothing, prints a line, and calls the callback at once.
using System;

public class AdMgr
{
    private static AdMgr _instance;

    public static AdMgr Instance
    {
        get { return _instance ?? (_instance = new AdMgr()); }
    }

    public void ShowBannerAd()
    {
        Console.WriteLine("Ad: banner");
    }

    public void ShowInterAd(Action onClose)
    {
        Console.WriteLine("Ad: interstitial");
        if (onClose != null)
        {
            onClose();
        }
    }
}
