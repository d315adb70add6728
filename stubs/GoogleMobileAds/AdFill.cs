// Part of the ad network stand-ins: no ad network can be reached here, so the environment says which ads fill.
using System;

namespace GoogleMobileAds {

	/// <summary>
	/// Reads ADS_FILL, a comma list of the ad kinds that fill: rewarded, interstitial, admob.
	/// </summary>
	internal static class AdFill {
		internal static bool Has (string kind) {
			return Array.IndexOf((Environment.GetEnvironmentVariable("ADS_FILL") ?? "").Split(','), kind) >= 0;
		}
	}
}
