// Stand-in for the Google Mobile Ads (AdMob) plug-in: a load fills when ADS_FILL names admob.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {

		public class Builder {
			public AdRequest Build () {
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
	}

	public class BannerView {
	}

	/// <summary>
	/// A full-screen ad. A loaded ad shows at once, in place of a screen a line "ad AdMob
	/// interstitial", and closes.
	/// </summary>
	public class InterstitialAd {
		private bool loaded;
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd (string adUnitId) {
		}

		public void LoadAd (AdRequest request) {
			loaded = AdFill.Has("admob");
			if (loaded) {
				AdLoaded?.Invoke(this, EventArgs.Empty);
			} else {
				AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
			}
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			if (!loaded) {
				return;
			}
			loaded = false;
			Console.WriteLine("ad AdMob interstitial");
			AdOpened?.Invoke(this, EventArgs.Empty);
			AdClosing?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy () {
			loaded = false;
		}
	}
}
