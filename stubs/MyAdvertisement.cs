// Stand-in for the game's advertising service (not rebuilt): there is no ad network here, so there
// is never an ad to show.
using UnityEngine;

public static class MyAdvertisement
{
    public static bool isAd() { return false; }

    public static void ExitGame() { Application.Quit(); }
}
