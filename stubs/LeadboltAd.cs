// Stand-in for the Leadbolt ad service: it shows no ad and logs one line.
public static class LeadboltAd
{
    public static void loadDisplayAd() => UnityEngine.Debug.Log("LeadboltAd: display ad requested (stand-in: no ad is shown)");
}
