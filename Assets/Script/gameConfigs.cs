/*
 * Loads a remote XML configuration at startup and turns it into per-page ad action lists, ad
 * timers, version and skip settings and popup levels, held mostly in static fields. The download
 * tries xmlPaths3 first, then backupLink, then a bundled Resources text asset. Screens call
 * runActions with a page key, which runs that page's action list. Each matched action either shows
 * an Admob interstitial through the Android Java bridge class, shows a Unity Ads fallback, or
 * sends "showInterstitial" to other components on this GameObject. The single instance persists
 * across scenes and is reachable through mee. Toasts, sharing, popups and install checks all go
 * through static calls on the same Java class.
 */
using UnityEngine;
using System.Text;

using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;
using System.Linq;
using System.Xml;
using UnityEngine.UI;
using p31.rest;

public class gameConfigs : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; xmlparseNSetData also writes SubscribePopupInThisLevels
    /// through it.
    /// </summary>
    public static gameConfigs mee;
    public List<int> SubscribePopupInThisLevels;
    /// <summary>
    /// Minimum seconds between interstitials. The XML adtoaddelay attribute can overwrite it, and
    /// it sets requestAt (AdmobTimer - 15) and the initial adShownAt.
    /// </summary>
    public int AdmobTimer = 90;
    public static string imgLinkTo;
    public static string needChartBoost;
    public static bool ForMobile = true;
    public static int isFBShareCoinsGive = 0;

    /// <summary>
    /// Shared guard so that loadmenusomedelay and the ten-second loadNextSceneForceFully start the
    /// scene load only once between them.
    /// </summary>
    public static bool LoadedNextScene = false;

	public string adMobID="admobid";
	public  string UnityGameID;
	/// <summary>
	/// When true, several ad gates ignore the NoAdsDone purchase flag. The XML menu ad, and a
	/// default ACTION_Chart on page '1', are also enabled even if the config turns them off.
	/// </summary>
	public bool testingBuild=true;

	public int rateWithCoins=1;
	public int gameXML_ID=0;

	private  bool needMenuAd;
	private string menuAdImgPath=string.Empty;
	public string backupLink="yourcompanypath/allcomman.xml";
	public string xmlPaths3="s3bucketpath/allcomman.xml";
	
	private bool needAdRotation;
	public  string supportEmail=string.Empty;
	
	/// <summary>
	/// Time.time of the last shown ad. Starting at -90 with AdmobTimer 90 gives -90 + 90 = 0, so
	/// the first check passes as soon as Time.time is above 0.
	/// </summary>
	private float adShownAt=-90;
	/// <summary>
	/// Seconds after a shown Admob ad before the next LOADADMOB preload is requested through
	/// Invoke.
	/// </summary>
	private int requestAt=75;
	private bool firstTimeImpression;

	public List<int> ratingPopupInThisLevels = new List<int> { 1, 7, 13, 27, 39, 45, 63 };
	public List<int> invitePopupInThisLevels = new List<int> { 10, 18, 33, 49, 57, 72, 85, 99, 125, 140, 155, 175, 205, 230 };
	public int ratingTimeInSec=0;
	/// <summary>
	/// Start of the rating popup window in showAdmobAd. It is reset to Time.time when the config is
	/// applied, then pushed ratingTimeInSec*2 ahead each time the prompt shows.
	/// </summary>
	private float popUpTiming=1;
	public static bool ShowDiscountPopup=false;
	public static string myReferrer=string.Empty;
	public static string myEmailJava=string.Empty;
	public static string[] NewPlayMoreGames = new string[] { "com.calvivia.cookieparadise", "com.calvivia.farmparadise", "com.calvivia.cakejam" };
	
	public string gameName ="yourgamename";
	private int k;
	public GameObject updatePopup;
	string action=string.Empty;
	/// <summary>
	/// Rotation state: 1 means the next Admob action calls showAdmobAd, and 2 means it sends
	/// showInterstitial instead. A successful Admob show sets it to 2, and the interstitial sets it
	/// back to 1.
	/// </summary>
	int nextRotAdIs=1;
	public string shareIconLink="http://share.example/trainsimulatoruphilldrive/fb/";
	
	/// <summary>
	/// Per-page action lists filled by checkpages from the XML page codes. They are static and only
	/// appended to here, so each parse adds entries.
	/// </summary>
	public static List<string> MENUfs=new List<string>();
    public static List<string> INGAMEfs = new List<string>();
    public static List<string> LEVELCOMPLETEfs=new List<string>();
    public static List<string> LEVELFAILfs = new List<string>();
	public static List<string> OTHERSfs=new List<string>();

    /// <summary>
    /// Page keys passed to runActions to choose which action list runs.
    /// </summary>
    public static string MENU_page = "menupage";
    public static string INGAME_page = "ingamepage";
    public static string LEVELCOMPLETE_page = "levelcompletpage";
    public static string LEVELFAIL_page = "levelfailpage";
    public static string OTHER_page = "otherspage";
    /// <summary>
    /// Action names stored in the page lists. loadActions matches only ACTION_Admob and
    /// ACTION_Chart.
    /// </summary>
    public static string ACTION_Promo = "Actionpromo";
    public static string ACTION_Admob = "Actionadmob";
    public static string ACTION_Chart = "Actionchartboost";

    
    public static string menuAdClickLink = string.Empty;
    public static string MoreAdClickLink=string.Empty;
    public static string NoAdsDone = "noadsdata";
    public static bool ismoreGamesShowing = false;

    public GameObject newExitObjectU5;
	public static bool isUdatePopup=false;
    public static int currentLevelNumberU5 = 0;
    public static bool IsFBLoggedIn = false;
    private static bool firstTimeAdmob = true;
    public static bool isLfail=false;
    public static bool IsSubscribePopupOpened = false;
    
    /// <summary>
    /// Counts Admob-or-Unity choices in showAdmobAd. With M_rotationAds nonzero, even counts go to
    /// Admob and odd counts to Unity Ads.
    /// </summary>
    public static int Ad_mcount = 0;
    public static string gamePackageID=string.Empty;
    public static List<string> Rotaion_type = new List<string>();
    /// <summary>
    /// Read from the XML needRotationAds attribute. A value of 0 turns off the Admob/Unity
    /// alternation, so every non-fail call tries Admob.
    /// </summary>
    public static int M_rotationAds=0;
	
     public static float LcAdDelay = 1.3f;
     public static float LfAdDelay = 0.7f;
     /// <summary>
     /// Store version read from the XML. On the menu page it is compared with the installed
     /// versionName to decide whether to open updatePopup.
     /// </summary>
     public static string playStoreVersion="0.1";

    /// <summary>
    /// Keeping the object across scene loads preserves the config and ad state. The coroutine loads
    /// the next scene after ten seconds if config loading has not already done so.
    /// </summary>
    void Awake()
    {  
        DontDestroyOnLoad(gameObject);
        mee = this;
		
        StartCoroutine(loadNextSceneForceFully(10f));
    }

	/// <summary>
	/// Forwards the subject, the body and supportEmail to the Java bridge.
	/// </summary>
	public void sendGmailFeebBack(string subject,string text)
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
		 jc.CallStatic("sendGmail", subject,text,supportEmail);
	 }
	
		
	/// <summary>
	/// Runs in order: the first-install ping, the configuration warnings shown as toasts, the XML
	/// download and its fallbacks, passing IDs to Java, and Unity Ads initialization.
	/// </summary>
	IEnumerator Start ()
	{   
		// The nested if limits the install ping to mobile builds and to the first launch, which is
		// marked by the firsttimeinstall key.
		if(ForMobile)
		if (!PlayerPrefs.HasKey("firsttimeinstall"))
		{
			PlayerPrefs.SetString("firsttimeinstall", "true");
			StartCoroutine(installstore());

		}

		if (gameName == "yourgamename")
		{
            Debug.LogWarning("Nullll error gamename not mentioned...");
            jarToast("Check: Game name Not mentioned..");
		}
        if (testingBuild)
        {
            jarToast("Check: Its Only For Testing, Not a Release Build, All Ads are ON");
        }
	    // A zero ID is replaced by 1, so the game node read later is gameconfigs/g1.
	    if(gameXML_ID==0) {
		   gameXML_ID=1;
           Debug.LogWarning("Nullll Error...You forgot to change gameXML_ID..?");
           jarToast("Check: Xml ID not Mentioned.");
		}
        if (adMobID == "admobid")
        {
            Debug.LogWarning("Nullll Error...Admob ID..?");
            jarToast("Check: Admob ID not Mentioned.");
        }

		// Primary config download. On success the parse happens inline; on error the backup chain
		// starts in a separate coroutine while Start continues.
		WWW www=new WWW(xmlPaths3);
			yield return www;
			if(www.error==null){
				xmlparseNSetData(www.text);
			}else{
				Debug.Log("Unity XMl S3 ERROR111: "+www.error);
				StartCoroutine(loadBackupUrl());
				Analytics.gua.sendEventHit("gamexml","s3error");
			}

		 AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");

		 	jc.CallStatic("SetIDsToJar", adMobID,gameName);
		 	
		 	if (Advertisement.isSupported)
		 	{
             Advertisement.Initialize(UnityGameID);
		 	}

			
	    // Loads the bundled XML that forlocalXML parses as the last fallback. This assignment
	    // happens after the backup coroutine has already been started.
	    textAsset= (TextAsset)Resources.Load(xmlNameInResouse);
         if(textAsset == null)
         {
             jarToast("Check: Not Found "+xmlNameInResouse+" XML in Resource");
         }
        

	}
    /// <summary>
    /// Second tier of the config chain: it fetches backupLink, and on error parses the Resources
    /// asset through forlocalXML.
    /// </summary>
    IEnumerator loadBackupUrl()
    {
        
        WWW www = new WWW(backupLink);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("Balutm xml is loading from backup path");
            xmlparseNSetData(www.text);
        }
        else
        {
            Debug.Log("Unity XMl Backup ERROR22: " + www.error);
            Analytics.gua.sendEventHit("gamexml", "backupsiteerror");
            forlocalXML();
        }
    }
	/// <summary>
	/// Gate: more than AdmobTimer seconds since adShownAt, and no no-ads flag. A level fail goes
	/// straight to Unity Ads; otherwise the parity of Ad_mcount picks the network. With
	/// M_rotationAds=1, counts 0, 1 and 2 give Admob, Unity, Admob. When the gate fails, the else
	/// branch may show the rating prompt instead.
	/// </summary>
	void showAdmobAd()
    {
        if (Time.time > (adShownAt + AdmobTimer) && PlayerPrefs.GetString(NoAdsDone) != "true")
        {
            if (isLfail)
            {
                ShowUnityAd();
                adShownAt = Time.time;
            }
            else if (Ad_mcount % 2 == 0 || gameConfigs.M_rotationAds == 0)
            {
                Ad_mcount++;
                AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
                // The bridge returns a string. More than two characters counts as an ad shown;
                // null or empty also triggers a toast.
                string admobResult = jc.CallStatic<string>("SHOWADMOB");
                if (admobResult == null || admobResult == string.Empty)
                {
                    jarToast("Error you are using Old Jar file, Take latest Jar from Pellato TM ");
                }
                // On success, the next preload is scheduled requestAt seconds later and rotation
                // moves to the interstitial side.
                if (admobResult != null && admobResult.Length > 2)
                {
                    firstTimeImpression = true;
                    nextRotAdIs = 2;
                    adShownAt = Time.time;
                    print("balatm ready showing admob in GameConfigs");
                    Invoke("nextRequest", requestAt);
                }
                else
                {
                    Debug.Log("Balutm Admob not yet ready in GameConfigs");
                    // When no ad is ready, one immediate load request is sent, and
                    // firstTimeImpression then blocks further immediate requests.
                    if (!firstTimeImpression)
                    {
                        Debug.Log("admob load Again...");
                        nextRequest();
                        firstTimeImpression = true;

                    }
                }
            }
            else
            {
                Ad_mcount++;
                ShowUnityAd();
                adShownAt = Time.time;
            }

        }
        else
        {
            print("balatm NoAdmobtoDisplay reson=__Noads=" + PlayerPrefs.GetString(NoAdsDone));
            // With ratingTimeInSec 60 and popUpTiming 100, the prompt can show after time 160.
            // popUpTiming then becomes now+120, so the next prompt needs Time.time above now+180.
            if (ratingTimeInSec != 0){
				if( Time.time > (popUpTiming + ratingTimeInSec)) {
				  if(PlayerPrefs.GetString("rated") == "false") {
						AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
						jc.CallStatic("SHOWRATING","If you enjoy playing "+gameName+", please take a moment to rate it. Thanks for the support!");
						print("balatm showing rating2");
				  		popUpTiming=Time.time+(ratingTimeInSec*2);
				  } else {
				  	print("mirono tm already rated..");
				  }
				}
			}
        }
	}
	/// <summary>
	/// Asks the Java side to preload an Admob ad. It is invoked after a shown ad and called
	/// directly when no ad was ready.
	/// </summary>
	void nextRequest()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
        jc.CallStatic("LOADADMOB");
        print("balatm requesteddd admob...");
	}
	/// <summary>
	/// Called every frame from Update. Escape toggles ismoreGamesShowing unless the subscribe popup
	/// is open.
	/// </summary>
	void checkEscapeKey()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !IsSubscribePopupOpened)
        {
            Debug.Log("unity Clicked...onEscp");
            if (ismoreGamesShowing) { 
				ismoreGamesShowing=false;
			} else {
				ismoreGamesShowing=true;
			}
        }
    }

    /// <summary>
    /// Sends the first Admob preload once per session, since firstTimeAdmob is static, and only
    /// when the no-ads flag is not set. It is called from the in-game page.
    /// </summary>
    public void loadAdmobForMenu()
    {
        if (firstTimeAdmob && PlayerPrefs.GetString(NoAdsDone) != "true")
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
            jc.CallStatic("LOADADMOB");
            print("balatm frist ad requesteddd admob...");
            firstTimeAdmob = false;
        }
    }

    /// <summary>
    /// System.Version needs at least major and minor parts, so a single number gets ".0" appended:
    /// "2" becomes 2.0, while "1.5" stays 1.5.
    /// </summary>
    static System.Version versionOf(string versionName)
    {
        return new System.Version(versionName.Contains(".") ? versionName : versionName + ".0");
    }

	/// <summary>
	/// Entry point for screens. It resets isLfail, records the level, runs that page's action list,
	/// reports the page through Analytics.gua and sends a page-specific message to this GameObject.
	/// On a level fail, isLfail is set before the actions run, so showAdmobAd uses Unity Ads.
	/// </summary>
	public void runActions(string page,int levelNumber)
    {
        isLfail = false;
        currentLevelNumberU5 = levelNumber;
		if(page == MENU_page)
		{Debug.Log("Menu------------------");
			loadActions(MENUfs);
			Analytics.gua.sendEventHit("pagesn","Menu");
			AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
			// The update check runs only while firstTimeAdmob is still true, which is until the
			// in-game page first calls loadAdmobForMenu. isUdatePopup limits it to one popup.
			if(firstTimeAdmob)
			{
				string versionName= jc.CallStatic<string>("getVersionName");
				Debug.Log("Balutm versions "+versionOf(gameConfigs.playStoreVersion)+">"+versionOf(versionName));
                if (versionOf(gameConfigs.playStoreVersion) > versionOf(versionName) && !isUdatePopup)
                {
					Debug.Log("Balutm Update version Now..");
					isUdatePopup=true;
					if(updatePopup)
					{
					   updatePopup.SetActive(true);
					   isUdatePopup=true;
					}
                }
			}

			string referrer= jc.CallStatic<string>("getReferrernow");
			// SendMessage without options requires a receiver on this GameObject; Unity logs an
			// error when none has the method.
			gameObject.SendMessage("myreferrer",referrer);
			gameObject.SendMessage("onMenuPageAdEvent");
            
		}	
		else if(page == INGAME_page)
		{ loadAdmobForMenu();
			loadActions(INGAMEfs);
			print("balatm in Inmgame_________________");
				Analytics.gua.sendEventHit("pagesn","INGame");
			gameObject.SendMessage("onIngamePageEvent");
		}
		else if(page == LEVELCOMPLETE_page)
		{
			loadActions(LEVELCOMPLETEfs);
			print("balatm in LEVELCOMPLETE_page_____________________");
				Analytics.gua.sendEventHit("pagesn","LComplete");
			gameObject.SendMessage("onLevelCompletePageAdEvent");
		}
		else if(page == LEVELFAIL_page)
		{
            isLfail = true;
			loadActions(LEVELFAILfs);
			print("balatm in LEVELFAIL_page__________________");
				Analytics.gua.sendEventHit("pagesn","LFail");
			gameObject.SendMessage("onLevelFailPageAdEvent");
		}
		else if(page == OTHER_page)
		{
			loadActions(OTHERSfs);
			print("balatm in OTHERS_page__________________");
			gameObject.SendMessage("onOthersPageAdEvent");
		}
	}

    /// <summary>
    /// Runs each action string in list order. Duplicate entries run again, and unmatched strings
    /// are ignored.
    /// </summary>
    void loadActions(List<string> allActions)
    {
        Debug.Log("Balutm LoadActions Count = "+allActions.Count);
        for (k = 0; k < allActions.Count; k++)
        {
            action = allActions[k];
		    Debug.Log("Balutm unity Run Action****************"+action);
            if (action == gameConfigs.ACTION_Admob)
            {
                // Without rotation, every Admob action goes to showAdmobAd. With rotation,
                // nextRotAdIs alternates between showAdmobAd and a showInterstitial message, and
                // the message is still spaced by AdmobTimer.
                if (!needAdRotation)
                {
                    Debug.Log("Balutm no Rotation Ads");
                    showAdmobAd();
                }
                else
                {
                    Debug.Log("Balutm in Rotation Mode=" + nextRotAdIs);
                    if (nextRotAdIs == 1)
                    {
                        showAdmobAd();
                    }
                    else if (nextRotAdIs == 2)
                    {
                        if (Time.time > (adShownAt + AdmobTimer))
                        {
                            // testingBuild overrides the no-ads purchase flag here.
                            if(PlayerPrefs.GetString(gameConfigs.NoAdsDone) != "true" || testingBuild)
                            {
                                nextRotAdIs = 1;
                                gameObject.SendMessage("showInterstitial");
                                adShownAt = Time.time;
                            }                           
                        }
                    }
                }
            }//------else if ACTION_Admob--------

            else if (action == gameConfigs.ACTION_Chart)
            {
                if (PlayerPrefs.GetString(gameConfigs.NoAdsDone) != "true" || testingBuild)
                {
                    gameObject.SendMessage("showInterstitial");
                }
                else
                {
                    Debug.Log("balutm no chartboost reson=Noads" + PlayerPrefs.GetString(NoAdsDone));
                }
            }//-------else if ACTION_Chart------
        }			
	}//END loadActions-------------
   
    /// <summary>
    /// Shows an ad only if Unity Ads reports ready. Callers in showAdmobAd update adShownAt either
    /// way.
    /// </summary>
    public void ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackhandler;
            Advertisement.Show(options);
        }
    }

    /// <summary>
    /// On Failed, falls back to showing Admob through the bridge; Finished and Skipped only log.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        Debug.Log("AdCallbackHandler");
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped.");
                break;
            case ShowResult.Failed:
                AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
                string admobResult = jc.CallStatic<string>("SHOWADMOB");
                if (admobResult == null || admobResult == string.Empty)
                {
                    jarToast("Error you are using Old Jar file, Take latest Jar from Pellato TM ");
                }
                    break;
        }
    }

    public static void moreGames()
    {
        Debug.Log("moregames...");
		
        
    }



    /// <summary>
    /// Each character of pageKeys routes the action to a page list: '1' menu, '2' in-game, '3'
    /// level complete, '4' level fail, '5' others, and 'r' turns on rotation. For example, "24r"
    /// adds the action to INGAMEfs and LEVELFAILfs and enables rotation. Any other character is
    /// ignored.
    /// </summary>
    void checkpages(string pageKeys,string action) {      
        for (k = 0; k < pageKeys.Length; k++)
        {
            if (pageKeys[k] == '1')
            {
                MENUfs.Add(action);
            }
            else if (pageKeys[k] == '2')
            {
                INGAMEfs.Add(action);
            }
            else if (pageKeys[k] == '3')
            {
                LEVELCOMPLETEfs.Add(action);
            }
            else if (pageKeys[k] == '4')
            {
                LEVELFAILfs.Add(action);
            }
            else if (pageKeys[k] == '5')
            {
                OTHERSfs.Add(action);
            }else if(pageKeys[k]=='r')
            {
                needAdRotation=true;
            }
        }
	}//END checkpages-----------
    /// <summary>
    /// After each scene load the async loader is hidden. The plus buttons are also hidden in every
    /// scene not named "Menu".
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
		AsyncLoaderObj.SendMessage("hideme",SendMessageOptions.DontRequireReceiver);
        if (Application.loadedLevelName != "Menu")
        {
            if (PlusButtonsAPIExample.mee)
            {
                PlusButtonsAPIExample.mee.HideButtons();
            }
        }
    }

    public GameObject AsyncLoaderObj;
    public void showAsyncLoader()
    {
        AsyncLoaderObj.SendMessage("showme", SendMessageOptions.DontRequireReceiver);
    }







   
    public string xmlNameInResouse="allcommon";
    TextAsset textAsset;
    /// <summary>
    /// Last fallback: parses the Resources asset if it loaded and holds more than two characters;
    /// otherwise no config is applied.
    /// </summary>
    void forlocalXML()
    {
        if (textAsset != null && textAsset.text.Length > 2)
        {
            xmlparseNSetData(textAsset.text);
        }
    }

    public XmlDocument xmlDoc;
    public bool Isx86;
    /// <summary>
    /// Applies the config in this order: the menu ad node mpad, the game node g&lt;gameXML_ID&gt;
    /// with its timers and page codes, PlayerPrefs defaults, then the skip node's versions, delays
    /// and popup levels.
    /// </summary>
    void xmlparseNSetData(string wwwtext)
    {
        xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(wwwtext);

        XmlNode menuAdNode = xmlDoc.SelectNodes("gameconfigs/mpad")[0];


        if (menuAdNode.Attributes.GetNamedItem("need").Value == "true" || testingBuild)
        {
            if (ImageLoader.mee.isPortraitGame)
            {
                menuAdImgPath = menuAdNode.Attributes.GetNamedItem("img1").Value;
            }
            else
            {  
                menuAdImgPath = menuAdNode.Attributes.GetNamedItem("img2").Value;
            }
            needMenuAd = true;
            menuAdClickLink = menuAdNode.Attributes.GetNamedItem("linkto").Value;
            print("menu link to " + menuAdClickLink);
        }

        XmlNode gameNode = xmlDoc.SelectNodes("gameconfigs/g"+gameXML_ID)[0];
       

		// st is split on '_' and must yield at least three parts. [0] is handed to ImageLoader for
		// the menu ad, [1] holds page codes for ACTION_Chart ("0" skips it), and [2] holds page
		// codes for ACTION_Admob. For example, [2]="23r" adds ACTION_Admob to the in-game and
		// level-complete pages and enables rotation.
		string[] pageKeys=gameNode.Attributes.GetNamedItem("st").Value.Split(new char[]{'_'});
        requestAt= AdmobTimer - 15;
        adShownAt = -AdmobTimer;

        try
        {
            if (gameNode.Attributes.GetNamedItem("needRotationAds") != null)
            {
               gameConfigs.M_rotationAds = int.Parse(gameNode.Attributes.GetNamedItem("needRotationAds").Value);
            }
        }
        catch (System.Exception)
        {
            gameConfigs.M_rotationAds = 0;
            Debug.Log("BalutmU5 error no adtoaddelay found in xml..");
        }
       
		try{
			// adtoaddelay overrides AdmobTimer. A value that does not parse as an integer leaves
			// the previous timer in place and is only logged.
			if(gameNode.Attributes.GetNamedItem("adtoaddelay") != null)	{
				string adValue=gameNode.Attributes.GetNamedItem("adtoaddelay").Value;
				if(adValue!=null && adValue.Length>0)
				{
	            AdmobTimer=int.Parse(adValue);
				}  
			}
		} catch(System.Exception){
	        Debug.Log("BalutmU5 error no adtoaddelay found in xml..");
		}

        try
        {
            // The same attribute is split on '_'. Only a value with two or more parts fills
            // Rotaion_type, and any exception adds "a" instead.
            if (gameNode.Attributes.GetNamedItem("adtoaddelay") != null)
            {
              string[] rotationTypes = gameNode.Attributes.GetNamedItem("adtoaddelay").Value.Split(new char[] { '_' });
              if (rotationTypes != null && rotationTypes.Length >1)
              {
                  Debug.Log("AAA rrrr " + rotationTypes.Length);
                  for (int i = 0; i < rotationTypes.Length; i++)
                  {
                      Rotaion_type.Add(rotationTypes[i]);
                      Debug.Log("swe " + i);
                  }
                     
              }
            }
        } catch (System.Exception)
        {
            Rotaion_type.Add("a");
        }
        Debug.Log("rrrr " + Rotaion_type.Count);
       // A timer under 15 would make AdmobTimer - 15 zero or negative, so requestAt is set to 1
       // and adShownAt to -1. With AdmobTimer 90, requestAt is 75 and adShownAt is -90.
       if(AdmobTimer<15){
		   requestAt=1;
		   adShownAt=-1;
		} else {
			requestAt=AdmobTimer-15;
			adShownAt=-AdmobTimer;
		}       
       

        // Operator precedence makes this (needMenuAd && pageKeys[0] != null) || testingBuild.
        if (needMenuAd && pageKeys[0] != null || testingBuild)
        {			
            ImageLoader.mee.loadImageForMenuAd( pageKeys[0],menuAdImgPath);
        }

        if (pageKeys[1] != null && pageKeys[1] != "0")
        {
            checkpages(pageKeys[1],gameConfigs.ACTION_Chart);
        }
		else if (testingBuild)
        {
            checkpages("1", gameConfigs.ACTION_Chart);
        }
        
        if (pageKeys[2] != null)
        {
            checkpages(pageKeys[2], gameConfigs.ACTION_Admob);
        }
        // The rating popup window counts from the moment the config is applied.
        popUpTiming = Time.time;

        print("Pellato(TM) Adsetup_200 (23 July 2015),ONE time only");
	    
        // Defaults are written only when a key is missing, so saved purchase and rating flags
        // persist.
        if(!PlayerPrefs.HasKey(NoAdsDone))
        {
            PlayerPrefs.SetString(NoAdsDone,"false");
        }
        if (!PlayerPrefs.HasKey("rated"))
        {
            PlayerPrefs.SetString("rated", "false");
        }
        if (!PlayerPrefs.HasKey("ratedWithCoins"))
        {
            PlayerPrefs.SetString("ratedWithCoins", "false");
        }

     
        // Without a menu ad, the next scene loads after ImageLoader's menuLevelLoadTime. Otherwise
        // this method schedules no load, and the ten-second fallback from Awake still applies.
        if(!needMenuAd){
			Invoke("loadmenusomedelay", ImageLoader.mee.menuLevelLoadTime);
		}

       
        XmlNodeList skipNodes = xmlDoc.SelectNodes("gameconfigs/skip");
        string levelxmlversion = skipNodes[0].Attributes.GetNamedItem("levelxmlversion").Value;
        string savedXmlVersion = PlayerPrefs.GetString("XMLVersionNew",string.Empty);
        // A changed levelxmlversion flags GameConfigs2015 to update its level XML and stores the
        // new version.
        if (levelxmlversion!=savedXmlVersion)
        {
			GameConfigs2015.ShouldUpdateXML =true;
            PlayerPrefs.SetString("XMLVersionNew", levelxmlversion);
        }



        GameConfigs2015.SetSkipLevel();
        // Default store version. x86 builds keep "1.0" unless x86Version is present; other builds
        // read gameversion.
        gameConfigs.playStoreVersion="1.0";
        if(Isx86)
        {
			if(xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("x86Version")!=null)
			{
				gameConfigs.playStoreVersion=xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("x86Version").Value;
			}
        } else{
			gameConfigs.playStoreVersion=xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("gameversion").Value;
		}

        string isFullScreen = xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("isfullscreen").Value;
        if (isFullScreen == "true")
        {
            Screen.fullScreen = true;
        }
        else
        {
            Screen.fullScreen = false;
        }

        // Invariant culture makes "1.3" parse the same on devices whose locale uses a comma as the
        // decimal separator.
        LcAdDelay= float.Parse(xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("lcaddelay").Value, System.Globalization.CultureInfo.InvariantCulture);
        LfAdDelay = float.Parse(xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("lfaddelay").Value, System.Globalization.CultureInfo.InvariantCulture);

        GameConfigs2015.mee.setMoreGames();


        XmlNode skipNode = xmlDoc.SelectNodes("gameconfigs/skip")[0];
        // A subcribeon value such as "5_12_20" replaces SubscribePopupInThisLevels with [5, 12,
        // 20]. A value of one character or none leaves the inspector list unchanged.
        if (skipNode.Attributes.GetNamedItem("subcribeon") != null && skipNode.Attributes.GetNamedItem("subcribeon").Value.Length > 1)
        {
            string[] levels = skipNode.Attributes.GetNamedItem("subcribeon").Value.Split(new char[] { '_' });
            gameConfigs.mee.SubscribePopupInThisLevels = new List<int>();
            for (int i = 0; i < levels.Length; i++)
            {
                gameConfigs.mee.SubscribePopupInThisLevels.Add(int.Parse(levels[i]));
            }
        }
        
        // Without the fbcoinsgive attribute, isFBShareCoinsGive keeps its previous value; an empty
        // value sets it to 0.
        if (skipNode.Attributes.GetNamedItem("fbcoinsgive")!=null)
        {
            if(skipNode.Attributes.GetNamedItem("fbcoinsgive").Value.Length>0){
				isFBShareCoinsGive=  int.Parse(skipNode.Attributes.GetNamedItem("fbcoinsgive").Value);
				Debug.Log("fbmoney "+isFBShareCoinsGive);
			}else{
				isFBShareCoinsGive=  0;
			}
        }
	}//END xmlparseNSetData---------
	
    /// <summary>
    /// Invoked from xmlparseNSetData. LoadedNextScene prevents a second load if the forced loader
    /// already ran.
    /// </summary>
    void loadmenusomedelay()
    {
        Debug.Log("LoadingMenu isOnDemandLevel=" + LoadedNextScene);
        if (!LoadedNextScene)
        {
            LoadedNextScene = true;
            ImageLoader.mee.AsyncOperationObj = Application.LoadLevelAsync(ImageLoader.mee.menuLevelName);
        }     
    }

    /// <summary>
    /// Fallback started in Awake; it loads the same scene as loadmenusomedelay if nothing has
    /// loaded it yet.
    /// </summary>
    IEnumerator loadNextSceneForceFully(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!LoadedNextScene)
        {
            LoadedNextScene = true;
            Debug.Log("-- Loading next scene forcefully");
            ImageLoader.mee.AsyncOperationObj = Application.LoadLevelAsync(ImageLoader.mee.menuLevelName);
        }   
    }
	
	void Update ()
    {
		checkEscapeKey();
	}
	
	 public void clickstorePHP(string to,string type){
		StartCoroutine(clickstore(to,type));
	}
	/// <summary>
	/// Reports a click to the stats server; the result is only logged.
	/// </summary>
	IEnumerator clickstore(string to,string type){
		WWW www  = new WWW("http://stats.example/gamedownload/click.php?click_from="+gamePackageID+"&click_to="+to+"&click_type="+type);
		yield return www;
		if(www.error==null)
		{
			print("balatm stored click to server.."+to+" "+type);
		}
		else{
				print("Error at click to server.."+www.error);
		}
	}
	
	/// <summary>
	/// Install ping sent from Start on the first launch; the result is only logged.
	/// </summary>
	IEnumerator installstore(){
		WWW www  = new WWW("http://stats.example/gamedownload/installcount.php?gamesid="+gamePackageID);
		yield return www;
		if(www.error==null)
		{
			print("balatm stored install to server..");
		}
		else{
				print("Error at install to server.."+www.error);
		}
	}

     public void shareWhatsapp(string msg){
		jarclass("shareWhatsapp",msg);
    }
     public void shareTwitter(string msg){
		jarclass("shareTwitter",msg);
    }	
    public void shareFBMessenger(string msg)
    {
		jarclass("shareFBMessenger",msg);
    }
  
    public void jarToast(string msg)
    {
		jarclass("showUnityMsg",msg);
    }
    /// <summary>
    /// The share and toast helpers all call a static method taking one string argument on the same
    /// Java class.
    /// </summary>
    public void jarclass(string method,string msg)
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
		jc.CallStatic(method, msg);
		 Debug.Log("JarClass Method="+method+" LogMsg="+msg);
	 }
	public void usePromoCode(string message,string code)
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
		jc.CallStatic("showPromoCode",message,code);
	}

	/// <summary>
	/// The Java side returns a string, and only exactly "true" counts as installed.
	/// </summary>
	public static bool isGameInstalled(string packageID)
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
		string installed =jc.CallStatic<string>("isInstalled",packageID);
        if (installed == "true")
        {
            return true;
        }
		return false;
	}

    /// <summary>
    /// An empty id selects the four-argument SHOWPOPUP call; otherwise id is passed as a fifth
    /// argument.
    /// </summary>
    public void showCustomPopup(string message,string yesbuttonname, string cancelbuttonname, string title="", string id="")
    {
        Debug.Log("showCustomPopup " + id);
        if (id == string.Empty)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
            jc.CallStatic("SHOWPOPUP", message, yesbuttonname, cancelbuttonname, title);
        }
        else
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.example.passmsg.MainActivity");
            jc.CallStatic("SHOWPOPUP", message, yesbuttonname, cancelbuttonname, title,id);
        }

    }
}

/// <summary>
/// Plain data holder for an in-app sale offer: product ID, message, coin amount and image.
/// </summary>
public class saleInappVo
{
       public string productID=string.Empty;
       public string message=string.Empty;
       public int coins=0;
       public Texture image;
}
