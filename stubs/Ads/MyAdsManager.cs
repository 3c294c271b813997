// Stand-in for the game's ad service (MyAdsManager): a plain stand-in that prints each ad asked
// for and remembers the last.
using System;

public enum MyAdsTypes { BANNER, INTERSTITIAL }

public class MyAdsManager
{
    public static readonly MyAdsManager Instance = new MyAdsManager();
    public MyAdsTypes lastType;
    public string lastPlacement;

    public void ShowAd(MyAdsTypes type, string placement)
    {
        lastType = type;
        lastPlacement = placement;
        Console.WriteLine("ad: " + type + " " + placement);
    }
}
