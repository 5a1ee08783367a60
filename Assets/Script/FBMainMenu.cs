/*
 * Acts as a persistent social-network manager for the game. Awake resets the shared friend and
 * request lists, starts the Facebook SDK and probes connectivity; SetInit then sends an
 * already-logged-in player through OnLoggedIn. The login button's event toggles login and logout,
 * and a successful login runs any pending share, refreshes app requests and loads scores. Sharing
 * posts to the Graph API feed when publish permission is held, and otherwise asks for that
 * permission or falls back to the SDK share dialog. The share callbacks credit coins or unlock
 * trains in PlayerPrefs, and static events and flags let other UI react to login state and popup
 * closing.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Net;

using System.Collections.Generic;
using System.Threading;
using Facebook.Unity;

public class FBMainMenu : MonoBehaviour
{

	public const string GAME_NAME="Train Simulator Uphill Drive";
    public const string GAME_CAPTION = "I'm Playing Train Simulator Uphill Drive";
    /// <summary>
    /// Default share page; getDynamicGameURL replaces it with the config's urlFB2 value.
    /// </summary>
    private string GAME_URL = "http://share.example/trainsimulatoruphilldrive/fb/";
    /// <summary>
    /// Stays empty until the config supplies urlICON, and building a Uri from the empty string
    /// throws inside getDynamicGameURL.
    /// </summary>
    public string GAME_ICON_URL = string.Empty;
    public Uri GAME_ICON_URL_URI = new Uri("https://lh3.googleusercontent.com/nDujvLN4eHgLnGOKMnhu5GzTvMQnQD0_NJAhe6DiBktUHTJ8JdPOeppxr6i-Bhgx-w=w300-rw");
    public Uri GAME_URL_URI = new Uri("https://play.google.com/store/apps/details?id=com.timuzsolutions.trainsimulatoruphilldrive&referrer=fbTrainShare");

    public GameObject FriendPrefab, FriendRequestPrefab;
    public string LifeObjectID;
    public TextMesh ScoreTextMesh;
    /// <summary>
    /// Static, so every instance shares these lists, and each Awake replaces them through
    /// setDefaults.
    /// </summary>
    public static List<FriendsDetails> InvitableFriends, PlayingFriends;
    /// <summary>
    /// These id lists start empty in setDefaults; RemovedRequestIDS is read by RemoveIDsCount to
    /// exclude requests from the pending count.
    /// </summary>
    public static List<string> InvitionIds, AskLifeIds, SendLifeIds, AcceptLifeIds, RemovedRequestIDS, SendRequestIds, AcceptRequestIds;
    public static List<string> AppFriendIds;
    /// <summary>
    /// Created once at class load, so setDefaults does not clear it.
    /// </summary>
    public static Dictionary<string, string> PlayerNames = new Dictionary<string, string>();

    public static bool IsInstantiatedFriendsListPopup = false;
    public GameObject FriendsListPopup;
    public static int ActiveFriendsList = 0, ActiveRequestsList = 0;

    public static bool IsFBPopupOpened = false;
    public GameObject RequestListPopupPrefab;

    public GameObject RequestPopup;

    public Texture DummyTex;

    public string ObjectName;

    public static bool IsInternetON = false;

    private static List<object> friends = null;

    private static List<object> invitableFriends = null;

    private static Dictionary<string, string> profile = null;

    /// <summary>
    /// Filled by QueryScores with the JSON elements of the "data" array; a failed query leaves the
    /// previous list in place.
    /// </summary>
    private static List<object> scores = null;

    /// <summary>
    /// Created once at class load, so setDefaults does not clear it.
    /// </summary>
    public static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();

    /// <summary>
    /// LoggedInEvent fires from SetInit, LoginEventHandler and HandleResultLogin; subscribers get
    /// the current login state, or false right after a logout.
    /// </summary>
    public static event LoggedIn LoggedInEvent;
    public static event SelectFriend SelectFriendEvent;
    public static event Popup PopupEvent, RequestPopupEvent, ClosePopupEvent, CloseRequestPopupEvent;
    /// <summary>
    /// OnEscape raises CloseFBPopupEvent and reports whether any handler was attached.
    /// </summary>
    public static event CloseFBPopup CloseFBPopupEvent;

    public GameObject[] ScrollAreas;
    bool haveUserPicture = false;

    /// <summary>
    /// tournamentLength, scrollPosition and tournamentWidth hold the scroll state used by
    /// IsInTournamentArea and ScrollTournament.
    /// </summary>
    float tournamentLength;
    Vector2 scrollPosition = Vector2.zero;
    int tournamentWidth = 512;


    /**
    * String to display for the recent FB requests.
    */
    string recentFBRequestsResult = string.Empty;

    /**
     * Specify query string to the Graph API for the user's first name.
     */
    string meQueryString = @"/me?" +
                 "fields=id,first_name,friends.limit(30).fields(first_name,id,picture.width(128).height(128)),invitable_friends.limit(30).fields(first_name,id,picture.width(128).height(128),devices)";
    

    int mainMenuLevel = 0;
    string popupMessage;
    float popupTime;
    float popupDuration;
    float currentNormalY;
    float currentInviteY;
    static Thread thread;

    /// <summary>
    /// Runs setDefaults before FB.Init, so the lists exist before SetInit can reach OnLoggedIn.
    /// DontDestroyOnLoad keeps this object, and its login state, across scene loads.
    /// </summary>
    void Awake()
    {
        Util.Log("Awake");
        setDefaults();
        DontDestroyOnLoad(gameObject);

        // The SDK calls SetInit once it is ready, and calls OnHideUnity when its overlay hides or
        // shows the game.
        FB.Init(SetInit, OnHideUnity);

        //for don't sleep
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // HasInternetConnection may make a synchronous web request, so Awake waits for that
        // request to finish or fail.
        IsInternetON = HasInternetConnection();
        

    }


    /// <summary>
    /// Replaces every shared list with a new empty one, which drops data gathered by an earlier
    /// instance; requestsDetails is per instance.
    /// </summary>
    void setDefaults()
    {

        FBMainMenu.InvitableFriends = new List<FriendsDetails>();
        FBMainMenu.PlayingFriends = new List<FriendsDetails>();

        InvitionIds = new List<string>();
        AppFriendIds = new List<string>();


        AskLifeIds = new List<string>();
        SendLifeIds = new List<string>();
        AcceptLifeIds = new List<string>();

        /**
         * Reset the current state.
         */
        requestsDetails = new List<RequestData>();

        //request sending
        SendRequestIds = new List<string>();
        AcceptRequestIds = new List<string>();
        RemovedRequestIDS = new List<string>();


            
    }

    /// <summary>
    /// Re-enables the component, sets loadingState from the login state, and then notifies
    /// LoggedInEvent subscribers. OnLoggedIn runs before the event, so a pending share or request
    /// refresh starts first.
    /// </summary>
    void SetInit()
    {
        Util.Log("SetInit");
        enabled = true; // "enabled" is a property inherited from MonoBehaviour

        if (FB.IsLoggedIn)
        {
            Util.Log("Already logged in");
            OnLoggedIn();
            loadingState = LoadingState.WAITING_FOR_INITIAL_PLAYER_DATA;
        }
        else
        {

            loadingState = LoadingState.DONE;
        }
        if (LoggedInEvent != null)
        {
            LoggedInEvent(FB.IsLoggedIn);
        }
    }

    /// <summary>
    /// WhatsappShare, TwitterShare and FBMessangerShare follow the same pattern: they join the text
    /// and link with a newline and pass the result to a static method on an Android Java class.
    /// </summary>
    public void WhatsappShare(string info, string url)
    {
                using (AndroidJavaClass jC = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
                {
                    jC.CallStatic("WhatsAppShare", info + "\n" + url);
                }
    }
    public void TwitterShare(string info, string url)
    {
                using (AndroidJavaClass jC = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
                {
                    jC.CallStatic("shareTwitter", info + "\n" + url);
                }
    }
    public void FBMessangerShare(string info, string url)
    {
                using (AndroidJavaClass jC = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
                {
                    jC.CallStatic("shareFBMessenger", info + "\n" + url);
                }
    }

    /// <summary>
    /// Freezes game time with timeScale 0 while the SDK overlay hides the game, and restores normal
    /// speed when the game is shown again.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        Util.Log("OnHideUnity");
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }


    /// <summary>
    /// Clears and acts on IsShareOnLoggedIn, so a share requested before login runs only once.
    /// InviteFbShare chooses between the invite text and the level-complete share, and then
    /// requests and scores are refreshed.
    /// </summary>
    void OnLoggedIn()
    {
        Util.Log("---- FBMainmenu Logged in. ID: " + AccessToken.CurrentAccessToken.UserId);
        if (IsShareOnLoggedIn)
        {
            IsShareOnLoggedIn = false;
            if (!FBLoginButton.Obj.InviteFbShare)
            {
                // When either named popup object exists in the scene, no share is made here, but
                // the pending flag has already been cleared.
                if (GameObject.Find("FBShareBeatedpopup"))
                {
                }
                else if (GameObject.Find("Fact_share"))
                {
                }
                else
                {
                    ShareLevelComplete();

                }
            }
            else
                InviteShare();
        }

        RefreshRequests();
        QueryScores();

		PushNotificator.setPushTag ("FB","1");
       
    }
    /// <summary>
    /// Reads the player's scores from the Graph API and expects a top-level "data" array in the raw
    /// JSON. On error it logs and returns without touching the list or the text mesh.
    /// </summary>
    void QueryScores()
    {
        FB.API("/me/scores", HttpMethod.GET, delegate(IGraphResult result)
        {
            if (result.Error != null)
            {
                Util.LogError("QueryScores error: " + result.Error);
                return;
            }
            scores = new List<object>();
            foreach (System.Text.Json.JsonElement entry in System.Text.Json.JsonDocument.Parse(result.RawResult).RootElement.GetProperty("data").EnumerateArray())
            {
                scores.Add(entry);
            }
            Util.Log("scores: " + scores.Count);
            if (scores.Count > 0 && ScoreTextMesh)
            {
                // For a response like {"data":[{"score":120}]}, the first entry's number element
                // turns into the text "120".
                ScoreTextMesh.text = ((System.Text.Json.JsonElement)scores[0]).GetProperty("score").ToString();
            }
        });
    }

    /// <summary>
    /// Delegates to ApiShare with no callback, which picks between the feed post and the permission
    /// prompt.
    /// </summary>
    public void ShareLevelComplete()
    {
        ApiShare();
    }

    public void ShareLevelCompleteNormal()
    {
        Debug.Log("lvl complete Normal share");

        getDynamicGameURL();
        string shareContent = "Yes! I cleared Level " + GlobalVariables.iCurrentLevel + " in Train Simulator Uphill Drive, Play for free and see how you measure up!";

        if (PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0], 0) == 4 || PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[1], 0) == 1)
        {
            shareContent = "Yes! I love playing Train Simulator Uphill Drive, Come join me!";
        }
        if (Application.loadedLevelName == "TrainSelection")
        {
            shareContent = "I love playing Train simulator Uphill Drive...Play for free and see how you measure up! ";
        }

        // The dialog result goes to ShareCallBack, which decides on any coin reward.
        FB.ShareLink(GAME_URL_URI, GAME_CAPTION, shareContent, GAME_ICON_URL_URI, ShareCallBack);
		
    }


    /// <summary>
    /// Reads the first gameconfigs/shareLink node from the loaded config. Any exception is
    /// swallowed, so fields assigned before the failing step keep their new values and the rest
    /// keep their old ones.
    /// </summary>
    private void getDynamicGameURL()
    {
        try{   
        if (gameConfigs.mee && gameConfigs.mee.xmlDoc != null)
        {

            // With no shareLink node, the XmlNodeList indexer gives null, so the next line throws
            // and nothing is updated.
            XmlNode node = gameConfigs.mee.xmlDoc.SelectNodes("gameconfigs/shareLink")[0];
            GAME_URL = node.Attributes.GetNamedItem("urlFB2").Value;
            GAME_URL_URI = new Uri(GAME_URL);
            if (node.Attributes.GetNamedItem("urlICON") != null)
            {
                GAME_ICON_URL = node.Attributes.GetNamedItem("urlICON").Value;
            }
            // When no urlICON has ever been read, this Uri constructor throws on the empty string.
            // GAME_URL_URI has already been updated by that point, but the icon URI keeps its old
            // value.
            GAME_ICON_URL_URI = new Uri(GAME_ICON_URL);

        }
        }
        catch(Exception e)
        {
            Debug.Log("Devtm xml error get Dynamic ShareLink");
            
        }
    }

    /// <summary>
    /// Same dialog share as ShareLevelCompleteNormal, but with its own level text, and only the
    /// TrainSelection scene overrides it.
    /// </summary>
    public void InviteShare()
    {
        getDynamicGameURL();
        string shareContent = "<----- Yes! I cleared Level " + GlobalVariables.iCurrentLevel + " in Train Simulator Uphill Drive, Play for free and see how you measure up!";
        if (Application.loadedLevelName == "TrainSelection")
        {
            shareContent = "I love playing Train simulator Uphill Drive...Play for free and see how you measure up! ";
        }

        FB.ShareLink(GAME_URL_URI, GAME_CAPTION, shareContent, GAME_ICON_URL_URI, ShareCallBack);
    }

    /// <summary>
    /// Acts only when the share reports no error. Coins are added at most once while
    /// LevelEnabler.SharedDone is false, and later successful shares only show a toast.
    /// </summary>
    void ShareCallBack(IShareResult response)
    {
        if (response.Error == null || response.Error == string.Empty)
        {

			PushNotificator.setPushTag ("FBSh","1");
            if (Application.loadedLevelName == "TrainSelection" && gameConfigs.isFBShareCoinsGive != 0 && !response.Cancelled)
            {
                if (!LevelEnabler.SharedDone)
                {
                    LevelEnabler.SharedDone = true;
                    // Example: with 250 coins stored and a reward of 50, the new total is 300.
                    int totalNoOfCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
                    totalNoOfCoins += gameConfigs.isFBShareCoinsGive;
                    PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, totalNoOfCoins);
                    gameConfigs.mee.jarToast("Successfully shared..! \n Here are " + gameConfigs.isFBShareCoinsGive + " coins to boost your train ride!");
                }
                else
                {
                    gameConfigs.mee.jarToast("Successfully shared....!");
                }
            }
            else if (GlobalVariables.iCurrentLevel >= 11 && !LevelEnabler.SharedDone && !response.Cancelled)
            {
                LevelEnabler.SharedDone = true;
                int totalNoOfCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
                totalNoOfCoins += gameConfigs.isFBShareCoinsGive;
                PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, totalNoOfCoins);
                gameConfigs.mee.jarToast("Successfully shared..! \n Here are " + gameConfigs.isFBShareCoinsGive + " coins to boost your train ride.!");
            }
            else
            {

                if (!response.Cancelled)
                {
                    gameConfigs.mee.jarToast(" Successfully shared..!");
                }
            }

        }
    }

    // Display the response from the API call.
    void RequestsCallback(IGraphResult result)
    {
        Util.Log("RequestsCallback FB" + result.RawResult);
        if (result.Error != null)
        {
            Util.Log("RequestsCallback FB:" + result.Error);
        }
        else
        {
            Util.Log("FB requests data : " + (recentFBRequestsResult = result.RawResult));
            requestsDetails = Util.DeserializeRequests(recentFBRequestsResult);
        }
    }


    /// <summary>
    /// True for points in the right-hand strip that is tournamentWidth pixels wide; on a
    /// 1920-pixel-wide screen, that means x greater than 1408.
    /// </summary>
    bool IsInTournamentArea(Vector2 p)
    {
        if (p.x > Screen.width - tournamentWidth)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Clamps the scroll to the range 0 to tournamentLength minus the screen height. The zero clamp
    /// comes last, so content shorter than the screen stays at 0: with a length of 800 and a height
    /// of 1080, the upper bound is -280 and the result is 0.
    /// </summary>
    void ScrollTournament(float delta)
    {
        scrollPosition.y += delta;
        if (scrollPosition.y > tournamentLength - Screen.height)
            scrollPosition.y = tournamentLength - Screen.height;
        if (scrollPosition.y < 0)
            scrollPosition.y = 0;
    }

    /**
         * Allow the user to refresh the current pending app requests.
         */
    public void RefreshRequests()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB refresh requests");
            // The access token goes into the query string, and the reply is handled by
            // RequestsCallback.
            FB.API("/me/apprequests?access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.GET, RequestsCallback);
        }
        else
            Debug.Log("FB apprequests not possible ulogin=" + FB.IsLoggedIn);
    }


    /// <summary>
    /// The login button event is subscribed while the component is enabled. Removing it again in
    /// OnDestroy after OnDisable has no effect, because removing an absent handler does nothing.
    /// </summary>
    void OnEnable()
    {
        FBLoginButton.LoginEvent += LoginEventHandler;
    }

    void OnDisable()
    {
        FBLoginButton.LoginEvent -= LoginEventHandler;
    }
    void OnDestroy()
    {
        FBLoginButton.LoginEvent -= LoginEventHandler;
    }
    public void LoginEventHandler()
    {
        if (!FB.IsLoggedIn)
        {
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, HandleResultLogin);
        }
        else
        {
            FB.LogOut();


            if (LoggedInEvent != null)
            {
                LoggedInEvent(false);
            }


        }
        gameConfigs.IsFBLoggedIn = FB.IsLoggedIn;

    }
    private string LastResponse = string.Empty;
    /// <summary>
    /// Raises LoggedInEvent before it inspects the result, so subscribers also hear about errors
    /// and cancellations. LastResponse records which case applied.
    /// </summary>
    private void HandleResultLogin(ILoginResult result)
    {
        LastResponse = string.Empty;

        if (result == null)
        {
            LastResponse = "Null Response\n";
            return;
        }
        if (LoggedInEvent != null)
        {
            LoggedInEvent(FB.IsLoggedIn);
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            LastResponse = "Error Response:\n" + result.Error;
        }
        else if (result.Cancelled)
        {
            LastResponse = "Cancelled Response:\n" + result.RawResult;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            LastResponse = "Success Response:\n" + result.RawResult;
            //first loging
            if (FB.IsLoggedIn)
            {
                OnLoggedIn();
                // FBLOGIN_FIRSTTIME is set to 1 on the first successful login and stays set
                // afterwards.
                if (PlayerPrefs.GetInt(FBLOGIN_FIRSTTIME, 0) == 0)
                {

                    PlayerPrefs.SetInt(FBLOGIN_FIRSTTIME, 1);

                }
            }
            RefreshRequests();
            gameConfigs.IsFBLoggedIn = FB.IsLoggedIn;
        }
        else
        {
            LastResponse = "Empty Response\n";
        }

        Debug.Log("HandleResultLogin FB=" + LastResponse);


    }

    /// <summary>
    /// Posts a like to the Graph API edge "&lt;likeID&gt;/likes" and only logs the outcome.
    /// </summary>
    public void Like(string likeID)
    {
        FB.API(likeID + "/likes", HttpMethod.POST, delegate(IGraphResult result) {
            if (result.Error != null)
            {
                Util.LogError("Like error: " + result.Error);
            }
            else
            {
                Debug.Log("Devtm like finished: ");
            }
        }
        );
    }
    public static void LikeONFB()
    {


        Application.OpenURL("fb://page/1437525609899769");

    }
    /// <summary>
    /// Returns true only when the device reports a LAN or carrier connection and a real web request
    /// also succeeds.
    /// </summary>
    public static bool HasInternetConnection()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("Has internet... Check Authentication");
            return checkAuthentication();
        }
        else
            return false;
    }

    /// <summary>
    /// Opens a synchronous read of a public web page. Any exception, including a failed HTTP status
    /// from WebClient, counts as no connection, and the response stream is not read.
    /// </summary>
    static bool checkAuthentication()
    {

        WebClient client = new WebClient();
        try
        {
            client.OpenRead("http://www.google.com");
            return true;

        }
        catch (Exception E)
        {
            return false;
        }
    }
    /// <summary>
    /// ReadPixels copies from the active render target, so the caller has to run this once the
    /// frame is drawn, for example after WaitForEndOfFrame. RGB24 drops alpha, and the PNG is
    /// uploaded as a multipart form with image and message fields.
    /// </summary>
    public void TakeScreenshot()
    {
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Encode texture into PNG
        byte[] bytes = tex.EncodeToPNG();

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", bytes, "Screenshot.png");
        wwwForm.AddField("message", "Yes! I earned 3 stars in Level 1 in Pastry Mania, Play for free and see how you measure up!");

        FB.API("me/photos", HttpMethod.POST, delegate(IGraphResult result)
        {
            Debug.Log("screenshot Result: " + result.RawResult);
			PushNotificator.setPushTag("FBShapi","1");

        }, wwwForm);

    }

    /// <summary>
    /// With publish permission, posts to the player's feed. Without it, PromptForPublish asks for
    /// the permission and then retries ApiShare or falls back to the SDK dialog.
    /// </summary>
    public void ApiShare(Action callback = null)
    {
        Debug.Log("--- ApiShare --------");
        if (HavePublishActions)
        {

            // Resets the link to the default before the config is read, so a failed config read
            // still shares the default page.
            GAME_URL_URI = new Uri("http://share.example/trainsimulatoruphilldrive/fb/");
            getDynamicGameURL();
            string shareContent;
            // The first matching case wins: the TrainSelection scene, then an unlock pref equal to
            // 1, then the level text.
            if (Application.loadedLevelName == "TrainSelection")
            {
                shareContent = "I love playing Train simulator Uphill Drive...Play for free and see how you measure up! ";
            }
            else if (PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0], 0) == 1 || PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[1], 0) == 1)
            {
                shareContent = "Yes! I love playing Train Simulator Uphill Drive, Come join me!";
            }
            else
            {
                shareContent = "  Yes! I cleared Level " + GlobalVariables.iCurrentLevel + " in Train Simulator Uphill Drive, Play for free and see how you measure up!";
            }
            string graphpoint = "/me/feed";
            FacebookDelegate<IGraphResult> onShareResult = delegate(IGraphResult result)
            {
                if (result.Error == null || result.Error == string.Empty)
                {

                    if (Application.loadedLevelName != "TrainSelection")
                    {
                        // At levels 4 and 12, while the matching unlock pref is 1, a successful
                        // share unlocks every train. It then sets the pref to 4 or 12, so the
                        // unlock is not offered again.
                        if (GlobalVariables.iCurrentLevel == 4 || GlobalVariables.iCurrentLevel == 12)
                        {
                            if (PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0], 0) == 1 || PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[1], 0) == 1)
                            {
                                if (!result.Cancelled)
                                {
                                    PlayerPrefs.SetInt(GlobalVariables.sTotalTrainsUnlocked, GlobalVariables.iTotalTrainsAvalaiable);
                                    gameConfigs.mee.jarToast("Congratulations Unlocked all trains!");

                                    if (GlobalVariables.iCurrentLevel == 4)
                                    {
                                        PlayerPrefs.SetInt(GlobalVariables.shareunlocklevels[0], 4);
                                    }
                                    if (GlobalVariables.iCurrentLevel == 12)
                                    {
                                        PlayerPrefs.SetInt(GlobalVariables.shareunlocklevels[1], 12);
                                    }

                                }
                                PushNotificator.setPushTag ("FBShapi","1");
                                // This return skips every coin branch below, even when the share
                                // was cancelled.
                                return;

                            }
                        }
                    }
                    // In TrainSelection, coins are added on each error-free result, with no check
                    // of Cancelled or SharedDone, and then SetCoinAndClose runs.
                    if (Application.loadedLevelName == "TrainSelection")
                    {
                        int totalNoOfCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
                        totalNoOfCoins += gameConfigs.isFBShareCoinsGive;
                        PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, totalNoOfCoins);
                        gameConfigs.mee.jarToast("Successfully shared..! \n Here are " + gameConfigs.isFBShareCoinsGive + " coins to boost your train ride!");
                        TrainSelectionHandler.Instance.SetCoinAndClose();

                    }
                    else if (GlobalVariables.iCurrentLevel <= 10 || gameConfigs.isFBShareCoinsGive == 0)
                    {
                        if (!result.Cancelled)
                        {
                            gameConfigs.mee.jarToast(" Successfully shared..!" + PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0], 0));
                        }
                    }
                    else if (GlobalVariables.iCurrentLevel >= 11)
                    {
                        if (!LevelEnabler.SharedDone)
                        {
                            LevelEnabler.SharedDone = true;
                            int totalNoOfCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
                            totalNoOfCoins += gameConfigs.isFBShareCoinsGive;
                            PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, totalNoOfCoins);
                            gameConfigs.mee.jarToast("Successfully shared..! \n Here are " + gameConfigs.isFBShareCoinsGive + " coins to boost your train ride!");
                        }
                        else
                        {
                            if (!result.Cancelled)
                            {
                                gameConfigs.mee.jarToast(" Successfully shared..!");
                            }
                        }
                    }

					PushNotificator.setPushTag ("FBShapi","1");
                }
            };
            Dictionary<string, string> args = new Dictionary<string, string>();
            // The link is the base URI's text followed by the page path and a query that carries
            // the game name and the chosen message.
            args.Add("link", GAME_URL_URI + "index.php?id=Train Simulator Uphill Drive&msg=" + shareContent);


			FB.API(graphpoint, HttpMethod.POST, onShareResult, args);
        }
        else
        {
            PromptForPublish(delegate()
            {
                if (HavePublishActions)
                {
                    ApiShare();
                }
                else ShareLevelCompleteNormal();
            });
        }
	
		
    }
    /// <summary>
    /// The callback runs whether or not the permission was granted, so callers must check
    /// HavePublishActions themselves.
    /// </summary>
    public static void PromptForPublish(Action callback = null)
    {
        FB.LogInWithPublishPermissions(publishPermissions, delegate(ILoginResult result)
        {
            Debug.Log("LoginCallback");
            if (FB.IsLoggedIn)
            {
                Debug.Log("Logged in with ID: " + AccessToken.CurrentAccessToken.UserId +
                    "\nGranted Permissions: " + Facebook.Unity.Utilities.ToCommaSeparateList(AccessToken.CurrentAccessToken.Permissions)
                );
            }
            else
            {
                if (result.Error != null) Debug.LogError(result.Error);
                Debug.Log("Not Logged In");
            }
            if (callback != null) callback();
        });
    }
    public static string FBLOGIN_FIRSTTIME = "fblogindone";
    static readonly List<string> publishPermissions = new List<string>() { "publish_actions" };

    /// <summary>
    /// True only when the player is logged in and the current token's permissions include
    /// publish_actions.
    /// </summary>
    public static bool HavePublishActions
    {
        get
        {
            return FB.IsLoggedIn && (AccessToken.CurrentAccessToken.Permissions as List<string>).Contains("publish_actions");
        }
    }

    /// <summary>
    /// Returns true when a popup-close handler exists and was invoked.
    /// </summary>
    public static bool OnEscape()
    {
        if (CloseFBPopupEvent != null)
        {
            CloseFBPopupEvent();
            return true;
        }
        return false;
    }

    // to make this a singleton like the prefab
    protected static FBMainMenu _instance = null;
    /// <summary>
    /// Lazy singleton: it reuses any FBMainMenu already in the scene, and otherwise builds a new
    /// GameObject with this component and DontDestroy. Adding the component runs its Awake, which
    /// starts the SDK again and resets the shared lists.
    /// </summary>
    public static FBMainMenu Instance
    {
        get
        {
            if (!_instance)
            {

                // check if an FBMainMenu is already available in the scene graph
                _instance = FindObjectOfType(typeof(FBMainMenu)) as FBMainMenu;

                // nope, create a new one
                if (!_instance)
                {

                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<FBMainMenu>();

                    obj.AddComponent<DontDestroy>();

                }
            }
            return _instance;
        }
    }
    bool isExitPageShown;

    /// <summary>
    /// Starts at WAITING_FOR_INIT, and SetInit moves it to WAITING_FOR_INITIAL_PLAYER_DATA or DONE
    /// depending on login.
    /// </summary>
    enum LoadingState
    {
        WAITING_FOR_INIT,
        WAITING_FOR_INITIAL_PLAYER_DATA,
        DONE
    };

    /// <summary>
    /// Set elsewhere before a login, and consumed by OnLoggedIn to run one share right after login
    /// succeeds.
    /// </summary>
    public static bool IsShareOnLoggedIn = false;

    public static bool OpenPopupOnLoggedIn = false;

    public static bool ShoouldShowScores = false;

    LoadingState loadingState = LoadingState.WAITING_FOR_INIT;
    private List<RequestData> requestsDetails;

    public delegate void LoggedIn(bool loggedIn);
    public delegate void SelectFriend(bool isSelected);
    public delegate void Popup();
    public delegate void CloseFBPopup();

    /// <summary>
    /// Counts pending requests without invites. Once a request reply has been stored, it defers to
    /// RemoveIDsCount, which also drops removed ids. Otherwise it subtracts invites from
    /// requestsDetails: 5 requests with 2 invites give 3.
    /// </summary>
    public int NoOfRequests  
    {
        get
        {
            if (requestsDetails == null) requestsDetails = new List<RequestData>();
            int count;

            if (!string.IsNullOrEmpty(recentFBRequestsResult))
            {
                return RemoveIDsCount();
            }
            else
            {
                count = requestsDetails.Count;
                foreach (RequestData request in requestsDetails)
                {
                    if (request.AskingFor.Contains("Invite"))
                    {
                        count--;
                    }
                }
                return count;
            }
        }
    }

    private static string[] AllFactsNew_txt = { "The 9th of December every year is celebrated as the National Pastry Day.", "The world’s largest wedding cake weighs 6.818 tonnes! That's as heavy as an African elephant!", "India is the world’s largest consumer of sugar.", "The English chocolate company Cadbury made the first chocolate bar in the world in 1842.", "The world’s most expensive donut  is made of 24k edible gold, edible diamonds and aged chocolate balsamic vinegar" };

    /// <summary>
    /// Subtracts requests whose id is in RemovedRequestIDS and requests whose AskingFor contains
    /// "Invite". A request that is both removed and an invite is subtracted twice: 6 requests with
    /// 1 removed and 2 invites give 3.
    /// </summary>
    public int RemoveIDsCount()
    {
        int count=0;
        for (int i = 0; i < requestsDetails.Count; i++)
        {
            if (RemovedRequestIDS.Contains(requestsDetails[i].RequestID))
            {
                count++;
            }
        }
        foreach (RequestData requestData in requestsDetails)
        {
            print("request data : "+requestData.AskingFor);
            if (requestData.AskingFor.Contains("Invite"))
            {
                count++;
            }
        }

        return requestsDetails.Count - count;
    }

    Vector2 mouseLastPos;
    bool mouseDragging;
    Vector2 buttonPos;
}
