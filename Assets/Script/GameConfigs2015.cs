/*
 * Fills shared settings on gameConfigs from the loaded configuration XML and from the device. It
 * parses the skip element's level list into SkipLevels, picks the store link for the first
 * more-games package that is not installed, and stores a referrer string. mee is set in Awake, and
 * the static fields are read by other scripts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class GameConfigs2015 : MonoBehaviour
{
    public static GameConfigs2015 mee;
    public static bool ShouldUpdateXML = false;
    public static List<int> SkipLevels = new List<int>();

    void Awake()
    {
        mee = this;
    }

    public static void SetSkipLevel()
    {
        // A fresh list on every call, so a missing or empty attribute leaves no levels behind from
        // an earlier load.
        SkipLevels = new List<int>();
        // Needs xmlDoc loaded and holding a gameconfigs/skip element before this runs.
        XmlNode skiplevels = gameConfigs.mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("skiplevels");
        if (skiplevels != null && skiplevels.Value.Length > 0)
        {
            // For example, "4_8" gives 4 and 8. Every part must parse as an int, or int.Parse
            // throws partway through the list.
            foreach (string level in skiplevels.Value.Split(new char[] { '_' }))
            {
                SkipLevels.Add(int.Parse(level));
            }
        }
        Debug.Log("skip levels " + SkipLevels.Count);
    }

    public void setMoreGames()
    {
        gameConfigs.MoreAdClickLink = string.Empty;
        // Keeps the order of NewPlayMoreGames. If every package is installed, the link stays
        // empty.
        foreach (string game in gameConfigs.NewPlayMoreGames)
        {
            if (!gameConfigs.isGameInstalled(game))
            {
                gameConfigs.MoreAdClickLink = "market://details?id=" + game;
                break;
            }
        }
        Debug.Log("more games link " + gameConfigs.MoreAdClickLink);
    }

    void myreferrer(string referrer)
    {
        gameConfigs.myReferrer = referrer;
        Debug.Log("referrer " + referrer);
    }
}
