using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameConfigsTests : SceneTest
{
    static void ClearPageActions()
    {
        foreach (List<string> page in new[] { gameConfigs.MENUfs, gameConfigs.INGAMEfs, gameConfigs.LEVELCOMPLETEfs, gameConfigs.LEVELFAILfs, gameConfigs.OTHERSfs }) page.Clear();
    }

    [Fact]
    public void LoadsTheAdConfigurationFromTheRemotePath()
    {
        ClearPageActions();
        GameConfigs2015.ShouldUpdateXML = false;
        gameConfigs.mee.testingBuild = false;
        gameConfigs.mee.xmlPaths3 = WriteFile("<gameconfigs><mpad need=\"true\" img1=\"\" img2=\"\" linkto=\"market://details?id=ad\" />"
            + "<g1 st=\"1_13_245r\" needRotationAds=\"1\" adtoaddelay=\"30\" />"
            + "<skip levelxmlversion=\"7\" gameversion=\"2.5\" x86Version=\"2.1\" isfullscreen=\"true\" lcaddelay=\"2\" lfaddelay=\"1\" subcribeon=\"3_9\" fbcoinsgive=\"50\" skiplevels=\"4_8\" /></gameconfigs>");

        PlayerLoop.Run(1);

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
        Assert.Equal(2f, gameConfigs.LcAdDelay);
        Assert.Equal(1f, gameConfigs.LfAdDelay);
        Assert.Equal("market://details?id=com.calvivia.cookieparadise", gameConfigs.MoreAdClickLink);
        Assert.Equal(new[] { 3, 9 }, gameConfigs.mee.SubscribePopupInThisLevels);
        Assert.Equal(50, gameConfigs.isFBShareCoinsGive);
        Assert.Equal("false", PlayerPrefs.GetString(gameConfigs.NoAdsDone));
        Assert.Equal("false", PlayerPrefs.GetString("rated"));
        Assert.Contains("[android] showUnityMsg: Check: Admob ID not Mentioned.", Log);
        Assert.Contains("[android] SetIDsToJar: admobid, yourgamename", Log);
        Assert.True(Advertisement.IsReady());
        Assert.Equal(new[] { "GET http://stats.example/gamedownload/installcount.php?gamesid= HTTP/1.1" }, StatsServer.Requests);
    }
}
