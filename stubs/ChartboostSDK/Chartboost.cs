// Stand-in for the Chartboost plug-in: a request fills when ADS_FILL names its kind (rewarded, interstitial).
using System;
using System.Collections.Generic;
using GoogleMobileAds;
using UnityEngine;

namespace ChartboostSDK {

	/// <summary>
	/// A named place in the game where an ad may show.
	/// </summary>
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
		public static readonly CBLocation GameScreen = new CBLocation("Game Screen");
		public static readonly CBLocation GameOver = new CBLocation("Game Over");
		private readonly string name;

		private CBLocation (string name) {
			this.name = name;
		}

		public override string ToString () {
			return name;
		}
	}

	public enum CBImpressionError {
		NoAdFound
	}

	/// <summary>
	/// Caches and shows ads by location. Requests, and shows of an ad that is not cached, are
	/// answered at the object's next Update, as the network would answer later. A cached ad that
	/// shouldDisplay allows is displayed, in place of a screen a line "ad Chartboost ...", and
	/// closed at once.
	/// </summary>
	public class Chartboost : MonoBehaviour {
		private static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
		private static readonly HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation>();
		private static readonly List<Action> answers = new List<Action>();

		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo;

		void Awake () {
			DontDestroyOnLoad(gameObject);
		}

		void Update () {
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action answer in due) {
				answer();
			}
		}

		public static bool hasInterstitial (CBLocation location) {
			return interstitials.Contains(location);
		}

		public static bool hasRewardedVideo (CBLocation location) {
			return rewardedVideos.Contains(location);
		}

		public static void cacheInterstitial (CBLocation location) {
			answers.Add(() => {
				if (AdFill.Has("interstitial")) {
					interstitials.Add(location);
					didCacheInterstitial?.Invoke(location);
				} else {
					didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
				}
			});
		}

		public static void cacheRewardedVideo (CBLocation location) {
			answers.Add(() => {
				if (AdFill.Has("rewarded")) {
					rewardedVideos.Add(location);
					didCacheRewardedVideo?.Invoke(location);
				} else {
					didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
				}
			});
		}

		public static void showInterstitial (CBLocation location) {
			if (!interstitials.Contains(location)) {
				answers.Add(() => didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound));
			} else if (shouldDisplayInterstitial == null || shouldDisplayInterstitial(location)) {
				interstitials.Remove(location);
				Console.WriteLine("ad Chartboost interstitial at " + location);
				didDisplayInterstitial?.Invoke(location);
				didDismissInterstitial?.Invoke(location);
			}
		}

		public static void showRewardedVideo (CBLocation location) {
			if (!rewardedVideos.Contains(location)) {
				answers.Add(() => didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound));
			} else if (shouldDisplayRewardedVideo == null || shouldDisplayRewardedVideo(location)) {
				rewardedVideos.Remove(location);
				Console.WriteLine("ad Chartboost rewarded video at " + location);
				didDisplayRewardedVideo?.Invoke(location);
				didCompleteRewardedVideo?.Invoke(location, 1);
				didDismissRewardedVideo?.Invoke(location);
			}
		}
	}
}
