/*
 * Runs Tapdaq ads from one Unity singleton. Start initializes the SDK, and OnEnable subscribes to
 * its callbacks, so the config-loaded event starts a staggered request for a native content ad, a
 * video and a rewarded video. Availability callbacks set the shared CentralVariables flags that
 * the Show methods check. Showing an ad clears its flag and schedules a reload five seconds later.
 * The native ad's texture is cached once loaded so later panels reuse it. A validated rewarded
 * video grants the reward chosen by CentralVariables.videoAdRewardType.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class MediationSample : SingeltonBase<MediationSample> {

	/// <summary>
	/// Incremented only in ShowVideoInterstitial, once per video shown.
	/// </summary>
	public int adCount = 0;
	/// <summary>
	/// Child 0 of the panel most recently found by showMainMenuAd or showGameOverAd; both Disable
	/// methods hide whichever of these was set last.
	/// </summary>
	GameObject obj;
	public UnityEngine.UI.Image mainMenuImg;
	/// <summary>
	/// Stays null until the native ad for cpTag becomes available; every show and click method is
	/// gated on it being set.
	/// </summary>
	private Tapdaq.TDNativeAd nativeAdMain;
	private Tapdaq.TDNativeAd nativeAdGameOver;
	/// <summary>
	/// Becomes true once DisplayNativeAd receives a non-null texture, after which panels reuse img
	/// instead of loading again.
	/// </summary>
	public bool CpImgAvailable;
	Texture2D img;
	public GameObject FailureDialog;
	public GameObject SuccessDialog;
	public string url;
	public Texture mainMenuTexture;
	GameObject obj1;
	/// <summary>
	/// True only when the last ShowRewardedVideoInterstitial call found no rewarded ad loaded;
	/// OnAdNotAvailable reads it to decide on the failure dialog.
	/// </summary>
	bool isRewardedVideoRequested;

	/// <summary>
	/// These tag values must match the literals compared in the callback handlers, or loaded ads
	/// will never set their flags.
	/// </summary>
	private string simpleVideoTag = "video";
	private string rewardeVideoTag = "rewardedvideo";
	private string cpTag = "mainmenu";

		public bool isFirst = true;
	// Use this for initialization
	void Start () {
		SingeltonBase<GAManager>.Instance.LogDesignEvent("Tapdaq:Init");
		// Unity runs OnEnable before Start, so the handlers are already subscribed when
		// initialization reports its config.
		Tapdaq.AdManager.Init();
	}

	void OnEnable(){
		// Each subscription here is removed in OnDisable, so a disabled object receives no ad
		// callbacks.
		Tapdaq.TDCallbacks.TapdaqConfigLoaded += ConfigLoaded;

		Tapdaq.TDCallbacks.AdAvailable += AdAvailable;
		Tapdaq.TDCallbacks.AdNotAvailable += OnAdNotAvailable;
		Tapdaq.TDCallbacks.AdError += OnAdError;
		Tapdaq.TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
		Tapdaq.TDCallbacks.AdDidDisplay += OnAdDisplayed;

		Tapdaq.TDCallbacks.AdClicked += OnAdClicked;
		Tapdaq.TDCallbacks.AdClosed += OnAdClosed;
	}
	
	void OnDisable()
	{
		Tapdaq.TDCallbacks.TapdaqConfigLoaded -= ConfigLoaded;

		Tapdaq.TDCallbacks.AdAvailable -= AdAvailable;
		Tapdaq.TDCallbacks.AdNotAvailable -= OnAdNotAvailable;
		Tapdaq.TDCallbacks.AdError -= OnAdError;
		Tapdaq.TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
		Tapdaq.TDCallbacks.AdDidDisplay -= OnAdDisplayed;
		
		Tapdaq.TDCallbacks.AdClicked -= OnAdClicked;
		Tapdaq.TDCallbacks.AdClosed -= OnAdClosed;
	}
	
	
	void ConfigLoaded() {
		Debug.Log ("Tapdaq:Cofig Loaded");
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:Initialized");
		// Starts the staggered first load of all three ad kinds.
		StartCoroutine(loadAd());
	}
	
	private void AdAvailable(Tapdaq.TDAdEvent e) 
	{	
		Debug.Log ("Tapdaq:Ad Available Event");
		// Each branch matches both ad type and tag; events for any other combination are only
		// logged.
		if(e.adType == "NATIVE_AD" && e.tag == cpTag) {
			Debug.Log ("Tapdaq:CP Loaded");
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:mainmenu:Loaded");
			nativeAdMain = Tapdaq.AdManager.GetNativeAd(Tapdaq.TDNativeAdType.Content,cpTag);

			// Shown at once, but it does nothing unless a main menu panel is present in the scene.
			showMainMenuAd();
		}

		// An interstitial tagged advert is shown the moment it becomes available.
		if(e.adType == "INTERSTITIAL" && e.tag == "advert") {
			Tapdaq.AdManager.ShowInterstitial("advert");
		}

		if(e.adType == "VIDEO" && e.tag == "video") {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:Ad:Loaded");
			// ShowVideoInterstitial reads this flag and clears it after showing.
			CentralVariables.isVideoLoaded = true;
			Debug.Log("Tapdaq:Loaded Video Ad");
		}


		if(e.adType == "REWARD_AD" && e.tag == "rewardedvideo") {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:RewardedAd:Loaded");
			CentralVariables.isRewardedVideoLoaded = true;
			Debug.Log ("Tapdaq:Loaded Rewarded Ad");
		}
	}	

	
	void OnAdDisplayed(Tapdaq.TDAdEvent e) {
		Debug.Log ("OnAdDisplayed"+e.ToString());

		if(e.adType == "NATIVE_AD" && e.tag == cpTag) {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:mainmenu:Displayed");
		}

		if(e.adType == "VIDEO" && e.tag == "video") {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:Ad:Displayed");
		}


		if(e.adType == "REWARD_AD" && e.tag == "rewardedvideo") {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:RewardedAd:Displayed");
		}

	}

	void OnAdClicked(Tapdaq.TDAdEvent e){
		if(e.adType == "VIDEO" && e.tag == "video") {
		}
		
		
		if(e.adType == "REWARD_AD" && e.tag == "rewardedvideo") {
		}
	}
	void OnAdClosed(Tapdaq.TDAdEvent e){
		if(e.adType == "VIDEO" && e.tag == "video") {
		}
		
		
		if(e.adType == "REWARD_AD" && e.tag == "rewardedvideo") {
		}
	}
	
	/// <summary>
	/// The failure dialog appears only for a rewarded video that the user asked for while none was
	/// loaded. Background loads and plain video failures are just logged.
	/// </summary>
	void OnAdNotAvailable(Tapdaq.TDAdEvent e) {
		if(e.adType == "REWARD_AD" && e.tag == "rewardedvideo") {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:RewardedAd:NoInventory");
			// Without this check, a failed background reload would pop the dialog even though the
			// user never asked for a video.
			if(isRewardedVideoRequested) {
				Instantiate(FailureDialog, FailureDialog.transform.position, Quaternion.identity);
			}
		} else if(e.adType == "VIDEO" && e.tag == "video") {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:Ad:NoInventory");
		}
		Debug.Log ("OnAd Not Available" + e.ToString());
	}
	
	void OnAdError(Tapdaq.TDAdEvent e) {
		Debug.Log ("On Ad Error" + e.message);
	}

	public void LoadNativeCp() {
		Debug.Log ("Tapdaq:CP Loading");
		SingeltonBase<GAManager>.Instance.LogDesignEvent("Tapdaq:mainmenu:Request");
		Tapdaq.AdManager.LoadNativeAdvertForTag(cpTag, Tapdaq.TDNativeAdType.Content);
	}

	//Complete call back from Tapdaq as Texture is loaded
	void DisplayNativeAd(Tapdaq.TDNativeAd myNativeAd, UITexture image, Tapdaq.TDNativeAdType nativeAdType) {		


		Debug.Log ("Tapdaq:Show Ad");
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:mainmenu:Displayed");

		// On a null texture CpImgAvailable stays false, so the next show call tries LoadTexture
		// again.
		Texture2D texture = myNativeAd.texture;
		if(texture == null) {
			Debug.LogError("Texture not loaded");
			return;
		}

		img = texture;
		CpImgAvailable = true;

		// This is the panel child field set by the show method before ShowNativeAd was called, not
		// the ad parameter.
		obj.SetActive(true);
		image.mainTexture = img;
	}
	
	public void ShowNativeAd(UITexture im) {
		Debug.Log ("Tapdaq:Show Native Ad");
		// Texture loading is asynchronous; the delegate's obj parameter is the native ad, and
		// DisplayNativeAd runs when loading completes. Callers ensure nativeAdMain is set.
		nativeAdMain.LoadTexture(
			delegate(Tapdaq.TDNativeAd obj) { DisplayNativeAd(obj, im, Tapdaq.TDNativeAdType.Content); });
	}

	public void LoadVideoInterstitial()
	{
		Debug.Log ("Tapdaq:Loading Video Ad");
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:Ad:LoadRequest");
		Tapdaq.AdManager.LoadVideoWithTag(simpleVideoTag);
	}
	
	public void ShowVideoInterstitial()
	{
		if (CentralVariables.isVideoLoaded == true) {
			adCount++;
			Debug.Log ("Tapdaq:Show Video Ad");
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:Ad:Displayed");
			Tapdaq.AdManager.ShowVideo (simpleVideoTag);
			// The flag is cleared here, and the later AdAvailable event from the reload sets it
			// again.
			StartCoroutine(loadVideoAd());
			CentralVariables.isVideoLoaded = false;
		}
	}
	
	public void LoadRewardedVideoInterstitial()
	{
		Debug.Log ("Tapdaq:Loading Rewarded Video Ad");
		SingeltonBase<GAManager>.Instance.LogDesignEvent("Tapdaq:RewardedAd:LoadRequest");
		Tapdaq.AdManager.LoadRewardedVideoWithTag(rewardeVideoTag);
	}
	
	public void ShowRewardedVideoInterstitial()
	{
		// Set before branching: a call with an ad loaded resets it to false.
		isRewardedVideoRequested = !CentralVariables.isRewardedVideoLoaded;
		if (CentralVariables.isRewardedVideoLoaded == true) {
			Debug.Log ("Tapdaq:Show Rewarded Video Ad");
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:RewardedAd:Displayed");
			Tapdaq.AdManager.ShowRewardVideo (rewardeVideoTag);
			StartCoroutine(LoadRewardedAd());
			CentralVariables.isRewardedVideoLoaded = false;
				} else 
		{
			// With no RewardController in the scene, nothing tells the user that no video is
			// available.
			RewardController reward = FindObjectOfType(typeof(RewardController)) as RewardController;
			if(reward)
			{
				reward.showNoVideo();
			}
		}
	}
	
	/// <summary>
	/// The reward is granted only on this validation callback, not when the video is shown or
	/// closed.
	/// </summary>
	void OnRewardVideoValidated(Tapdaq.TDVideoReward videoReward) {
		GetRewarded ();
	}

	public void GetRewarded()
	{
		// Exactly one branch runs, chosen by the reward type; any other value grants nothing.
		if(CentralVariables.videoAdRewardType == CentralVariables.VideoAdReward.REVIVE) 
		{
			HudMenuListenerNew.vCheck = true;
			HudMenuLocalize hud = GameObject.FindWithTag("Hud").GetComponent<HudMenuLocalize>();
			hud.revivePlayer();
		} else if(CentralVariables.videoAdRewardType == CentralVariables.VideoAdReward.FREE_COINS)
		{
			RewardController reward = FindObjectOfType(typeof(RewardController)) as RewardController;
			if(reward)
			{
				reward.adReward();
			}
		}
		else if(CentralVariables.videoAdRewardType == CentralVariables.VideoAdReward.PLAYER_UNLOCK)
		{
			SkateCharacterMenuLocalize skate = GameObject.FindWithTag("VehicleSelectionMenu").GetComponent<SkateCharacterMenuLocalize>();
			skate.PlayFreeRun();
		}

	}
	/// <summary>
	/// Timing example: if config loads at t=0, the native ad is requested at 5s, the video at 10s
	/// and the rewarded video at 15s.
	/// </summary>
	IEnumerator loadAd(){
		Debug.Log ("Tapdaq: Loading Ad");
		yield return new WaitForSeconds (5f);
		LoadNativeCp ();
		yield return new WaitForSeconds (5f);
		LoadVideoInterstitial ();
		yield return new WaitForSeconds (5f);
		LoadRewardedVideoInterstitial ();
	}

	IEnumerator loadVideoAd(){
		Debug.Log ("Tapdaq: Loading Ad");
		yield return new WaitForSeconds (5f);
		LoadVideoInterstitial ();
	}

	IEnumerator LoadRewardedAd(){
		Debug.Log ("Tapdaq: Loading Ad");
		yield return new WaitForSeconds (5f);
		LoadRewardedVideoInterstitial ();
	}



	IEnumerator loadAdMainMenu() {
		
		if(nativeAdMain != null) {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("TAPDAQ:MainMenu:AdLoaded");
		}
		WWW www = new WWW(url);
		Debug.Log ("Tapdaq:Url " + url);
		yield return www;

		mainMenuTexture = www.texture;

		showMainMenuAd ();
	}

	public void showMainMenuAd () {

		Debug.Log ("Tapdaq:ShowMainMenu");
		// Needs the native ad first; the panel is found by tag, and its first child carries the ad
		// image.
		if(nativeAdMain != null) {
			GameObject panel = GameObject.FindGameObjectWithTag("TapdaqPanelMainMenu");
			
			if(panel) {
				Debug.Log("Tapdaq:CPIMg" + CpImgAvailable);
				obj = panel.transform.GetChild(0).gameObject;
				// With a cached texture the image is shown right away; otherwise obj stays as it
				// is until DisplayNativeAd activates it.
				if(CpImgAvailable)
				{
					obj.SetActive (true);
					obj.GetComponent<TapdaqEventListner>().tapdaqUI.mainTexture = img;
				}
				else 
				{
					ShowNativeAd(obj.GetComponent<TapdaqEventListner>().tapdaqUI);
				}
				// Pulses the ad to 1.1 times its size and back, ping-pong, over 0.8 seconds.
				iTween.ScaleBy(obj, iTween.Hash("x",1.1f,"y",1.1f,"looptype","pingpong","easetype","linear","time",.8f));
				// The impression is reported even while the texture is still loading.
				Tapdaq.AdManager.SendNativeImpression(nativeAdMain);
			}
		}
	}

	public void DisableMainMenuAd () {
		if (obj) {
			obj.SetActive (false);
		}
	}

	public void GoToMainMenuUrl () {
		// Only reports the click and logs it; nothing here opens a page.
		Tapdaq.AdManager.SendNativeClick(nativeAdMain);
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:mainmenu:Click");
	}



	public void showGameOverAd (bool GameOver) {

		if (nativeAdMain != null) {
			Debug.Log ("Tapdaq Showing Panel");
			GameObject panel;
			// The flag chooses between the game-over panel and the revive panel; both reuse the
			// main native ad and its cached image.
			if(GameOver) {
				panel = GameObject.FindGameObjectWithTag ("TapdaqPanelGameOver");
			} else {
				panel = GameObject.FindGameObjectWithTag ("TapdaqPanelRevive");
			}
			
			if (panel) {
				Debug.Log ("Tapdaq:Native Ad"+nativeAdMain.ToString());
				obj = panel.transform.GetChild(0).gameObject;
				if(CpImgAvailable)
				{
						obj.SetActive (true);
						obj.GetComponent<TapdaqEventListner>().tapdaqUI.mainTexture = img;
				}
				else
				{

					ShowNativeAd(obj.GetComponent<TapdaqEventListner>().tapdaqUI);
				}
				iTween.ScaleBy(obj, iTween.Hash("x",1.1f,"y",1.1f,"looptype","pingpong","easetype","linear","time",.8f));
				Tapdaq.AdManager.SendNativeImpression(nativeAdMain);
			}
		}
	}

	/// <summary>
	/// Hides the shared obj, so it acts the same as DisableMainMenuAd.
	/// </summary>
	public void DisableGameOverAd () {
		if (obj) {
			obj.SetActive (false);
		}
	}

	public void GoToGameOverUrl () {
		Tapdaq.AdManager.SendNativeClick(nativeAdMain);
		// Logs the same event name as GoToMainMenuUrl.
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tapdaq:mainmenu:Click");
	}
}
