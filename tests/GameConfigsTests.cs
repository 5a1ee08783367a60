/*
 * Drives gameConfigs through its start-up and ad logic. Most tests write a small XML config, point
 * xmlPaths3 at it, run the player loop for a second, then check the parsed page ad lists, skip
 * settings, timers and calls logged by the plugins. FreshInstall puts the shared statics back
 * first, since they outlive each test. Ads are counted from the logged lines of the AdMob,
 * Chartboost and Unity Ads calls. Page events are counted from SendMessage's no-receiver warnings,
 * since nothing in these scenes receives them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.example.passmsg;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameConfigsTests : SceneTest
{
    /// <summary>
    /// Skip element attributes shared by most configs: config version 7, store version 2.5, full
    /// screen, and ad delays of 1.5 after level complete and 0.5 after level fail.
    /// </summary>
    const string Skip = "levelxmlversion=\"7\" gameversion=\"2.5\" isfullscreen=\"true\" lcaddelay=\"1.5\" lfaddelay=\"0.5\"";
    /// <summary>
    /// A menu ad that is not needed, with empty images and link.
    /// </summary>
    const string NoMenuAd = "need=\"false\" img1=\"\" img2=\"\" linkto=\"\"";
    /// <summary>
    /// The line logged when a loaded AdMob interstitial is shown.
    /// </summary>
    const string AdmobShown = "[android] SHOWADMOB: showing the interstitial";

    // The first-commit statics as on a fresh install, a release build.
    static void FreshInstall()
    {
        // Clears the five page action lists so nothing from an earlier config remains.
        foreach (List<string> page in new[] { gameConfigs.MENUfs, gameConfigs.INGAMEfs, gameConfigs.LEVELCOMPLETEfs, gameConfigs.LEVELFAILfs, gameConfigs.OTHERSfs }) page.Clear();
        gameConfigs.LoadedNextScene = gameConfigs.isUdatePopup = false;
        gameConfigs.Ad_mcount = gameConfigs.M_rotationAds = 0;
        gameConfigs.gamePackageID = string.Empty;
        // firstTimeAdmob is private, so reflection sets it back to true.
        typeof(gameConfigs).GetField("firstTimeAdmob", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        gameConfigs.mee.testingBuild = false;
    }

    /// <summary>
    /// Builds a minimal config whose mpad, g1 and skip elements carry the given attribute text
    /// verbatim. For example, g1 "st=\"1_0_2\"" becomes &lt;g1 st="1_0_2" /&gt;.
    /// </summary>
    static string Config(string g1, string skip, string mpad)
    {
        return "<gameconfigs><mpad " + mpad + " /><g1 " + g1 + " /><skip " + skip + " /></gameconfigs>";
    }

    // Runs the first second of the game with this config at xmlPaths3.
    void LoadConfig(string g1, string skip = Skip, string mpad = NoMenuAd, bool testingBuild = false)
    {
        // FreshInstall sets testingBuild to false, so the requested value must be applied after
        // it.
        FreshInstall();
        gameConfigs.mee.testingBuild = testingBuild;
        gameConfigs.mee.xmlPaths3 = WriteFile(Config(g1, skip, mpad));
        // One simulated second lets the config download and parsing finish before the assertions.
        PlayerLoop.Run(1);
    }

    int Count(string line)
    {
        return Log.Count(l => l == line);
    }

    [Theory]
    [InlineData("")]
    [InlineData("fr-FR")]
    public void LoadsTheAdConfigurationFromTheRemotePath(string culture)
    {
        // Runs under the invariant culture (the empty name) and under French, where the decimal
        // separator is a comma. The delays 1.5 and 0.5 must still parse as written.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        GameConfigs2015.ShouldUpdateXML = false;
        // skiplevels 4_8 reaches SkipLevels as [4, 8] through GameConfigs2015.SetSkipLevel.
        // subcribeon 3_9 becomes [3, 9].
        LoadConfig("st=\"1_13_245r\" needRotationAds=\"1\" adtoaddelay=\"30\"", Skip + " subcribeon=\"3_9\" fbcoinsgive=\"50\" skiplevels=\"4_8\"", "need=\"true\" img1=\"\" img2=\"\" linkto=\"market://details?id=ad\"");

        Assert.Equal(new[] { gameConfigs.ACTION_Chart }, gameConfigs.MENUfs);
        Assert.Equal(new[] { gameConfigs.ACTION_Admob }, gameConfigs.INGAMEfs);
        Assert.Equal(new[] { gameConfigs.ACTION_Chart }, gameConfigs.LEVELCOMPLETEfs);
        Assert.Equal(new[] { gameConfigs.ACTION_Admob }, gameConfigs.LEVELFAILfs);
        Assert.Equal(new[] { gameConfigs.ACTION_Admob }, gameConfigs.OTHERSfs);
        Assert.Equal(1, gameConfigs.M_rotationAds);
        Assert.Equal(30, gameConfigs.mee.AdmobTimer);
        Assert.Equal("market://details?id=ad", gameConfigs.menuAdClickLink);
        Assert.True(GameConfigs2015.ShouldUpdateXML);
        Assert.Equal("7", PlayerPrefs.GetString("XMLVersionNew"));
        Assert.Equal(new[] { 4, 8 }, GameConfigs2015.SkipLevels);
        Assert.Equal("2.5", gameConfigs.playStoreVersion);
        Assert.Contains("[unity] Screen.fullScreen = True", Log);
        Assert.Equal(1.5f, gameConfigs.LcAdDelay);
        Assert.Equal(0.5f, gameConfigs.LfAdDelay);
        // MoreAdClickLink is expected to point at the first listed game that isGameInstalled
        // reports as missing.
        Assert.Equal("market://details?id=com.calvivia.cookieparadise", gameConfigs.MoreAdClickLink);
        Assert.Equal(new[] { 3, 9 }, gameConfigs.mee.SubscribePopupInThisLevels);
        Assert.Equal(50, gameConfigs.isFBShareCoinsGive);
        Assert.Equal("false", PlayerPrefs.GetString(gameConfigs.NoAdsDone));
        Assert.Equal("false", PlayerPrefs.GetString("rated"));
        // The config names no AdMob id, so a warning toast and the default ids are expected at the
        // plugin.
        Assert.Contains("[android] showUnityMsg: Check: Admob ID not Mentioned.", Log);
        Assert.Contains("[android] SetIDsToJar: admobid, yourgamename", Log);
        Assert.True(Advertisement.IsReady());
        // Start-up is expected to make exactly one install-count request to the stats server.
        Assert.Equal(new[] { "GET http://stats.example/gamedownload/installcount.php?gamesid= HTTP/1.1" }, StatsServer.Requests);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FallsBackToTheBackupPathThenToTheShippedXml(bool backupReachable)
    {
        // The main path never resolves, so the backup path is tried. If the backup also fails, the
        // shipped XML is used. Each failure is expected as its own analytics event.
        FreshInstall();
        gameConfigs.mee.xmlPaths3 = "file:///no/such/config.xml";
        gameConfigs.mee.backupLink = backupReachable ? WriteFile(Config("st=\"1_5_5\"", Skip, NoMenuAd)) : "file:///no/such/backup.xml";
        PlayerLoop.Run(1);

        Assert.Contains("[analytics] event hit: gamexml, s3error", Log);
        Assert.Equal(backupReachable, Log.Contains("Balutm xml is loading from backup path"));
        Assert.Equal(!backupReachable, Log.Contains("[analytics] event hit: gamexml, backupsiteerror"));
        // The backup's st is 1_5_5, the shipped one's 1_1_234.
        Assert.Equal(backupReachable ? 2 : 0, gameConfigs.OTHERSfs.Count);
        Assert.Equal(backupReachable ? 0 : 1, gameConfigs.INGAMEfs.Count);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ANoughtChartboostPartLeavesTheMenuToTheTestBuild(bool testingBuild)
    {
        // With this st, a release build is expected to give the menu no action, but a testing
        // build still gets Chartboost.
        LoadConfig("st=\"1_0_2\"", testingBuild: testingBuild);

        Assert.Equal(testingBuild ? new[] { gameConfigs.ACTION_Chart } : new string[0], gameConfigs.MENUfs);
        Assert.Equal(new[] { gameConfigs.ACTION_Admob }, gameConfigs.INGAMEfs);
    }

    [Fact]
    public void RunsEachPagesAdsAnalyticsAndEvent()
    {
        // Calls runActions with 3 on each of the five pages in turn.
        LoadConfig("st=\"1_1_2345\" adtoaddelay=\"30\"");
        foreach (string page in new[] { gameConfigs.MENU_page, gameConfigs.INGAME_page, gameConfigs.LEVELCOMPLETE_page, gameConfigs.LEVELFAIL_page, gameConfigs.OTHER_page })
        {
            gameConfigs.mee.runActions(page, 3);
        }

        Assert.Equal(1, Count("[chartboost] showing an interstitial"));
        // Over all five pages, one Chartboost interstitial and one AdMob load followed by a show
        // are expected.
        Assert.Equal(new[] { "[android] LOADADMOB: interstitial loaded", AdmobShown }, Log.Where(l => l.Contains("ADMOB")));
        // Analytics are expected for four pages only; the OTHER page sends none.
        Assert.Equal(new[] { "Menu", "INGame", "LComplete", "LFail" }, Log.Where(l => l.StartsWith("[analytics] event hit: pagesn")).Select(l => l.Split(' ').Last()));
        foreach (string pageEvent in new[] { "onMenuPageAdEvent", "onIngamePageEvent", "onLevelCompletePageAdEvent", "onLevelFailPageAdEvent", "onOthersPageAdEvent" })
        {
            Assert.Contains("SendMessage " + pageEvent + " has no receiver!", Log);
        }
    }

    [Theory]
    [InlineData("false", 2)]
    [InlineData("true", 0)]
    public void ShowsAdmobOncePerTimerUnlessNoAdsWasBought(string noAds, int shown)
    {
        PlayerPrefs.SetString(gameConfigs.NoAdsDone, noAds);
        LoadConfig("st=\"1_0_2\" adtoaddelay=\"30\"");
        // With a 30 second AdmobTimer, two calls back to back show one ad. After 31 more simulated
        // seconds the next call shows again, for 2 in all. With no-ads bought, none show and the
        // reason is logged.
        gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);
        gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);
        PlayerLoop.Run(31);
        gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);

        Assert.Equal(shown, Count(AdmobShown));
        Assert.Equal(shown == 0, Log.Contains("balatm NoAdmobtoDisplay reson=__Noads=true"));
    }

    [Theory]
    [InlineData("1_0_2r", "[chartboost] showing an interstitial")]
    [InlineData("1_0_2", AdmobShown)]
    public void AnRInTheKeysAlternatesAdmobWithChartboost(string keys, string secondAd)
    {
        // A 1 second delay and 2 simulated seconds between calls keep the timer from suppressing
        // any of the three ads.
        LoadConfig("st=\"" + keys + "\" adtoaddelay=\"1\"");
        for (int i = 0; i < 3; i++)
        {
            gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);
            PlayerLoop.Run(2);
        }

        Assert.Equal(new[] { AdmobShown, secondAd, AdmobShown }, Log.Where(l => l == AdmobShown || l.StartsWith("[chartboost]")));
    }

    [Fact]
    public void RotatesAdmobWithUnityAdsAndShowsAUnityAdOnLevelFail()
    {
        // Two seconds after each call exceed the 1 second delay, so only the rotation and the page
        // decide which ad appears.
        LoadConfig("st=\"1_0_24\" needRotationAds=\"1\" adtoaddelay=\"1\"");
        foreach (string page in new[] { gameConfigs.INGAME_page, gameConfigs.INGAME_page, gameConfigs.LEVELFAIL_page, gameConfigs.INGAME_page })
        {
            gameConfigs.mee.runActions(page, 1);
            PlayerLoop.Run(2);
        }

        string unityAd = "[unityads] showing a video ad: Finished";
        Assert.Equal(new[] { AdmobShown, unityAd, unityAd, AdmobShown }, Log.Where(l => l == AdmobShown || l == unityAd));
    }

    // levelxmlversion against the stored one, x86Version on x86, fbcoinsgive empty or set.
    [Theory]
    [InlineData("6", false, " x86Version=\"2.1\" fbcoinsgive=\"\"", true, "2.5", 0)]
    [InlineData("7", true, " x86Version=\"2.1\" fbcoinsgive=\"25\"", false, "2.1", 25)]
    [InlineData("7", true, "", false, "1.0", 7)]
    public void ReadsTheSkipSettings(string storedVersion, bool isx86, string skip, bool shouldUpdate, string storeVersion, int coins)
    {
        GameConfigs2015.ShouldUpdateXML = false;
        // A stored version below the config's 7 is expected to flag an XML update. In every case 7
        // is stored afterwards.
        PlayerPrefs.SetString("XMLVersionNew", storedVersion);
        gameConfigs.mee.Isx86 = isx86;
        // Set to 7 first, so the case with no fbcoinsgive shows the value is left alone, while an
        // empty attribute gives 0.
        gameConfigs.isFBShareCoinsGive = 7;
        LoadConfig("st=\"1_0_2\"", Skip + skip);

        Assert.Equal(shouldUpdate, GameConfigs2015.ShouldUpdateXML);
        Assert.Equal("7", PlayerPrefs.GetString("XMLVersionNew"));
        Assert.Equal(storeVersion, gameConfigs.playStoreVersion);
        Assert.Equal(coins, gameConfigs.isFBShareCoinsGive);
    }

    [Theory]
    [InlineData("2.5", "", true)]
    [InlineData("1.0", "", false)]
    [InlineData("2.5", "fr-FR", true)]
    [InlineData("1.0.3", "", true)]
    public void OpensTheUpdatePopupOnlyForAHigherStoreVersionAndTakesTheReferrer(string storeVersion, string culture, bool popup)
    {
        // The popup is expected for store versions 2.5 and 1.0.3 but not 1.0, also under French
        // culture.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        // The referrer set here is expected to reach gameConfigs.myReferrer during start-up.
        MainActivity.referrer = "utm_source=friend";
        LoadConfig("st=\"1_0_2\"", Skip.Replace("2.5", storeVersion));
        gameConfigs.mee.runActions(gameConfigs.MENU_page, 1);

        Assert.Equal(popup, gameConfigs.mee.updatePopup.activeSelf);
        Assert.Equal(popup, gameConfigs.isUdatePopup);
        Assert.Equal("utm_source=friend", gameConfigs.myReferrer);
    }

    [Theory]
    [InlineData("false", 1)]
    [InlineData("true", 0)]
    public void AsksForARatingOnlyWhenNotRatedAndNotAgainSoon(string rated, int asked)
    {
        PlayerPrefs.SetString(gameConfigs.NoAdsDone, "true");
        PlayerPrefs.SetString("rated", rated);
        // Timeline: the first call at about 1 second shows no prompt. Once 5 seconds have passed,
        // a call prompts only if the game is not yet rated. A call 9 seconds after that is
        // expected not to prompt again, so asked is 1 or 0.
        gameConfigs.mee.ratingTimeInSec = 5;
        LoadConfig("st=\"1_0_2\"");
        gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);
        Assert.DoesNotContain(Log, l => l.StartsWith("[android] SHOWRATING"));

        PlayerLoop.Run(5);
        gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);
        PlayerLoop.Run(9);
        gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);

        Assert.Equal(asked, Count("[android] SHOWRATING: If you enjoy playing yourgamename, please take a moment to rate it. Thanks for the support!"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EscapeTogglesMoreGamesUnlessTheSubscribePopupIsOpen(bool subscribeOpen)
    {
        gameConfigs.ismoreGamesShowing = false;
        gameConfigs.IsSubscribePopupOpened = subscribeOpen;
        // Escape is pressed for one frame. With the subscribe popup open, the more-games toggle is
        // expected not to happen.
        PlayerLoop.PressKey(KeyCode.Escape);
        PlayerLoop.RunFrame();
        // The flag is static, so it is put back for later tests.
        gameConfigs.IsSubscribePopupOpened = false;

        Assert.Equal(!subscribeOpen, gameConfigs.ismoreGamesShowing);
    }

    [Fact]
    public void ReportsAStoreClickToTheStatsServer()
    {
        FreshInstall();
        gameConfigs.gamePackageID = "com.timuzsolutions.trainsimulatoruphilldrive";
        // The request is expected to carry the game's package id as click_from, and the clicked
        // package and its kind as click_to and click_type.
        gameConfigs.mee.clickstorePHP("com.calvivia.cakejam", "moregames");
        PlayerLoop.RunFrame();

        Assert.Equal(new[] { "GET http://stats.example/gamedownload/click.php?click_from=com.timuzsolutions.trainsimulatoruphilldrive&click_to=com.calvivia.cakejam&click_type=moregames HTTP/1.1" }, StatsServer.Requests.Where(r => r.Contains("click.php")));
        Assert.Contains("balatm stored click to server..com.calvivia.cakejam moregames", Log);
    }

    [Fact]
    public void PassesMessagesAndSharesToThePlugin()
    {
        gameConfigs game = gameConfigs.mee;
        game.supportEmail = "support@example.com";
        // Marks one package installed so isGameInstalled can be checked both ways.
        MainActivity.installed.Add("com.calvivia.cakejam");
        game.jarToast("Hello");
        game.shareWhatsapp("w");
        game.shareTwitter("t");
        game.shareFBMessenger("m");
        game.usePromoCode("Code?", "FREE10");
        game.showCustomPopup("Quit?", "Yes", "No", "Exit");
        game.showCustomPopup("Quit?", "Yes", "No", "Exit", "exit1");
        game.sendGmailFeebBack("Feedback", "Nice");

        Assert.True(gameConfigs.isGameInstalled("com.calvivia.cakejam"));
        Assert.False(gameConfigs.isGameInstalled("com.calvivia.farmparadise"));
        // Each wrapper is expected to pass its arguments through unchanged to the plugin.
        foreach (string call in new[] { "showUnityMsg: Hello", "shareWhatsapp: w", "shareTwitter: t", "shareFBMessenger: m", "showPromoCode: Code?, FREE10", "SHOWPOPUP: Exit: Quit? [Yes] [No]", "SHOWPOPUP exit1: Exit: Quit? [Yes] [No]", "sendGmail to support@example.com: Feedback: Nice" })
        {
            Assert.Contains("[android] " + call, Log);
        }
    }

    [Theory]
    [InlineData(ShowResult.Finished, "Ad Finished. Rewarding player...")]
    [InlineData(ShowResult.Skipped, "Ad skipped.")]
    [InlineData(ShowResult.Failed, "[android] SHOWADMOB: none loaded")]
    public void ShowsAUnityAdAndTakesItsResult(ShowResult result, string outcome)
    {
        // One second of start-up first, so Unity Ads is initialized before Show.
        PlayerLoop.Run(1);
        Advertisement.nextResult = result;
        // Finished and Skipped are logged as such. On Failed an AdMob show is expected instead,
        // which finds none loaded.
        gameConfigs.mee.ShowUnityAd();

        Assert.Contains("[unityads] showing a video ad: " + result, Log);
        Assert.Contains(outcome, Log);
    }

    // What the AsyncLoader object's own script receives.
    class LoaderMessages : MonoBehaviour
    {
        public List<string> Received = new List<string>();
        void showme() { Received.Add("showme"); }
        void hideme() { Received.Add("hideme"); }
    }

    [Fact]
    public void ShowsTheAsyncLoaderAndLogsMoreGames()
    {
        // Records the messages the AsyncLoader object receives. showAsyncLoader is expected to
        // send only showme.
        LoaderMessages loader = gameConfigs.mee.AsyncLoaderObj.AddComponent<LoaderMessages>();
        gameConfigs.mee.showAsyncLoader();
        gameConfigs.moreGames();

        Assert.Equal(new[] { "showme" }, loader.Received);
        Assert.Contains("moregames...", Log);
    }

    [Fact]
    public void LoadsTheMenuAdThenTheMenuOnce()
    {
        LoaderMessages loader = gameConfigs.mee.AsyncLoaderObj.AddComponent<LoaderMessages>();
        // img2 points at a local file, so the menu ad texture loads within the first second, while
        // the menu itself is not loaded yet.
        LoadConfig("st=\"1_0_2\"", Skip, "need=\"true\" img1=\"\" img2=\"" + WriteFile("png") + "\" linkto=\"\"");
        Assert.NotNull(ImageLoader.mee.menuAdTexture);
        Assert.Equal("", Application.loadedLevelName);

        // After 11 seconds the delayed menu load has run once. Loading Level1 afterwards must not
        // set off the forced load, and hideme arrives twice.
        PlayerLoop.Run(11);
        Application.LoadLevelAsync("Level1");

        Assert.Equal(1, Count("[unity] level loaded: Menu"));
        Assert.DoesNotContain("-- Loading next scene forcefully", Log);
        Assert.Equal(new[] { "hideme", "hideme" }, loader.Received);
        Assert.Equal(1, Count("[plusbuttons] HideButtons"));
    }

    [Fact]
    public void LoadsTheMenuByForceAfterTenSeconds()
    {
        // With a 20 second delay, ImageLoader's scheduled menu load comes too late. The forced
        // load after 10 seconds is expected to load the menu instead, and only once.
        ImageLoader.mee.menuLevelLoadTime = 20;
        LoadConfig("st=\"1_0_2\"");
        PlayerLoop.Run(21);

        Assert.Contains("-- Loading next scene forcefully", Log);
        Assert.Equal(1, Count("[unity] level loaded: Menu"));
    }
}
