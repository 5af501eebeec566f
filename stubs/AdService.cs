// Stand-in for the ad service on the object tagged "adsObject": it prints each request that the
// game's managers send it and shows no ad.
using System;
using UnityEngine;

public class AdService : MonoBehaviour
{
    void CacheInterstitialNew()
    {
        Console.WriteLine("ad request: CacheInterstitialNew");
    }

    void ShowAdmobInterstitial()
    {
        Console.WriteLine("ad request: ShowAdmobInterstitial");
    }

    void ShowAdsLevelComplete()
    {
        Console.WriteLine("ad request: ShowAdsLevelComplete");
    }

    void ShowAdsGameOver()
    {
        Console.WriteLine("ad request: ShowAdsGameOver");
    }
}
