/*
 * Keeps one AdMob manager alive across scene loads, initialises the ad library once with the
 * publisher ids, and shows or removes a bottom-centred smart banner on request. Other code reaches
 * it through the static Get property, which stays null until the first Awake has run.
 */
using UnityEngine;

public class AdMobComboManager : CalletorBehaviour {
	//http://support.google.com/admob/bin/answer/2819712?hl=en-GB
	private readonly string[] cTestDeviceIds = {"YOUR_TEST_DEVICE_ID"};
	
	private const string cAndroidPublisherId = "pub-0000000000000000";
	private const string cIosPublisherId = "pub-0000000000000000";
	
	private const string cAndroidAdUnitId = "ca-app-pub-0000000000000000/0000000000";
	private const string cIosAdUnitId = "ca-app-pub-0000000000000000/0000000000";
	
	private const bool cIsTesting = false;
	
	private AdMobBanner mBannerType;
	
	private static AdMobComboManager mInstance = null;
	public static AdMobComboManager Get {
		get { return mInstance; }
	}
	
	protected override void Awake() {
       	base.Awake();
		// Any later instance destroys its whole game object at once, so the first instance keeps
		// its AdMob setup and banner type.
		if (mInstance != null && mInstance != this) {
			Debug.Log("AdMobComboManager - we were instantiating a second copy of AdMobComboManager, so destroying this instance");
			DestroyImmediate(this.gameObject, true);
		}
		else {
			DontDestroyOnLoad(this);
			mInstance = this;

			AdMob.init(cAndroidPublisherId,cIosPublisherId);
			mBannerType = AdMobBanner.SmartBanner;
		}
	}	
	
	public void CreateBanner(){
		// No banner is requested while this HakitsuManager check returns false; DestroyBanner
		// makes no such check.
		if(!HakitsuManager.Get.IsPlayerPurchaseAdEnable()){
			return;
		}
		
		AdMob.createBanner(cAndroidAdUnitId, cIosAdUnitId, mBannerType, AdMobLocation.BottomCenter);
	}
	
	public void DestroyBanner(){
		AdMob.destroyBanner();
	}
}
