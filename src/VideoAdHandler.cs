/*
 * Shows a rewarded ad and runs the caller's callback when the helper reports completion. Only one
 * callback is kept, so a later call replaces it. The ad service is initialised again after each
 * video.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdHandler : MonoBehaviour
{
    public static VideoAdHandler instance;
    Action callBack;

    void OnEnable()
    {
        instance = this;
    }

    void Start()
    {
        Advertisement.Initialize(vg_interstitial.unityAdsid, false);
    }

    public void ShowAdvertisement(Action cb)
    {
        callBack = cb;
        UnityAdsHelper.ShowAd(null, OnVideoCompleted);
    }

    void OnVideoCompleted()
    {
        callBack();
        Advertisement.Initialize(vg_interstitial.unityAdsid, false);
    }
}
