// Stand-in for the AdMob SDK (namespace GoogleMobileAds.Api): no ad is fetched. Loading marks the
// ad loaded; showing it prints its ad unit ID on standard output, then the viewer closes it. Destroy releases it.
using System;

namespace GoogleMobileAds.Api {

public class AdRequest {
	public class Builder {
		public AdRequest Build() { return new AdRequest(); }
	}
}

public class InterstitialAd {
	readonly string adUnitId;
	bool loaded;
	public event EventHandler<EventArgs> OnAdClosed;

	public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
	public void LoadAd(AdRequest request) { loaded = true; }
	public bool IsLoaded() { return loaded; }
	public void Destroy() { loaded = false; }
	public void Show() {
		Console.WriteLine("interstitial ad: " + adUnitId);
		loaded = false;
		OnAdClosed?.Invoke(this, EventArgs.Empty);
	}
}
}
