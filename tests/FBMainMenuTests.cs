/*
 * Exercises FBMainMenu's Facebook flows against FB's in-memory graph. The flows are login and
 * logout through FBLoginButton, app request counting, level shares that unlock trains or pay
 * coins, invites, likes, screenshots and Escape handling. The constructor puts the shared statics
 * back before each test. Tests then drive FBMainMenu through its static members or
 * FBMainMenu.Instance. Outcomes are read from logged lines, from PlayerPrefs, and from answers to
 * FB.API GET calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FBMainMenuTests : SceneTest
{
    /// <summary>
    /// Collects, in order, each value that LoggedInEvent raises while LogLoggedInEvent is
    /// subscribed.
    /// </summary>
    List<bool> loggedInEvents = new List<bool>();

    // The first-commit statics as on a fresh install.
    public FBMainMenuTests()
    {
        // Statics outlive each test instance, so they are reset here. The coin cases below expect
        // 50 coins per paid share.
        FBMainMenu.IsShareOnLoggedIn = gameConfigs.IsFBLoggedIn = LevelEnabler.SharedDone = false;
        GlobalVariables.iCurrentLevel = 1;
        gameConfigs.isFBShareCoinsGive = 50;
    }

    void LogLoggedInEvent(bool loggedIn)
    {
        loggedInEvents.Add(loggedIn);
    }

    /// <summary>
    /// Stores a one-field object under the path in FB's graph, with no callback. It takes the next
    /// id from FB's counter, which ShareLink also advances.
    /// </summary>
    static void Post(string path, string field, string value)
    {
        FB.API(path, HttpMethod.POST, null, new Dictionary<string, string> { { field, value } });
    }

    /// <summary>
    /// The coin total saved in PlayerPrefs, under the same key TrainSelectionHandler shows.
    /// </summary>
    int Coins
    {
        get { return PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable); }
    }

    [Fact]
    public void StartsFacebookAndTakesAnEarlierLogin()
    {
        // Signs in before any FBMainMenu exists, so its start-up meets an earlier login.
        FB.LogInWithReadPermissions(new[] { "public_profile" }, result => { });
        FBMainMenu.LoggedInEvent += LogLoggedInEvent;
        // The assertions expect the start-up to run inside AddComponent, which is why the handler
        // can be detached right after.
        new GameObject("FBMainMenu2").AddComponent<FBMainMenu>();
        FBMainMenu.LoggedInEvent -= LogLoggedInEvent;

        Assert.Contains("Already logged in", Log);
        Assert.Contains("[push] tag FB = 1", Log);
        Assert.Equal(new[] { true }, loggedInEvents);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.False(FBMainMenu.IsInternetON);
    }

    [Fact]
    public void LogsInThenOutFromTheLoginButton()
    {
        FBMainMenu.LoggedInEvent += LogLoggedInEvent;
        // The first click signs in with public_profile, email and user_friends and raises true.
        // The second click signs out and raises false.
        FBLoginButton.Obj.OnClick();
        bool loggedIn = gameConfigs.IsFBLoggedIn;
        FBLoginButton.Obj.OnClick();
        FBMainMenu.LoggedInEvent -= LogLoggedInEvent;

        Assert.True(loggedIn);
        Assert.Contains("[facebook] logged in, granted: public_profile,email,user_friends", Log);
        Assert.Contains("[push] tag FB = 1", Log);
        Assert.Equal(new[] { true, false }, loggedInEvents);
        Assert.False(gameConfigs.IsFBLoggedIn);
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void CountsAppRequestsLessInvitesAndRemovedOnes()
    {
        // With FB's counter starting fresh, the posts get ids "1", "2" and "3". The Invite request
        // is expected not to count, giving 2.
        Post("/me/apprequests", "data", "Invite");
        Post("/me/apprequests", "data", "Life");
        Post("/me/apprequests", "data", "Life");
        FBLoginButton.Obj.OnClick();
        FBMainMenu menu = FBMainMenu.Instance;
        Assert.Equal(2, menu.NoOfRequests);

        // "2" names the first Life request, so marking it removed leaves 1.
        FBMainMenu.RemovedRequestIDS.Add("2");
        Assert.Equal(1, menu.NoOfRequests);
    }

    [Fact]
    public void SharesALevelAndUnlocksAllTrainsAtLevelFour()
    {
        FBLoginButton.Obj.OnClick();
        // At level 4, with that level's unlock key at 1, the share is expected to add
        // publish_actions and post to me/feed. It should also unlock all iTotalTrainsAvalaiable
        // trains and set the key to 4, while paying no coins.
        GlobalVariables.iCurrentLevel = 4;
        PlayerPrefs.SetInt(GlobalVariables.shareunlocklevels[0], 1);
        FBMainMenu.Instance.ShareLevelComplete();

        Assert.Contains("[facebook] logged in, granted: public_profile,email,user_friends,publish_actions", Log);
        Assert.Contains(Log, l => l.StartsWith("[facebook] Graph POST me/feed"));
        Assert.Equal(GlobalVariables.iTotalTrainsAvalaiable, PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked));
        Assert.Equal(4, PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0]));
        Assert.Contains("[android] showUnityMsg: Congratulations Unlocked all trains!", Log);
        Assert.Equal(0, Coins);
    }

    [Theory]
    [InlineData("Level1", 5, 0)]
    [InlineData("Level1", 11, 50)]
    [InlineData("TrainSelection", 5, 100)]
    public void RewardsAFeedShareWithCoins(string level, int levelNumber, int coins)
    {
        // The loaded scene decides the reward rule. On TrainSelection both feed shares pay 50,
        // giving 100, and the popup closes with the label showing 100. In a level only level 11
        // pays, and only once, and the popup stays open.
        Application.LoadLevelAsync(level);
        GlobalVariables.iCurrentLevel = levelNumber;
        TrainSelectionHandler.Instance.SharePopup.SetActive(true);
        FBMainMenu.PromptForPublish();
        FBMainMenu.Instance.ApiShare();
        FBMainMenu.Instance.ApiShare();

        Assert.Equal(2, Log.Count(l => l.StartsWith("[facebook] Graph POST me/feed")));
        Assert.Equal(coins, Coins);
        Assert.Equal(level != "TrainSelection", TrainSelectionHandler.Instance.SharePopup.activeSelf);
        Assert.Equal(level == "TrainSelection" ? "100" : null, TrainSelectionHandler.Instance.CoinsText.text);
    }

    [Theory]
    [InlineData("Level1", 5, false, 0)]
    [InlineData("Level1", 11, false, 50)]
    [InlineData("Level1", 11, true, 0)]
    [InlineData("TrainSelection", 5, false, 50)]
    [InlineData("TrainSelection", 5, true, 0)]
    public void RewardsADialogShareWithCoinsOnce(string level, int levelNumber, bool cancelled, int coins)
    {
        // Dialog shares pay at most once, even on TrainSelection, and a cancelled dialog pays
        // nothing. The FBSh push tag is still set for both shares.
        Application.LoadLevelAsync(level);
        GlobalVariables.iCurrentLevel = levelNumber;
        FB.shareCancelled = cancelled;
        FBMainMenu.Instance.ShareLevelCompleteNormal();
        FBMainMenu.Instance.ShareLevelCompleteNormal();

        Assert.Equal(2, Log.Count(l => l.StartsWith("[facebook] share dialog: I'm Playing Train Simulator Uphill Drive")));
        Assert.Equal(2, Log.Count(l => l == "[push] tag FBSh = 1"));
        Assert.Equal(coins, Coins);
    }

    [Theory]
    [InlineData(false, "[facebook] Graph POST me/feed")]
    [InlineData(true, "[facebook] share dialog: I'm Playing Train Simulator Uphill Drive | <----- Yes! I cleared Level 1")]
    public void SharesOnLoginWhenAskedBefore(bool inviteShare, string share)
    {
        // A share requested before login is made by the login click: as a feed post when
        // InviteFbShare is false, or as a dialog when it is true. The pending flag is then
        // cleared.
        FBMainMenu.IsShareOnLoggedIn = true;
        FBLoginButton.Obj.InviteFbShare = inviteShare;
        FBLoginButton.Obj.OnClick();

        Assert.Contains(Log, l => l.StartsWith(share));
        Assert.False(FBMainMenu.IsShareOnLoggedIn);
    }

    [Theory]
    [InlineData(true, "http://share.example/trainsimulatoruphilldrive/fb/ | http://share.example/trainsimulatoruphilldrive/icon.png")]
    [InlineData(false, "https://play.google.com/store/apps/details?id=com.timuzsolutions.trainsimulatoruphilldrive&referrer=fbTrainShare | https://lh3.googleusercontent.com/")]
    public void InvitesWithTheConfigsShareLink(bool configHasShareLink, string links)
    {
        string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "allcommon.xml"));
        // Removes every shareLink start or empty tag from the shipped allcommon.xml in one case.
        // Without the shareLink, the invite is expected to fall back to the store page with the
        // fbTrainShare referrer.
        gameConfigs.mee.xmlPaths3 = WriteFile(configHasShareLink ? shipped : Regex.Replace(shipped, "<shareLink[^>]*>", ""));
        // One simulated second lets the game load the rewritten config before the invite.
        PlayerLoop.Run(1);
        GlobalVariables.iCurrentLevel = 3;
        FBMainMenu.Instance.InviteShare();

        Assert.Contains(Log, l => l.StartsWith("[facebook] share dialog: I'm Playing Train Simulator Uphill Drive | <----- Yes! I cleared Level 3 in Train Simulator Uphill Drive, Play for free and see how you measure up! | " + links));
    }

    [Fact]
    public void SharesThroughTheMoreGamesPlugin()
    {
        // Each share is expected to join its text and link with a newline before passing them to
        // the more-games plugin.
        FBMainMenu.Instance.WhatsappShare("Play", "http://x");
        FBMainMenu.Instance.TwitterShare("Play", "http://x");
        FBMainMenu.Instance.FBMessangerShare("Play", "http://x");

        Assert.Equal(new[] { "[moregames] WhatsAppShare: Play\nhttp://x", "[moregames] shareTwitter: Play\nhttp://x", "[moregames] shareFBMessenger: Play\nhttp://x" }, Log.Where(l => l.StartsWith("[moregames]")));
    }

    [Fact]
    public void LikesThroughTheGraphAndOpensTheFacebookPage()
    {
        // Like is expected to POST to the page's likes path through the graph. LikeONFB is
        // expected to open the page by its fb URL scheme.
        FBMainMenu.Instance.Like("1437525609899769");
        FBMainMenu.LikeONFB();

        Assert.Contains(Log, l => l.StartsWith("[facebook] Graph POST 1437525609899769/likes"));
        Assert.Contains("Devtm like finished: ", Log);
        Assert.Contains("[unity] OpenURL: fb://page/1437525609899769", Log);
    }

    [Fact]
    public void PostsAScreenshotToPhotos()
    {
        // The screenshot is read back by a GET on the same me/photos path it was posted to.
        FBMainMenu.Instance.TakeScreenshot();
        string photos = null;
        FB.API("/me/photos", HttpMethod.GET, result => photos = result.RawResult);

        Assert.Contains("\"image\":\"iVBORw0KGgo", photos);
        Assert.Contains("[push] tag FBShapi = 1", Log);
    }

    [Fact]
    public void HasNoInternetConnectionOnTheStandInDevice()
    {
        Assert.False(FBMainMenu.HasInternetConnection());
    }

    [Fact]
    public void EscapeClosesAnOpenFacebookPopup()
    {
        // With no CloseFBPopupEvent subscriber, Escape is not handled. With one subscriber, that
        // subscriber is called once and Escape counts as handled.
        Assert.False(FBMainMenu.OnEscape());

        int closed = 0;
        FBMainMenu.CloseFBPopup close = () => closed++;
        FBMainMenu.CloseFBPopupEvent += close;
        bool handled = FBMainMenu.OnEscape();
        FBMainMenu.CloseFBPopupEvent -= close;

        Assert.True(handled);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void InstanceIsTheScenesOrANewOne()
    {
        Assert.Same(UnityEngine.Object.FindObjectOfType(typeof(FBMainMenu)), FBMainMenu.Instance);

        // After PlayerLoop.Reset, Instance is expected to return an object FindObjectOfType then
        // finds, with a DontDestroy component also present.
        PlayerLoop.Reset();
        FBMainMenu instance = FBMainMenu.Instance;
        Assert.Same(instance, UnityEngine.Object.FindObjectOfType(typeof(FBMainMenu)));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(DontDestroy)));
    }

    [Fact]
    public void ShowsThePlayersScoreOnLogin()
    {
        // A score posted before login is expected on ScoreTextMesh once the click signs in.
        Post("/me/scores", "score", "120");
        FBMainMenu.Instance.ScoreTextMesh = new GameObject("Score").AddComponent<TextMesh>();
        FBLoginButton.Obj.OnClick();

        Assert.Equal("120", FBMainMenu.Instance.ScoreTextMesh.text);
    }
}
