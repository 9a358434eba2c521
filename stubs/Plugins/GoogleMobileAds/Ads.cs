// Plain stand-in of the Google Mobile Ads service (not the service itself), written from what AdManager calls.
// No ad is fetched or drawn: a banner or interstitial is state. LoadAd loads at once and raises AdLoaded;
// a banner shows and hides; an interstitial shows once loaded (AdOpened) and the host's Close() stands for the
// user closing it (AdClosing, AdClosed); Destroy ends a banner for good. BannerView.All and InterstitialAd.All list
// the ads made since the last Engine.Reset, newest last, for the host to see what is on screen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
	public enum Gender { Male = 1 }
	public enum AdPosition { Top = 0 }
	public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }

	/// <summary>The targeting of a request is not used: no ad is fetched.</summary>
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;
			public Builder AddKeyword(string keyword) => this;
			public Builder SetGender(Gender gender) => this;
			public Builder SetBirthday(DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;
			public Builder AddExtra(string key, string value) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	static class AdRegistry
	{
		internal static readonly List<BannerView> banners = new List<BannerView>();
		internal static readonly List<InterstitialAd> interstitials = new List<InterstitialAd>();
		static AdRegistry() { Engine.Resetting += () => { banners.Clear(); interstitials.Clear(); }; }
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			IsShown = true;
			AdRegistry.banners.Add(this);
		}

		public static IReadOnlyList<BannerView> All => AdRegistry.banners;
		public bool IsLoaded { get; private set; }
		/// <summary>Visible (a new banner is visible until hidden).</summary>
		public bool IsShown { get; private set; }
		public bool IsDestroyed { get; private set; }
		/// <summary>Drawn on screen: loaded, shown and not destroyed.</summary>
		public bool OnScreen => IsLoaded && IsShown && !IsDestroyed;

		public void LoadAd(AdRequest request)
		{
			if (IsDestroyed) return;
			IsLoaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}
		public void Show() { if (!IsDestroyed) IsShown = true; }
		public void Hide() { IsShown = false; }
		public void Destroy() { IsShown = false; IsDestroyed = true; }
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			AdRegistry.interstitials.Add(this);
		}

		public static IReadOnlyList<InterstitialAd> All => AdRegistry.interstitials;
		/// <summary>Covering the screen: shown and not yet closed.</summary>
		public bool IsShown { get; private set; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}
		public bool IsLoaded() => loaded;

		/// <summary>Shows a loaded ad once (an ad is used up by showing it); otherwise does nothing.</summary>
		public void Show()
		{
			if (!loaded || IsShown) return;
			loaded = false;
			IsShown = true;
			AdOpened?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Host side: the user closes the shown ad.</summary>
		public void Close()
		{
			if (!IsShown) return;
			AdClosing?.Invoke(this, EventArgs.Empty);
			IsShown = false;
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
