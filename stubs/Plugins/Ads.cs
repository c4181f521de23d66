// Stand-ins for the ad and analytics plug-ins: AdBuddiz (AdBuddizBinding, AdBuddizManager's events),
// Chartboost (ChartboostManager's events), MoPub (banner placement) and Flurry (event log). Nothing
// is shown: each show is logged and raises its shown, then its closed event at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdBuddizManager
{
	public static event Action<string> didFailToShowAd;
	public static event Action didShowAd, didClick, didHideAd;
	internal static void Reset() { didFailToShowAd = null; didShowAd = didClick = didHideAd = null; AdBuddizBinding.ready = AdBuddizBinding.cached = false; }
	internal static void Failed(string m) => PluginEvents.Raise(didFailToShowAd, m);
	internal static void Shown() { PluginEvents.Raise(didShowAd); PluginEvents.Raise(didHideAd); }
}

public static class AdBuddizBinding
{
	internal static bool ready, cached;
	public static void init() { ready = true; }
	public static void cacheAds() { cached = ready; }

	public static void showAd()
	{
		if (!cached) { AdBuddizManager.Failed("no ad cached"); return; }
		Debug.Log("AdBuddiz: ad shown");
		AdBuddizManager.Shown();
	}
}

public static class ChartboostManager
{
	public static event Action<string> didCloseInterstitialEvent;
	internal static void Reset() { didCloseInterstitialEvent = null; MoPub.positions.Clear(); }
	internal static void Closed(string location) => PluginEvents.Raise(didCloseInterstitialEvent, location);
}

public static class Chartboost
{
	public static void ShowInterstitial()
	{
		Debug.Log("Chartboost: interstitial shown");
		ChartboostManager.Closed("Default");
	}

	public static void ShowMoreApps() { Debug.Log("Chartboost: more apps shown"); }
	public static void InterstitialOpened() { Debug.Log("Chartboost: interstitial opened"); }
}

public enum MoPubPosType { BottomRight }

public static class MoPub
{
	public const int BannerWidth = 320, BannerHeight = 50;
	// Where each banner is, in screen pixels from the top-left corner, as MoPub places banners.
	public static readonly Dictionary<int, Vector2> positions = new Dictionary<int, Vector2>();

	public static void Reposition(int bannerId, int x, int y) { positions[bannerId] = new Vector2(x, y); }

	// The banner's corner for a bottom-right placement at the anchor, as the camera shows the anchor.
	public static int GetPlacementCoordX(MoPubPosType pos, Transform anchor, Camera cam) =>
		Mathf.RoundToInt(cam.WorldToScreenPoint(anchor.position).x) - BannerWidth;

	public static int GetPlacementCoordY(MoPubPosType pos, Transform anchor, Camera cam) =>
		Screen.height - Mathf.RoundToInt(cam.WorldToScreenPoint(anchor.position).y) - BannerHeight;
}

public static class Flurry
{
	public static void LogEvent(string name) { Debug.Log("Flurry: " + name); }
}
