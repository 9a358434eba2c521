// PLACEHOLDER: ads surface.
using System;
namespace GoogleMobileAds.Api {
  public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }   // read
  public enum Gender { Male = 1 }
  public enum AdPosition { Top = 0 }
  public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
  public class AdRequest {
    public class Builder {                                   // new AdRequest.Builder().AddTestDevice(..).AddTestDevice(..).AddKeyword(..)
      public Builder AddTestDevice(string deviceId) => this;   //   .SetGender(Gender.Male).SetBirthday(new DateTime(1985,1,1))
      public Builder AddKeyword(string keyword) => this;       //   .TagForChildDirectedTreatment(false).AddExtra("color_bg","9B30FF").Build()
      public Builder SetGender(Gender gender) => this;
      public Builder SetBirthday(DateTime birthday) => this;
      public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;
      public Builder AddExtra(string key, string value) => this;
      public AdRequest Build() => new AdRequest();
    }
  }
  // handlers are methods (object sender, EventArgs args) / (object sender, AdFailedToLoadEventArgs args): EventHandler<EventArgs> or EventHandler both fit.
  public class BannerView {
    public BannerView(string adUnitId, AdSize adSize, AdPosition position) {}
    public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
    public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
    public void LoadAd(AdRequest request) {}
    public void Show() {} public void Hide() {} public void Destroy() {}
  }
  public class InterstitialAd {
    public InterstitialAd(string adUnitId) {}
    public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
    public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
    public void LoadAd(AdRequest request) {}
    public bool IsLoaded() => false;                         // used in if()
    public void Show() {}
  }
}
