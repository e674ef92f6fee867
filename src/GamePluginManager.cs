/*
 * Wraps the Android store, sharing, ad, analytics, photo-album and alert plugins behind one
 * persistent MonoBehaviour singleton. Callers reach it through ShareManager, which creates the
 * object and fills in per-store settings. Init must then be called once to create plugin child
 * objects, subscribe to plugin events and start the SDKs. Most public flows are coroutines that
 * reset the shared mProcessResult field, subscribe handlers, start a native call and poll each
 * frame until a handler writes a result; they then unsubscribe and often show an alert. Off
 * Android (or, for promotions, in the editor) they wait one second and feed a simulated result
 * into the same handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TallenorCommon.EmbeddedAdvertising;

public class GamePluginManager : MonoBehaviour 
{	
	#region Startup
	
	/// <summary>
	/// Written only by InitLanguage; it stays English unless a recognised system locale is found.
	/// </summary>
	private GameLanguage mLanguage;
	
	private string mAppBundleIdentifier;
	private string mAppLinkUrl;
	private string mAppContestLinkUrl;
	private string mAppMoreGamesLinkUrl;

	private string mAppLikeFacebookAppUrl;
	private string mAppLikeFacebookWebUrl;
	
	/// <summary>
	/// Built in InitAppSettings and indexed by the integer value of GameStoreProductId in
	/// StoreProductBundleIdentifier, so the array order and the enum order must agree.
	/// </summary>
	private string[] mAppStoreProductBundleIdentifiers;
	
	private string mFlurryApiKey;
	private string mAppsFlyerApiKey;
	private string mChartboostAppId;
	private string mChartboostAppSignature;

	private bool mIsAmazonAppStore;
	private bool mIsIAPSupported;

	/// <summary>
	/// Cycles through 0..19 in PhotoAlbumPickImage so album picks reuse a fixed set of twenty file
	/// names.
	/// </summary>
	private int mLastAlbumImageId;
	
	/// <summary>
	/// Assigned only by the ShareManager getter; mInitialized is the static guard that makes Init
	/// run its body once per process.
	/// </summary>
	private static GamePluginManager mSharedManager;
	private static bool mInitialized;

	/// <summary>
	/// None means a flow is still waiting; every polling loop in this class exits as soon as a
	/// handler writes any other value.
	/// </summary>
	private enum ProcessResult
	{
		None,
		ProcessSucceed,
		ProcessFailed,
		ProcessCancelled
	}
	
	/// <summary>
	/// One result field is shared by all share, album, store, parental-gate and promotion flows, so
	/// only one such flow should be in progress at a time or their handlers will overwrite each
	/// other's outcome.
	/// </summary>
	private ProcessResult mProcessResult;
	private string mProcessResultInfo;
	
	private string mPickedImagePath;
	
	/// <summary>
	/// Kept apart from mProcessResult so an alert shown at the end of another flow does not disturb
	/// that flow's result.
	/// </summary>
	private bool mAlertViewIsShowing;
	private string mAlertViewClickedButtonTitle;
	
	/// <summary>
	/// Replaced wholesale by the item-data and inventory handlers, then read by
	/// StoreKitUpdateProductItemDatas.
	/// </summary>
	private List<AmazonItem> mStoreKitAmazonProductItems;
	private List<GoogleIABCustomSkuInfo> mStoreKitGoogleProductItems;
	
	/// <summary>
	/// Read each frame by OnGUI; it is set and cleared only by StartActivityIndicator and
	/// StopActivityIndicator.
	/// </summary>
	private bool mIndicatorIsShowing;
	
	public Texture2D indicatorMaskTexture;
	public string indicatorText = string.Empty;
	
	/// <summary>
	/// Sized once in Start from the screen size at that moment, so a later resolution change is not
	/// reflected.
	/// </summary>
	private Rect mIndicatorMaskArea = new Rect(0, 0, 0, 0);
	private int mIndicatorTextSize = 16;
	private Rect mIndicatorTextArea = new Rect(0, 0, 0, 0);
	private GUIStyle mIndicatorTextGuiStyle;
	
	/// <summary>
	/// Filled by the webcam scan in InitAppSettings; either name stays null when no camera of that
	/// kind exists.
	/// </summary>
	private string mForeWebCamDeviceName;
	private string mBackWebCamDeviceName;
	
	/// <summary>
	/// A second instance is destroyed when a shared manager already exists. When ShareManager adds
	/// the component, Awake runs before mSharedManager is assigned, so that first instance
	/// survives.
	/// </summary>
	private void Awake()
	{
		if (mSharedManager != null)
		{
			Destroy(gameObject);
			return;
		}
		
		// Keeps the manager, and the plugin objects later parented under it, alive across scene
		// loads.
		DontDestroyOnLoad(this);
		
		Debug.Log ("Application.streamingAssetsPath: " + Application.streamingAssetsPath);
	}
	
	private void Start()
	{
		// A white texture is loaded so OnGUI can tint it into a translucent black mask.
		indicatorMaskTexture = Resources.Load(TallenorGlobalDefs.ResourceName_TextureWhite, typeof(Texture2D)) as Texture2D;
		
		mIndicatorMaskArea.Set(0, 0, Screen.width, Screen.height);
		
		// calculate text size
		mIndicatorTextSize = Screen.height / 640;
		if (mIndicatorTextSize < 1)
		{
			mIndicatorTextSize = 1;
		}
		// Integer division makes the size step in multiples of 16: a 1280-pixel-high screen gives
		// 1280/640 = 2, so 32; a 480-pixel screen gives 0, clamped to 1, so 16.
		mIndicatorTextSize *= 16;
		// The label band starts one text size below mid-screen and is two sizes tall; for a height
		// of 1280 and size 32 that is y = 672 and height 64.
		mIndicatorTextArea.Set(0.0f, Screen.height / 2 + mIndicatorTextSize, Screen.width, mIndicatorTextSize * 2);
	}
	
	/// <summary>
	/// Passed to the Google billing plugin in Init and exposed through AppPublicKey.
	/// </summary>
	private static string mAppPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
	#endregion
	
	#region Utility
	
	/// <summary>
	/// Lazily creates a GameObject with this component on first access and runs InitAppSettings
	/// before returning it. Init is not called here and must be invoked separately.
	/// </summary>
	public static GamePluginManager ShareManager
	{
		get
		{
			if (mSharedManager == null)
			{
				GameObject _tGameObject = new GameObject("Main Plugin Manager");
				mSharedManager = _tGameObject.AddComponent<GamePluginManager>();
				
				mSharedManager.InitAppSettings();
			}
			
			return mSharedManager;
		}
	}
	
	public GameLanguage Language
	{
		get
		{
			return mLanguage;
		}
	}
	
	public bool IsParentalGateEnabled
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// True while InitAppSettings has assigned a non-empty more-games URL.
	/// </summary>
	public bool IsMoreGameEnabled
	{
		get
		{
			return string.IsNullOrEmpty(mAppMoreGamesLinkUrl) == false;
		}
	}
	
	public bool IsPromotionEnabled
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Mirrors the store flag and is passed as the second OpenUrl argument in WebViewShowMoreGames.
	/// </summary>
	public bool IsAppStoreUrlLinkForceOutSide
	{
		get
		{
			return mIsAmazonAppStore;
		}
	}
	
	public bool IsGFWCustomized
	{
		get
		{
			return false;
		}
	}
	
	public bool IsSocialAvailable
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Unity maps the Android back button to KeyCode.Escape; this is true only in the frame the key
	/// is released.
	/// </summary>
	public bool BackKeyIsTouched
	{
		get
		{
			return Input.GetKeyUp(KeyCode.Escape);
		}
	}
	
	/// <summary>
	/// False only when the model contains "Amazon KF" but not "KFJW"; a model containing both
	/// strings, or neither, reports true.
	/// </summary>
	public bool FrontFacingCameraIsReversed
	{
		get
		{
			return !(SystemInfo.deviceModel.Contains("Amazon KF") && !SystemInfo.deviceModel.Contains("KFJW"));
		}
	}
	
	public bool BackFacingCameraIsReversed
	{
		get
		{
			return SystemInfo.deviceModel.Contains("Amazon KF");
		}
	}
	
	public bool ShouldCleanAssetsAfterSceneExited
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Returns 0.5 for high-resolution devices, or for low-end devices that are not low-resolution;
	/// every other case returns 1.0.
	/// </summary>
	public float ScreenshotScaleRatio
	{
		get
		{
			if (TallenorPlatformSpecialSettings.IsHighResolutionDevice)
			{
				return 0.5f;
			}
			if (TallenorPlatformSpecialSettings.IsLowEndDevice
				&&
				!TallenorPlatformSpecialSettings.IsLowResolutionDevice)
			{
				return 0.5f;
			}
			return 1.0f;
		}
	}
	
	/// <summary>
	/// Ids whose integer value falls outside the array bounds return null instead of throwing;
	/// value 0 maps to the ".unlock_all" entry.
	/// </summary>
	public string StoreProductBundleIdentifier(GameStoreProductId pProductId)
	{
		int _tIndex = (int)pProductId;
		if (_tIndex >= 0 && _tIndex < mAppStoreProductBundleIdentifiers.Length)
		{
			return mAppStoreProductBundleIdentifiers[_tIndex];
		}
		else
		{
			return null;
		}
	}
	
	public string AppLink
	{
		get
		{
			// Produces "<localized name> : <store url>"; AppHyperlink wraps the same name and URL
			// in an anchor tag.
			return Localization.Get("txt_app_display_name") + " : " + mAppLinkUrl;
		}
	}
	
	public string AppHyperlink
	{
		get
		{
			return "<a href=\"" + mAppLinkUrl + "\">(" + Localization.Get("txt_app_display_name") + ")</a>";
		}
	}
	
	public static string AppPublicKey
	{
		get
		{
			return mAppPublicKey;
		}
	}
	
	public string ForeWebCamDeviceName
	{
		get
		{
			return mForeWebCamDeviceName;
		}
	}
	
	public string BackWebCamDeviceName
	{
		get
		{
			return mBackWebCamDeviceName;
		}
	}
	
	/// <summary>
	/// Repeated calls return at once because of the static mInitialized flag, and Clean does not
	/// reset it.
	/// </summary>
	public void Init()
	{
		if (mInitialized)
		{
			return;
		}
		mInitialized = true;
		
		// Plugin objects are created first and parented under this persistent object, so they
		// exist before their events are subscribed and the SDKs are started below.
		InitPluginInstances();
		
		InitLanguage();		
		
		TallenorAdController.InitAd("http://studio.example/unity_more_apps/index.json");
		TallenorAdController.SharedController.transform.parent = transform;
		
		// Install tracking is skipped in the desktop editors and when no key is configured.
		if (Application.platform != RuntimePlatform.OSXEditor
			&&
			Application.platform != RuntimePlatform.WindowsEditor
			&&
			string.IsNullOrEmpty(mAppsFlyerApiKey) == false)
		{
			AppsFlyer.setAppsFlyerKey(mAppsFlyerApiKey);
			AppsFlyer.trackAppLaunch();
		}
		
		Chartboost.CBBinding.init(mChartboostAppId, mChartboostAppSignature);
		
		CocoCommonAndroid.InitApp();
		
		// The store flag picks one billing backend. Amazon marks IAP supported immediately, while
		// Google leaves mIsIAPSupported false until billingSupportedEvent fires.
		if (mIsAmazonAppStore)
		{
			// subscribe to events
			AmazonIAPManager.onSdkAvailableEvent += StoreKitAmazonSdkAvailableEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += StoreKitAmazonPurchaseUpdatesRequestFailedEvent;
			mIsIAPSupported = true;
		}
		else
		{
			// subscribe to events
			GoogleIABCustomAndroid.billingSupportedEvent += StoreKitGoogleBillingSupportedEvent;
	        GoogleIABCustomAndroid.billingNotSupportedEvent += StoreKitGoogleBillingNotSupportedEvent;
			
			// init code
			GoogleIABCustomAndroid.Init (mAppPublicKey);
			
			// turn on full logging
			GoogleIABCustomAndroid.EnableLogging( true );
		}
		
		CocoCommonAndroid.FlurryStartSession(mFlurryApiKey);
		
		// Stays false until StoreKitUpdateProductItemDatas matches every product's price.
		StoreProductInfoIsUpdated = false;
	}
	
	/// <summary>
	/// Undoes the subscriptions Init made for the same store branch, so the store flag must not
	/// change between Init and Clean.
	/// </summary>
	public void Clean()
	{
		Chartboost.CBBinding.destroy();
		
		if (mIsAmazonAppStore)
		{
			// remove listeners
			AmazonIAPManager.onSdkAvailableEvent -= StoreKitAmazonSdkAvailableEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= StoreKitAmazonPurchaseUpdatesRequestFailedEvent;
		}
		else
		{
			// remove listeners
			GoogleIABCustomAndroid.billingSupportedEvent -= StoreKitGoogleBillingSupportedEvent;
	    	GoogleIABCustomAndroid.billingNotSupportedEvent -= StoreKitGoogleBillingNotSupportedEvent;
		}
		
		CocoCommonAndroid.FlurryEndSession();
	}
	
	/// <summary>
	/// Called once from ShareManager before Init. It fixes the store flag, builds every URL, key
	/// and product id from the bundle identifier, and picks the camera names.
	/// </summary>
	private void InitAppSettings()
	{
		// Assigned false here, so every Amazon branch in this class is skipped and the Google
		// branches run.
		mIsAmazonAppStore = false;
		mIsIAPSupported = false;
		
		if (mIsAmazonAppStore)
		{
			mAppBundleIdentifier = "com.example.fashionkids";
			mAppLinkUrl = "amzn://apps/android?p=" + mAppBundleIdentifier;	
		}
		else
		{
			mAppBundleIdentifier = "com.example.fashionforkids_gp";
			mAppLinkUrl = "https://play.google.com/store/apps/details?id=" + mAppBundleIdentifier;
		}
		
		mAppContestLinkUrl = "http://studio.example/fashionkids/Wedding/Featured.html";
		
		// Product ids are the bundle identifier plus a suffix, for example "<bundle>.unlock_all"
		// at index 0 through "<bundle>.shoes_accessories" at index 4.
		mAppStoreProductBundleIdentifiers = new string[] {
			mAppBundleIdentifier + ".unlock_all",
			mAppBundleIdentifier + ".fashion_clothing",
			mAppBundleIdentifier + ".unlimited_shows",
			mAppBundleIdentifier + ".make_ups",
			mAppBundleIdentifier + ".shoes_accessories"};
		
		if (mIsAmazonAppStore)
		{
			mAppMoreGamesLinkUrl = "amzn://apps/android?s=examplestudio&showAll=1";
			
			mFlurryApiKey = "YOUR_FLURRY_API_KEY_AMAZON";
			
			mChartboostAppId = "YOUR_CHARTBOOST_APP_ID_AMAZON";
			mChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE_AMAZON";
		}
		else
		{
			mAppMoreGamesLinkUrl = "https://play.google.com/store/apps/developer?id=Example+Studio";
			
			mFlurryApiKey = "YOUR_FLURRY_API_KEY_GOOGLE";
			
			mChartboostAppId = "YOUR_CHARTBOOST_APP_ID_GOOGLE";
			mChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE_GOOGLE";
		}
		
		mLastAlbumImageId = 0;

		mAppsFlyerApiKey = "YOUR_APPSFLYER_DEV_KEY";
		
		mAppLikeFacebookAppUrl = "fb://profile/000000000000000";
		
		mAppLikeFacebookWebUrl = "https://www.facebook.com/examplestudio";
		
		// Keeps the first front-facing and the first back-facing device. Later devices of a kind
		// already found are ignored by the null checks.
		foreach (WebCamDevice _tWebCamDevice in WebCamTexture.devices)
		{
			if (mForeWebCamDeviceName == null
				&&
				_tWebCamDevice.isFrontFacing)
			{
				mForeWebCamDeviceName = _tWebCamDevice.name;
			}
			else if (mBackWebCamDeviceName == null
				&&
				!_tWebCamDevice.isFrontFacing)
			{
				mBackWebCamDeviceName = _tWebCamDevice.name;
			}
		}
	}
	
	private void InitPluginInstances()
	{
		GameObject _tGameObject = null;
		if (mIsAmazonAppStore)
		{
			_tGameObject = new GameObject("AmazonIAPManager");
			_tGameObject.AddComponent<AmazonIAPManager>();
			_tGameObject.transform.parent = transform;
		}
		else
		{
			_tGameObject = new GameObject("GoogleIABCustomAndroid");
			_tGameObject.AddComponent<GoogleIABCustomAndroid>();
			_tGameObject.transform.parent = transform;
		}
		
		_tGameObject = new GameObject("ChartBoostManager");
		_tGameObject.AddComponent<Chartboost.CBManager>();
		_tGameObject.transform.parent = transform;
	}
	
	/// <summary>
	/// On Android the plugin locale string is matched: exact "zh_CN" selects Simplified Chinese, a
	/// "ja" or "ko" prefix selects Japanese or Korean, and "zh_TW"/"zh_HK" selects Traditional
	/// Chinese. Other values, including other "zh" variants, stay English.
	/// </summary>
	private void InitLanguage()
	{
		mLanguage = GameLanguage.English;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			string _tSystemLanguage = CocoCommonAndroid.GetCurrentLanguage();
			if (_tSystemLanguage == "zh_CN")
			{
				mLanguage = GameLanguage.ChineseSimplified;
			}
			else if (_tSystemLanguage.StartsWith("ja"))
			{
				mLanguage = GameLanguage.Japanese;
			}
			else if (_tSystemLanguage.StartsWith("ko"))
			{
				mLanguage = GameLanguage.Korean;
			}
			else if (_tSystemLanguage.StartsWith("zh_TW")
					||
					_tSystemLanguage.StartsWith("zh_HK"))
			{
				mLanguage = GameLanguage.ChineseTraditional;
			}
		}
		else
		{
			// Off Android, only Chinese, Japanese and Korean are recognised, and Chinese always
			// maps to Simplified.
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Chinese:						mLanguage = GameLanguage.ChineseSimplified;			break;
				case SystemLanguage.Japanese:						mLanguage = GameLanguage.Japanese;					break;
				case SystemLanguage.Korean:							mLanguage = GameLanguage.Korean;					break;
			}
		}
		
		Localization.localizationHasBeenSet = true;
		// Turns the chosen language into the Localization key; any unmapped value falls to
		// "language_en".
		switch (mLanguage)
		{
			case GameLanguage.ChineseSimplified:				Localization.language = "language_zh_hans";		break;
			case GameLanguage.Japanese:							Localization.language = "language_ja";			break;
			case GameLanguage.Korean:							Localization.language = "language_ko";			break;
			case GameLanguage.ChineseTraditional:				Localization.language = "language_zh_hant";		break;
			default:											Localization.language = "language_en";			break;
		}
	}
	
	#endregion
	
	#region step3 : activity indicator
	
	/// <summary>
	/// Shows the native spinner and raises the flag that makes OnGUI draw the mask and the given
	/// text.
	/// </summary>
	public void StartActivityIndicator(string pIndicatorText)
	{
		mIndicatorIsShowing = true;
		indicatorText = pIndicatorText;
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
	}
	
	/// <summary>
	/// Clears the text as well as the flag, so the next Start call must supply its own text.
	/// </summary>
	public void StopActivityIndicator()
	{
		mIndicatorIsShowing = false;
		indicatorText = string.Empty;
		Handheld.StopActivityIndicator();
	}
	
	#endregion
	
	#region step4 : social
	
	/// <summary>
	/// Follows the shared pattern: reset the result, subscribe, call the plugin, wait for a
	/// handler, unsubscribe, stop the indicator, then show one alert chosen by the outcome.
	/// </summary>
	public IEnumerator ShareContentBySinaWeibo(string pImagePath, string pTitle, string pContent)
	{
		StartActivityIndicator(Localization.Get("txt_loading_info_processing"));

		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		CocoCommonAndroid.shareContentSucceeded += ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled += ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed += ShareContentFailed;
		CocoCommonAndroid.ShareContentBySinaWeibo(pImagePath, pContent);

		// On Android the loop yields each frame until one of the three share handlers, or
		// ShareContentCancelledByUser, writes a result.
		if (Application.platform == RuntimePlatform.Android)
		{
			while (mProcessResult == ProcessResult.None)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			// Off Android there is no native share, so after one second success is simulated
			// through the same handler.
			yield return new WaitForSeconds(1.0f);
			ShareContentSucceed();
		}
		// Handlers are detached before the alert so later plugin share events cannot change the
		// result this flow reads.
		CocoCommonAndroid.shareContentSucceeded -= ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled -= ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed -= ShareContentFailed;
		
		StopActivityIndicator();
		
		// A failure alert appends the error text captured by ShareContentFailed on a new line.
		switch (mProcessResult)
		{
			case ProcessResult.ProcessSucceed:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_sinaweibo_succeed"),
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
			
			case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_sinaweibo_failed")
											   + "\n" + mProcessResultInfo,
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
			
			case ProcessResult.ProcessCancelled:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_sinaweibo_cancelled"),
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
		}
	}
	
	/// <summary>
	/// Same flow as the Weibo share, with Facebook-specific plugin call and alert texts.
	/// </summary>
	public IEnumerator ShareContentByFacebook(string pImagePath, string pTitle, string pContent)
	{
		StartActivityIndicator(Localization.Get("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		CocoCommonAndroid.shareContentSucceeded += ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled += ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed += ShareContentFailed;
		CocoCommonAndroid.ShareContentByFacebook(pImagePath, pContent);
		
		if (Application.platform == RuntimePlatform.Android)
		{
			while (mProcessResult == ProcessResult.None)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			yield return new WaitForSeconds(1.0f);
			ShareContentSucceed();
		}
		CocoCommonAndroid.shareContentSucceeded -= ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled -= ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed -= ShareContentFailed;
		
		StopActivityIndicator();
		
		switch (mProcessResult)
		{
			case ProcessResult.ProcessSucceed:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_facebook_succeed"),
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
			
			case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_facebook_failed")
											   + "\n" + mProcessResultInfo,
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
			
			case ProcessResult.ProcessCancelled:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_facebook_cancelled"),
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
		}
	}
	
	/// <summary>
	/// The email composer call returns without any result handler being attached, so the result
	/// read by the switch is the None written just above.
	/// </summary>
	public IEnumerator ShareContentByMail(string pImagePath, string pTitle, string pContent, bool pIsHTML, string pToAddress = null)
	{
		StartActivityIndicator(Localization.Get("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		EtceteraAndroid.showEmailComposer(pToAddress, pTitle, pContent, pIsHTML, pImagePath);
		
		StopActivityIndicator();
		
		switch (mProcessResult)
		{
			case ProcessResult.ProcessSucceed:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_mail_succeed"),
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
			
			case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_mail_failed")
											   + "\n" + mProcessResultInfo,
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
			
			case ProcessResult.ProcessCancelled:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_share_mail_cancelled"),
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
		}
	}
	
	/// <summary>
	/// These three handlers are the only writers of share outcomes; the failure handler also keeps
	/// the error for the alert text.
	/// </summary>
	private void ShareContentSucceed()
	{
		Debug.Log (GetType() + "->ShareContentSucceed.");
		mProcessResult = ProcessResult.ProcessSucceed;
	}
	
	private void ShareContentCancelled()
	{
		Debug.Log (GetType() + "->ShareContentCancelled.");
		mProcessResult = ProcessResult.ProcessCancelled;
	}
	
	private void ShareContentFailed(string pError)
	{
		Debug.Log (GetType() + "->ShareContentFailed: " + pError);
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	/// <summary>
	/// Lets other code end a pending share wait by marking it cancelled, which stops the polling
	/// loop and shows the cancelled alert.
	/// </summary>
	public void ShareContentCancelledByUser()
	{
		ShareContentCancelled();
	}
	
	#endregion
	
	#region step8 : global interaction
	
	/// <summary>
	/// Waits one frame, then records a successful verification, so pEndAction receives true.
	/// </summary>
	public IEnumerator ShowParentalGate(System.Action<bool> pEndAction)
	{
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		yield return null;
		ParentalGateVerifyFinished(true);
		
		if (pEndAction != null)
		{
			pEndAction((mProcessResult == ProcessResult.ProcessSucceed) ? true : false);
		}
	}
	
	private void ParentalGateVerifyFinished(bool pIsVerified)
	{
		Debug.Log (GetType() + "->ParentalGateClosed: " + pIsVerified);
		mProcessResult = pIsVerified ? ProcessResult.ProcessSucceed : ProcessResult.ProcessFailed;
	}
	
	public void ShowForParents()
	{
	}
	
	public void ShowMoreApps(bool pShow)
	{
	}
	#endregion
	
	#region step9 : photo album
	
	/// <summary>
	/// Saves synchronously, waits one frame, then reports the outcome as a toast.
	/// mProcessResultInfo is empty here, so the failure text ends with a bare newline.
	/// </summary>
	public IEnumerator PhotoAlbumSaveImage(string pImagePath)
	{
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		bool _tRes = EtceteraAndroid.saveImageToGallery(pImagePath, Path.GetFileNameWithoutExtension(pImagePath));
		yield return null;
		mProcessResult = _tRes ? ProcessResult.ProcessSucceed : ProcessResult.ProcessFailed;
		
		string _tMsg = string.Empty;
		if (mProcessResult == ProcessResult.ProcessSucceed)
		{
			_tMsg = Localization.Get("txt_prompt_info_share_photo_album_succeed");
		}
		else
		{
			_tMsg = Localization.Get("txt_prompt_info_share_photo_album_failed")
				+ "\n" + mProcessResultInfo;
		}
		
		ShowPromptMessage(_tMsg, 1.5f);
	}
	
	/// <summary>
	/// Asks the plugin to pick an album image, waits for the chooser events, and passes the
	/// callback either texture data for the picked path or null on cancel or failure.
	/// </summary>
	public IEnumerator PhotoAlbumPickImage(Vector2 pPosition, System.Action<TallenorTextureRefData> pPhotoAlbumImagePicked)
	{
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		mPickedImagePath = null;
		
		EtceteraAndroidManager.albumChooserPathSucceededEvent += PhotoAlbumChooserSucceededEvent;
		EtceteraAndroidManager.albumChooserCancelledEvent += PhotoAlbumChooserCancelledEvent;
		
		// Yields 1, 2, …, 19, then (19 + 1) % 20 = 0, so names rotate over twenty suffixes.
		mLastAlbumImageId = (mLastAlbumImageId + 1) % 20;
		// A screenshot path ending in "shot.png" with id 3 gives the picture name "shot3".
		string _tPictureName = Path.GetFileNameWithoutExtension(GameMainController.SharedController.ScreenshotPath) + mLastAlbumImageId;
		EtceteraAndroid.promptForPictureFromAlbum(0, 0, _tPictureName);
		
		if (Application.platform == RuntimePlatform.Android)
		{
			while (mProcessResult == ProcessResult.None)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			yield return new WaitForSeconds(1.0f);
			// Cuts dataPath after its last slash, e.g. "/proj/Assets" becomes "/proj/", then
			// points at a bundled image to simulate a pick.
			string _tDebugImagePath = Application.dataPath.Substring(0,Application.dataPath.LastIndexOf("/") + 1);
			PhotoAlbumChooserSucceededEvent(_tDebugImagePath + "Assets/Game/UIs/dress_bg.png");
		}
		
		EtceteraAndroidManager.albumChooserPathSucceededEvent -= PhotoAlbumChooserSucceededEvent;
		EtceteraAndroidManager.albumChooserCancelledEvent -= PhotoAlbumChooserCancelledEvent;
		
		// The texture data stays null unless a non-empty path was delivered, so callbacks must
		// handle null.
		TallenorTextureRefData _tPickedTextureData = null;
		if (mProcessResult == ProcessResult.ProcessSucceed)
		{
			_tPickedTextureData = new TallenorTextureRefData(TallenorPlatformSpecialSettings.LocalPathProtocalHeader
				+ mPickedImagePath, -1);
		}
		if (pPhotoAlbumImagePicked != null)
		{
			pPhotoAlbumImagePicked(_tPickedTextureData);
		}
	}
	
	private void PhotoAlbumChooserCancelledEvent()
	{
		Debug.Log (GetType() + "->PhotoAlbumChooserCancelledEvent");
		mProcessResult = ProcessResult.ProcessCancelled;
	}
	
	/// <summary>
	/// An empty or null path from the chooser counts as failure, not success.
	/// </summary>
	private void PhotoAlbumChooserSucceededEvent(string pImagePath)
	{
		Debug.Log (GetType() + "->PhotoAlbumChooserSucceededEvent: " + pImagePath);
		mPickedImagePath = pImagePath;
		mProcessResult = string.IsNullOrEmpty(mPickedImagePath) ? ProcessResult.ProcessFailed : ProcessResult.ProcessSucceed;
	}
	
	#endregion
	
	#region EtceteraAndroid Implementation
	
	/// <summary>
	/// Shows a native alert with one or two buttons and waits until a button or cancel event clears
	/// mAlertViewIsShowing. The optional callback gets true when the clicked title differs from
	/// pButtonTitle.
	/// </summary>
	public IEnumerator AlertViewShow(string pTitle, string pContent, string pButtonTitle,
		string pOtherButtonTitle = null, System.Action<bool> pActionOtherButtonClicked = null)
	{
		Debug.Log (GetType() + "->AlertViewShow: " + pTitle + ", " + pContent + ", " + pButtonTitle + ", " + pOtherButtonTitle);
		EtceteraAndroidManager.alertButtonClickedEvent += AlertViewButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent += AlertViewCancelled;
		mAlertViewIsShowing = true;
		if (string.IsNullOrEmpty(pOtherButtonTitle))
		{
			EtceteraAndroid.showAlert(pTitle, pContent, pButtonTitle);
		}
		else
		{
			EtceteraAndroid.showAlert(pTitle, pContent, pButtonTitle, pOtherButtonTitle);
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			while (mAlertViewIsShowing)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			yield return new WaitForSeconds(1.0f);
			// Off Android the click is simulated: the only button when there is one, otherwise
			// either button with equal chance.
			AlertViewButtonClicked((string.IsNullOrEmpty(pOtherButtonTitle) ? pButtonTitle :
				((Random.value < 0.5f) ? pButtonTitle : pOtherButtonTitle)));
		}
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertViewButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent -= AlertViewCancelled;
		
		if (pActionOtherButtonClicked != null)
		{
			// Cancel stores a null title, which differs from pButtonTitle, so a cancelled alert
			// reports true to the callback just like the other button.
			pActionOtherButtonClicked(mAlertViewClickedButtonTitle != pButtonTitle);
		}
	}
	
	private void AlertViewButtonClicked(string pButtonTitle)
	{
		Debug.Log (Time.frameCount + "GamePluginManager->AlertViewButtonClicked: " + pButtonTitle);
		mAlertViewClickedButtonTitle = pButtonTitle;
		mAlertViewIsShowing = false;
	}
	
	private void AlertViewCancelled()
	{
		Debug.Log (Time.frameCount + "GamePluginManager->AlertViewCancelled. ");
		mAlertViewClickedButtonTitle = null;
		mAlertViewIsShowing = false;
	}
	
	/// <summary>
	/// Shows a toast for the message; pDuration is not passed to the plugin.
	/// </summary>
	public void ShowPromptMessage(string pMsg, float pDuration)
	{
		EtceteraAndroid.showToast(pMsg, true);
	}
	
	#endregion
	
	#region step10 : store kit	
	
	/// <summary>
	/// Set true by Init on Amazon or by the Google billing-supported event, and set false again by
	/// the not-supported event.
	/// </summary>
	public bool StoreKitIsSupported
	{
		get
		{
			return mIsIAPSupported;
		}
	}
	
	public bool StoreKitShouldShowPrompt
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Set false by Init and set true only when StoreKitUpdateProductItemDatas matches every
	/// product.
	/// </summary>
	public bool StoreProductInfoIsUpdated
	{
		get;
		set;
	}
	
	/// <summary>
	/// Queries the active store for every product id in GameData, waits for the matching handler,
	/// then copies prices into the product data on success.
	/// </summary>
	public IEnumerator StoreKitUpdateProductInfos()
	{
		StartActivityIndicator(Localization.Get("txt_loading_info_product_info_updating"));
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		if (mIsAmazonAppStore)
		{
			AmazonIAPManager.itemDataRequestFinishedEvent += StoreKitAmazonItemDataRequestFinishedEvent;
			AmazonIAPManager.itemDataRequestFailedEvent += StoreKitAmazonItemDataRequestFailedEvent;
			
			// Product ids come from GameData.StoreProductDatas, not from
			// mAppStoreProductBundleIdentifiers.
			List<TallenorStoreProductItemData> _tProductDatas = GameData.SharedData.StoreProductDatas;
			string[] _tProductIds = new string[_tProductDatas.Count];
			for (int _tI = 0, _tCount = _tProductIds.Length; _tI < _tCount; _tI++)
			{
				_tProductIds[_tI] = _tProductDatas[_tI].BundleId;
			}
			AmazonIAP.initiateItemDataRequest(_tProductIds);
			
			if (Application.platform == RuntimePlatform.Android)
			{
				while (mProcessResult == ProcessResult.None)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				yield return new WaitForSeconds(1.0f);
				// Off Android, one fake entitled item per product is built, with the sku set to
				// that product's bundle id, and handed to the finished handler.
				Hashtable _tHashtable = new Hashtable();
				_tHashtable.Add ("description", "test");
				_tHashtable.Add ("type", "ENTITLED");
				_tHashtable.Add ("price", "0.99");
				_tHashtable.Add ("sku", string.Empty);
				_tHashtable.Add ("smallIconUrl", "http://");
				_tHashtable.Add ("title", "TEST");
				var _tAvailableItems = new List<AmazonItem>();
				foreach (TallenorStoreProductItemData _tProductItem in _tProductDatas)
				{
					_tHashtable["sku"] = _tProductItem.BundleId;
					_tAvailableItems.Add(new AmazonItem(_tHashtable));
				}
				
				StoreKitAmazonItemDataRequestFinishedEvent(
					new List<string>(),
					_tAvailableItems);
			}
			
			AmazonIAPManager.itemDataRequestFinishedEvent -= StoreKitAmazonItemDataRequestFinishedEvent;
			AmazonIAPManager.itemDataRequestFailedEvent -= StoreKitAmazonItemDataRequestFailedEvent;
		}
		else
		{
			GoogleIABCustomAndroid.queryInventorySucceededEvent += StoreKitGoogleQueryInventorySucceededEvent;
			GoogleIABCustomAndroid.queryInventoryFailedEvent += StoreKitGoogleQueryInventoryFailedEvent;
			
			List<TallenorStoreProductItemData> _tProductDatas = GameData.SharedData.StoreProductDatas;
			string[] _tProductIds = new string[_tProductDatas.Count];
			for (int _tI = 0, _tCount = _tProductIds.Length; _tI < _tCount; _tI++)
			{
				_tProductIds[_tI] = _tProductDatas[_tI].BundleId;
			}
			GoogleIABCustomAndroid.QueryInventory(_tProductIds);
			
			if (Application.platform == RuntimePlatform.Android)
			{
				while (mProcessResult == ProcessResult.None)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				yield return new WaitForSeconds(1.0f);
				string _tItemJson = "[|||]inapp[|||]0.99[|||]TEST[|||]test";
				var _tItemInfos = new List<GoogleIABCustomSkuInfo>();
				foreach (TallenorStoreProductItemData _tProductItem in _tProductDatas)
				{
					// Off Android, each product's bundle id is prefixed to a fixed fake record and
					// parsed; records that fail to parse are skipped.
					var _tItemInfo = GoogleIABCustomSkuInfo.SkuInfoFromString(_tProductItem.BundleId + _tItemJson);
					if (_tItemInfo != null)
					{
						_tItemInfos.Add(_tItemInfo);
					}
				}
				
				StoreKitGoogleQueryInventorySucceededEvent(
					new List<GoogleIABCustomPurchase>(),
					_tItemInfos);
			}
			
			GoogleIABCustomAndroid.queryInventorySucceededEvent -= StoreKitGoogleQueryInventorySucceededEvent;
			GoogleIABCustomAndroid.queryInventoryFailedEvent -= StoreKitGoogleQueryInventoryFailedEvent;
		}
		
		// Prices are copied only after a successful query; a failure leaves the stored prices as
		// they were.
		if (mProcessResult == ProcessResult.ProcessSucceed)
		{
			StoreKitUpdateProductItemDatas();
		}
		
		StopActivityIndicator();
	}
	
	/// <summary>
	/// Starts a purchase on the active store and waits for its handler. On success the product is
	/// granted in GameData, then an outcome alert is shown.
	/// </summary>
	public IEnumerator StoreKitPurchaseProduct(string pProductBundleIdentifier)
	{
		StartActivityIndicator(Localization.Get("txt_loading_info_processing"));
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		if (mIsAmazonAppStore)
		{
			AmazonIAPManager.purchaseSuccessfulEvent += StoreKitAmazonPurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent += StoreKitAmazonPurchaseFailedEvent;
			AmazonIAP.initiatePurchaseRequest(pProductBundleIdentifier);
			
			if (Application.platform == RuntimePlatform.Android)
			{
				while (mProcessResult == ProcessResult.None)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				yield return new WaitForSeconds(1.0f);
				Hashtable _tHashtable = new Hashtable();
				_tHashtable.Add ("type", "ENTITLED");
				_tHashtable.Add ("token", "token");
				_tHashtable.Add ("sku", pProductBundleIdentifier);
				StoreKitAmazonPurchaseSuccessfulEvent(new AmazonReceipt(_tHashtable));
			}
			
			AmazonIAPManager.purchaseSuccessfulEvent -= StoreKitAmazonPurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent -= StoreKitAmazonPurchaseFailedEvent;
		}
		else
		{			
			GoogleIABCustomAndroid.purchaseSucceededEvent += StoreKitGooglePurchaseSucceededEvent;
			GoogleIABCustomAndroid.purchaseFailedEvent += StoreKitGooglePurchaseFailedEvent;
			GoogleIABCustomAndroid.PurchaseProduct (pProductBundleIdentifier);
			
			if (Application.platform == RuntimePlatform.Android)
			{
				while (mProcessResult == ProcessResult.None)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				yield return new WaitForSeconds(1.0f);
				string _tItemJson = "inapp[|||]0[|||]package[|||]" + pProductBundleIdentifier + "[|||]0[|||]1[|||]token[|||]signature";
				StoreKitGooglePurchaseSucceededEvent(GoogleIABCustomPurchase.PruchaseFromString(_tItemJson));
			}
			
			GoogleIABCustomAndroid.purchaseSucceededEvent -= StoreKitGooglePurchaseSucceededEvent;
			GoogleIABCustomAndroid.purchaseFailedEvent -= StoreKitGooglePurchaseFailedEvent;
		}
		
		StopActivityIndicator();
		
		// The grant happens before the alert, so the product is owned even if the alert is never
		// dismissed.
		if (mProcessResult == ProcessResult.ProcessSucceed)
		{
			GameData.SharedData.PurchaseStoreProduct(pProductBundleIdentifier);
		}
		
		// StoreKitShouldShowPrompt returns true, so an alert follows every non-None outcome.
		if (StoreKitShouldShowPrompt)
		{
			switch (mProcessResult)
			{
				case ProcessResult.ProcessSucceed:
				yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
												   Localization.Get("txt_prompt_info_store_purchase_succeed"),
												   Localization.Get("txt_prompt_button_ok"),
												   null, null));
				break;
				
				case ProcessResult.ProcessFailed:
				yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
												   Localization.Get("txt_prompt_info_store_purchase_failed")
												   + "\n" + mProcessResultInfo,
												   Localization.Get("txt_prompt_button_ok"),
												   null, null));
				break;
				
				case ProcessResult.ProcessCancelled:
				yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
												   Localization.Get("txt_prompt_info_store_purchase_cancelled"),
												   Localization.Get("txt_prompt_button_ok"),
												   null, null));
				break;
			}
		}
	}
	
	public bool StoreKitCanRestore
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// StoreKitCanRestore returns false, so this coroutine ends at its first step.
	/// </summary>
	public IEnumerator StoreKitRestore()
	{
        if (!StoreKitCanRestore)
		{
			yield break;
		}
		
		StartActivityIndicator(Localization.Get("txt_loading_info_processing"));
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		StopActivityIndicator();
		
		switch (mProcessResult)
		{
			case ProcessResult.ProcessSucceed:
			StoreKitRestoreSavedTransactions();
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_store_restore_succeed"),
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
			
			case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Get("txt_prompt_title_info"),
											   Localization.Get("txt_prompt_info_store_restore_failed")
											   + "\n" + mProcessResultInfo,
											   Localization.Get("txt_prompt_button_ok"),
											   null, null));
			break;
		}
	}
	
	/// <summary>
	/// For each returned store item, finds the product with the same bundle id, copies its price
	/// and blanks the currency symbol. Unmatched items are ignored.
	/// </summary>
	private void StoreKitUpdateProductItemDatas()
	{
		int _tUpdatedItemCount = 0;
		List<TallenorStoreProductItemData> _tProductDatas = GameData.SharedData.StoreProductDatas;
		if (mIsAmazonAppStore)
		{
			foreach (AmazonItem _tItem in mStoreKitAmazonProductItems)
			{
				for (int _tI = 0, _tCount = _tProductDatas.Count; _tI < _tCount; _tI++)
				{
					TallenorStoreProductItemData _tProductData = _tProductDatas[_tI];
					if (_tProductData.BundleId == _tItem.sku)
					{
						_tProductData.Price = _tItem.price;
						_tProductData.CurrencySymbol = string.Empty;
						++_tUpdatedItemCount;
						Debug.Log (_tProductData.BundleId + " - " + _tProductData.CurrencySymbol + _tProductData.Price);
						break;
					}
				}
			}
		}
		else
		{
			foreach (GoogleIABCustomSkuInfo _tItem in mStoreKitGoogleProductItems)
			{
				for (int _tI = 0, _tCount = _tProductDatas.Count; _tI < _tCount; _tI++)
				{
					TallenorStoreProductItemData _tProductData = _tProductDatas[_tI];
					if (_tProductData.BundleId == _tItem.sku)
					{
						_tProductData.Price = _tItem.price;
						_tProductData.CurrencySymbol = string.Empty;
						++_tUpdatedItemCount;
						Debug.Log (_tProductData.BundleId + " - " + _tProductData.CurrencySymbol + _tProductData.Price);
						break;
					}
				}
			}
		}
		// Counts matches, not distinct products: with five products and four priced items the flag
		// stays false.
		if (_tUpdatedItemCount >= _tProductDatas.Count)
		{
			StoreProductInfoIsUpdated = true;
		}
	}
	
	private void StoreKitRestoreSavedTransactions()
	{
	}
	
	/// <summary>
	/// Marks IAP supported when the Amazon SDK reports availability, whether or not it is in test
	/// mode.
	/// </summary>
	private void StoreKitAmazonSdkAvailableEvent(bool pIsTestMode)
	{
		Debug.Log(GetType() + "->StoreKitSdkAvailableEvent. isTestMode: " + pIsTestMode);
		mIsIAPSupported = true;
	}
	
	private void StoreKitAmazonItemDataRequestFinishedEvent(List<string> pUnavailableSkus, List<AmazonItem> pAvailableItems)
	{
		Debug.Log (GetType() + "->StoreKitItemDataRequestFinishedEvent: unavailable skus: " + pUnavailableSkus.Count + ", avaiable items: " + pAvailableItems.Count);
		mProcessResult = ProcessResult.ProcessSucceed;
		mStoreKitAmazonProductItems = pAvailableItems;
	}
	
	private void StoreKitAmazonItemDataRequestFailedEvent()
	{
		Debug.Log (GetType() + "->StoreKitItemDataRequestFailedEvent. ");
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = null;
	}
	
	private void StoreKitAmazonPurchaseSuccessfulEvent(AmazonReceipt pReceipt)
	{
		Debug.Log (GetType() + "->StoreKitAmazonPurchaseSuccessfulEvent: " + pReceipt);
		mProcessResult = ProcessResult.ProcessSucceed;
	}
	
	private void StoreKitAmazonPurchaseFailedEvent(string pError)
	{
		Debug.Log (GetType() + "->StoreKitAmazonPurchaseFailedEvent: " + pError);
		// The "Already Entitled" error is treated as success, so the purchase flow grants the
		// product again instead of showing a failure.
		mProcessResult = (pError == "Already Entitled") ? ProcessResult.ProcessSucceed : ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	/// <summary>
	/// Grants every sku in the returned receipts and refreshes the price labels; revoked skus are
	/// only counted in the log.
	/// </summary>
	private void StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent(List<string> pRevokedSkus, List<AmazonReceipt> pReceipts)
	{
		Debug.Log (GetType() + "->StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent. revoked skus: " + pRevokedSkus.Count + ", receipts: " + pReceipts.Count);
		foreach (AmazonReceipt _tReceipt in pReceipts)
		{
			Debug.Log (_tReceipt);
			GameData.SharedData.PurchaseStoreProduct(_tReceipt.sku);
		}
		GameMainController.SharedController.UpdateStoreProductItemPriceLabels();
	}
	
	private void StoreKitAmazonPurchaseUpdatesRequestFailedEvent()
	{
		Debug.Log (GetType() + "->StoreKitPurchaseUpdatesRequestFailedEvent");
	}
	
	private void StoreKitGoogleBillingSupportedEvent()
	{
		Debug.Log (GetType() + "->StoreKitBillingSupportedEvent");
		mIsIAPSupported = true;
	}
	
	private void StoreKitGoogleBillingNotSupportedEvent(string pError)
	{
		Debug.Log (GetType() + "->StoreKitGoogleBillingNotSupportedEvent: " + pError);
		mIsIAPSupported = false;
	}
	
	/// <summary>
	/// Stores the sku list for price matching and grants owned products. Only purchases whose
	/// purchaseState is 0 are granted.
	/// </summary>
	private void StoreKitGoogleQueryInventorySucceededEvent(List<GoogleIABCustomPurchase> pPurchaseList, List<GoogleIABCustomSkuInfo> pSkuInfoList)
	{
		Debug.Log (GetType() + "->StoreKitGoogleQueryInventorySucceededEvent: " + pPurchaseList.Count + " / " + pSkuInfoList.Count);
		mProcessResult = ProcessResult.ProcessSucceed;
		mStoreKitGoogleProductItems = pSkuInfoList;
		foreach (GoogleIABCustomPurchase _tPurchase in pPurchaseList)
		{
			Debug.Log (_tPurchase);
			if (_tPurchase.purchaseState == 0)
			{
				GameData.SharedData.PurchaseStoreProduct(_tPurchase.sku);
			}
		}
		GameMainController.SharedController.UpdateStoreProductItemPriceLabels();
	}
	
	private void StoreKitGoogleQueryInventoryFailedEvent(string pError)
	{
		Debug.Log (GetType() + "->StoreKitGoogleQueryInventoryFailedEvent: " + pError);
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	private void StoreKitGooglePurchaseSucceededEvent(GoogleIABCustomPurchase pPurchase)
	{
		Debug.Log (GetType() + "->StoreKitGooglePurchaseSucceededEvent: " + pPurchase);
		mProcessResult = ProcessResult.ProcessSucceed;
	}
	
	/// <summary>
	/// Keeps the error so the purchase failure alert can append it.
	/// </summary>
	private void StoreKitGooglePurchaseFailedEvent(string pError)
	{
		Debug.Log (GetType() + "->StoreKitGooglePurchaseFailedEvent: " + pError);
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	#endregion
	
	#region step11 : app url
	
	/// <summary>
	/// Opens the app URL when the platform reports it can handle it, otherwise falls back to the
	/// web URL.
	/// </summary>
	public void WebViewShowAppUrl(string pAppUrl, string pWebUrl)
	{
		if (TallenorPlatformSpecialSettings.CanOpenUrl(pAppUrl))
		{
			TallenorPlatformSpecialSettings.OpenUrl(pAppUrl, true);
		}
		else
		{
			TallenorPlatformSpecialSettings.OpenUrl(pWebUrl, false);
		}
	}
	
	public void WebViewShowContest()
	{
		TallenorPlatformSpecialSettings.OpenUrl(mAppContestLinkUrl, false);
	}
	
	public void WebViewShowFacebook()
	{
		WebViewShowAppUrl(mAppLikeFacebookAppUrl, mAppLikeFacebookWebUrl);
	}
	
	/// <summary>
	/// Uses the store flag as the second OpenUrl argument, unlike the contest link, which always
	/// passes false.
	/// </summary>
	public void WebViewShowMoreGames()
	{
		TallenorPlatformSpecialSettings.OpenUrl(mAppMoreGamesLinkUrl, IsAppStoreUrlLinkForceOutSide);
	}
	
	#endregion
	
	#region step14 : local notifications
	
	public void InitLocalNotifications(bool pCancelAllOldOnes)
	{
	}
	
	public void CleanLocalNotifications()
	{
	}
	
	#endregion	
	
	#region gui
	/// <summary>
	/// Forwards application pause and resume to the ad SDK.
	/// </summary>
	private void OnApplicationPause(bool paused) {
		Chartboost.CBBinding.pause(paused);
	}

	/// <summary>
	/// While the indicator flag is set, draws a half-transparent black layer over the screen area
	/// captured in Start, then the indicator text centred in its band.
	/// </summary>
	private void OnGUI()
	{
		if (mIndicatorIsShowing)
		{
			if (indicatorMaskTexture != null)
			{
				GUI.color = new Color(0, 0, 0, 0.5f);
				GUI.DrawTexture(mIndicatorMaskArea, indicatorMaskTexture);
				// Restores the tint so GUI drawn afterwards is not darkened.
				GUI.color = Color.white;
			}
			
			if (string.IsNullOrEmpty(indicatorText) == false)
			{
				// A new style is built on every OnGUI call, using the label skin with centred text
				// and the size computed in Start.
				mIndicatorTextGuiStyle = new GUIStyle(GUI.skin.label);
				mIndicatorTextGuiStyle.alignment = TextAnchor.MiddleCenter;
				mIndicatorTextGuiStyle.fontSize = mIndicatorTextSize;
				GUI.Label(mIndicatorTextArea, indicatorText, mIndicatorTextGuiStyle);
			}
		}
	}
	
	#endregion
	
	#region promotion
	
	/// <summary>
	/// Requests an interstitial at the "sessionStart" location and waits until it fails to load or
	/// is dismissed; pCloseAction runs after either outcome.
	/// </summary>
	public IEnumerator PromotionViewShow(System.Action pCloseAction = null)
	{
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		Chartboost.CBManager.didFailToLoadInterstitialEvent += PromotionDidFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent += PromotionDidDismissInterstitialEvent;
		
		string _tLocation = "sessionStart";
		Chartboost.CBBinding.showInterstitial(_tLocation);
		
		// Unlike the other flows, this waits for real events on every non-editor platform and
		// simulates a dismissal only in the editors.
		if (Application.platform != RuntimePlatform.OSXEditor
			&&
			Application.platform != RuntimePlatform.WindowsEditor)
		{
			while (mProcessResult == ProcessResult.None)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			yield return new WaitForSeconds(1.0f);
			PromotionDidDismissInterstitialEvent(_tLocation);
		}
		
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= PromotionDidFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent -= PromotionDidDismissInterstitialEvent;
		
		if (pCloseAction != null)
		{
			pCloseAction();
		}
	}
	
	/// <summary>
	/// Sends a back press only while an ad impression is visible, then fades the screen mask to
	/// clear over 0.3 seconds.
	/// </summary>
	public void PromotionViewClose()
	{
		if (Chartboost.CBBinding.isImpressionVisible())
		{
			Chartboost.CBBinding.onBackPressed();
		}
		
		// hide shader fade mask
		GameMainController.SharedController.ScreenFadeMask(Color.clear, 0.3f);
	}

	/// <summary>
	/// A load failure ends the promotion wait and records the location and error as text.
	/// </summary>
	private void PromotionDidFailToLoadInterstitialEvent(string pLocation, Chartboost.CBManager.CBImpressionError pError)
	{
		Debug.Log (GetType() + "->PromotionDidFailToLoadInterstitialEvent: location: " + pLocation + ", error: " + pError);
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = "[" + pLocation + "]: " + pError;
	}
	
	/// <summary>
	/// A dismissal counts as success and records the location.
	/// </summary>
	private void PromotionDidDismissInterstitialEvent(string pLocation)
	{
		Debug.Log (GetType() + "->PromotionDidDismissInterstitialEvent: location: " + pLocation);
		mProcessResult = ProcessResult.ProcessSucceed;
		mProcessResultInfo = pLocation;
	}
	#endregion
}
