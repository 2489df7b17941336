// Stand-in for the AdMob plug-in, not the plug-in: it loads and shows nothing.
public class AdmobAd {
    static readonly AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance() => instance;

    public void ShowInterstitialAd() { }

    public void LoadInterstitialAd(bool autoShow) { }
}
