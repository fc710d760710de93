// Stand-in for the Appodeal ads SDK: the ad types given to initialize are loaded; show prints the
// ad; a rewarded video calls the listener's shown, finished and closed methods.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppodealAds.Unity.Common {
	public interface IRewardedVideoAdListener {
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed();
	}
}

namespace AppodealAds.Unity.Api {
	using AppodealAds.Unity.Common;

	public static class Appodeal {
		public const int INTERSTITIAL = 1;
		public const int SKIPPABLE_VIDEO = 2;
		public const int BANNER = 4;
		public const int BANNER_BOTTOM = 8;
		public const int REWARDED_VIDEO = 128;

		const int RewardAmount = 1;
		const string RewardName = "coins";

		static int loaded;
		static bool bannerShown;
		static IRewardedVideoAdListener rewardedListener;

		public static void disableLocationPermissionCheck() {
		}

		public static void initialize(string appKey, int adTypes) {
			loaded = adTypes;  // nothing to download here, so the asked types are ready at once
			EngineHost.Log("Ads: initialized (" + Names(adTypes) + ")");
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) {
			rewardedListener = listener;
		}

		public static bool isLoaded(int adTypes) {
			return (loaded & adTypes) == adTypes;
		}

		public static bool show(int adTypes) {
			return show(adTypes, "default");
		}

		public static bool show(int adTypes, string placement) {
			int needed = adTypes == BANNER_BOTTOM ? BANNER : adTypes;
			if (!isLoaded(needed)) {
				EngineHost.Log("Ads: " + Names(adTypes) + " not loaded (" + placement + ")");
				return false;
			}
			EngineHost.Log("Ads: showing " + Names(adTypes) + " (" + placement + ")");
			if (adTypes == BANNER_BOTTOM) bannerShown = true;
			// These callbacks run synchronously inside show, before it returns, whereas Appodeal
			// calls them later, as the video plays and is closed.
			if (adTypes == REWARDED_VIDEO && rewardedListener != null) {
				rewardedListener.onRewardedVideoShown();
				rewardedListener.onRewardedVideoFinished(RewardAmount, RewardName);
				rewardedListener.onRewardedVideoClosed();
			}
			return true;
		}

		public static void hide(int adTypes) {
			if ((adTypes & (BANNER | BANNER_BOTTOM)) != 0 && bannerShown) {
				bannerShown = false;
				EngineHost.Log("Ads: banner hidden");
			}
		}

		// For tests: nothing loaded, no banner, no listener.
		public static void Reset() {
			loaded = 0;
			bannerShown = false;
			rewardedListener = null;
		}

		static string Names(int adTypes) {
			List<string> names = new List<string>();
			if ((adTypes & INTERSTITIAL) != 0) names.Add("interstitial");
			if ((adTypes & SKIPPABLE_VIDEO) != 0) names.Add("skippable video");
			if ((adTypes & BANNER) != 0) names.Add("banner");
			if ((adTypes & BANNER_BOTTOM) != 0) names.Add("bottom banner");
			if ((adTypes & REWARDED_VIDEO) != 0) names.Add("rewarded video");
			return string.Join(", ", names);
		}
	}
}
