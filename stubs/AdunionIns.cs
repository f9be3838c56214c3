// Stand-in for the Adunion ad SDK: no ads are shown; each call prints what it would show or close.
using System;

public class AdunionIns
{
    static AdunionIns instance;

    public static AdunionIns Instance { get { return instance ??= new AdunionIns(); } }

    public void InitAdunionInsCs() { Console.WriteLine("Ad: init"); }
    public void ShowBannerAdCs(int position) { Console.WriteLine("Ad: show banner at " + position); }
    public void ShowFullScreenAdCs(string place) { Console.WriteLine("Ad: show full-screen ad for " + place); }
    public void CloseBannerAdCs() { Console.WriteLine("Ad: close banner"); }
    public void DestroyAdsCs() { Console.WriteLine("Ad: destroy ads"); }
}
