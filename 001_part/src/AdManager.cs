using System;
using UnityEngine;
using GoogleMobileAds.Api;
/// <summary>
/// Static wrapper over one shared banner and one shared interstitial. Each request builds a new ad
/// and replaces the static reference.
/// </summary>
public class AdManager : MonoBehaviour
{
	
	private static bool isBanner = false;
	private static bool isIntersticial;
	private static bool bannercomplete;

	private static BannerView bannerView;
	private static InterstitialAd interstitial;
	
	/// <summary>
	/// SetBanner and SetIntersticial only flip the two flags, and always leave exactly one of them
	/// true.
	/// </summary>
	public static void SetBanner(){
		isBanner    = true;
		isIntersticial = false; //TODOS FALSE 
	}

	public static void SetIntersticial(){
		isBanner    = false;
		isIntersticial = true; //ESTE TRUE
	}

	/// <summary>
	/// This is the only path that sets bannercomplete, so only banners shown from here are hidden
	/// and destroyed by DeleteBanner.
	/// </summary>
	public static void ShowBanner(){
		AdManager adMan = new AdManager();// instancia script 
		adMan.RequestBanner();//metodo global load banner
		bannerView.Show();
		bannercomplete = true;
	}

	/// <summary>
	/// Shows a banner like ShowBanner but leaves bannercomplete untouched, so DeleteBanner and
	/// haveBanner ignore this banner.
	/// </summary>
	public static void ShowBannerEscene(){
		AdManager adMan = new AdManager();// instancia script 
		adMan.RequestBanner();//metodo global load banner
		bannerView.Show();
		
	}

	/// <summary>
	/// Starts loading a banner but keeps it hidden until a later Show.
	/// </summary>
	public static void RequestBannerAd(){
		AdManager adMan = new AdManager();
		adMan.RequestBanner();
		bannerView.Hide();
	}

	public static void RequestInterstitialAd(){
		AdManager adMan = new AdManager();
		adMan.RequestInterstitial();
	}

	
	/// <summary>
	/// The first call creates and requests an interstitial and shows it once it has loaded. Later
	/// calls show the one requested when the last was closed.
	/// </summary>
	public static void ShowInterstitialAd(){
		if (interstitial == null)
		{
			AdManager adMan = new AdManager();
			adMan.RequestInterstitial();
			interstitial.AdLoaded += (sender, args) => ((InterstitialAd)sender).Show();
			if (interstitial.IsLoaded())
				interstitial.Show();
		}
		else{
			interstitial.Show();
		}
	}

	/// <summary>
	/// Hides and destroys only when a ShowBanner banner is up. The flag ends false either way.
	/// </summary>
	public static void DeleteBanner(){
		if (bannercomplete)
		{
			bannerView.Hide();
			bannerView.Destroy();
			bannercomplete = false;
		}

		bannercomplete = false;
	}

	public static void DeleteIntersticial(){
	}

	/// <summary>
	/// Destroys without checking the flag, so a new request is needed before the banner can show
	/// again.
	/// </summary>
	public static void HideBanner(){
		bannerView.Hide();
		bannerView.Destroy();
		bannercomplete = false;
		Debug.Log("Desde Admanager HideBanner");
	}

	public static bool haveBanner(){
		return bannercomplete;
	}

	/// <summary>
	/// Each call destroys the previous BannerView and creates a new one in the static.
	/// </summary>
	private void RequestBanner()
	{
	    string adUnitId = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
		
		if (bannerView != null)
			bannerView.Destroy();

		// Create a smart banner at the top of the screen.
			bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
			// Register for ad events.
			bannerView.AdLoaded += HandleAdLoaded;
			bannerView.AdFailedToLoad += HandleAdFailedToLoad;
			bannerView.AdOpened += HandleAdOpened;
			bannerView.AdClosing += HandleAdClosing;
			bannerView.AdClosed += HandleAdClosed;
			bannerView.AdLeftApplication += HandleAdLeftApplication;

			// Load a banner ad.
			bannerView.LoadAd(createAdRequest());
		
	}

	private void RequestInterstitial()
	{
	    string adUnitId = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";

		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}
	// Returns an ad request with custom ad targeting.
	private AdRequest createAdRequest()
	{
		// Shared by banner and interstitial requests: test devices, a keyword, targeting values
		// and a background colour extra.
		return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("0123456789ABCDEF0123456789ABCDEF").AddKeyword("game").SetGender(Gender.Male).SetBirthday(new DateTime(1985, 1, 1)).TagForChildDirectedTreatment(false).AddExtra("color_bg", "9B30FF").Build();
	}
	/// <summary>
	/// Shows only once loading has finished, and otherwise just logs.
	/// </summary>
	private void ShowInterstitial()
	{
		if (interstitial.IsLoaded())
		{
		  interstitial.Show();
		}else{
		  print("Interstitial is not ready yet.");
		}
	}
	#region banner callback handlers

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}

	#endregion

	#region interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
		// A shown ad is used up: the next one loads for the next call.
		RequestInterstitial();
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion
}
