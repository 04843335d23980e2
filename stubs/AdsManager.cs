// Stands in for the ads service: each ad call prints what it was asked and shows no ad.
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    void Ask(string call)
    {
        MonoBehaviour.print("Ads: " + call);
    }

    public void LevelComplete() { Ask("LevelComplete"); }
    public void LevelFail() { Ask("LevelFail"); }
    public void LevelPause() { Ask("LevelPause"); }
    public void ShowBannerAtTop() { Ask("ShowBannerAtTop"); }
    public void ShowBannerAtTopCentre() { Ask("ShowBannerAtTopCentre"); }
    public void HideBanner() { Ask("HideBanner"); }
    public void nativeaddLarge() { Ask("nativeaddLarge"); }
    public void Nativealargedestroy() { Ask("Nativealargedestroy"); }
    public void ShowAppLovin() { Ask("ShowAppLovin"); }
}
