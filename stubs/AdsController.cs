// Stand-in for the ad service: shows no ad and prints that a large banner was asked for.
public class AdsController
{
    static AdsController instance = new AdsController();

    public static AdsController Instance() => instance;
    public void TryToShowLargeBanner() => UnityEngine.Debug.Log("AdsController: a large banner was asked for; no ad is shown");
}
