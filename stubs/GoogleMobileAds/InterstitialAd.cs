// Stand-in for the Google Mobile Ads plug-in: a blank interstitial that loads at once; showing it
// prints a line and closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { loaded = false; }

		public void Show()
		{
			if (!loaded) return;
			Debug.Log("[ad] interstitial " + adUnitId + " shown");
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
