using UnityEngine;

/// <summary>
/// The game's ad front: interstitials and more-apps pages by location go to the interstitial
/// network, rewarded videos by zone id to the video network. A finished video goes to the open
/// watch-video popup.
/// </summary>
public static class Ads_Script {

	public static bool hasCachedInterstitial(string location){
		return InterstitialAds.HasCached(location);
	}

	public static void cacheInterstitial(string location){
		InterstitialAds.Cache(location);
	}

	public static void showInterstitial(string location){
		InterstitialAds.Show(location);
	}

	public static bool hasCachedMoreApps(string location){
		return InterstitialAds.HasCached("moreApps_" + location);
	}

	public static void cacheMoreApps(string location){
		InterstitialAds.Cache("moreApps_" + location);
	}

	public static void showMoreApps(string location){
		InterstitialAds.Show("moreApps_" + location);
	}

	public static bool IsVideoAvailable(string zoneId){
		return VideoAds.IsAvailable(zoneId);
	}

	public static void ShowVideoAd(string zoneId){
		VideoAds.Show(zoneId, VideoFinished);
	}

	static void VideoFinished(bool shown){
		foreach(Object popup in Object.FindObjectsOfType(typeof(WatchVideoAd_Script))){
			((WatchVideoAd_Script)popup).VideoAdFinished(shown);
		}
	}
}
