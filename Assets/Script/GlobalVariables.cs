public class GlobalVariables
{
    public static int iCurrentLevel = 1;
    // PlayerPrefs keys of the level 4 and level 12 share unlocks.
    public static string[] shareunlocklevels = { "shareunlocklevel4", "shareunlocklevel12" };
    /// <summary>
    /// These are PlayerPrefs keys, not values.
    /// </summary>
    public static string sTotalCoinsAvaliable = "TotalCoinsAvaliable";
    public static string sTotalTrainsUnlocked = "TotalTrainsUnlocked";
    /// <summary>
    /// Written into sTotalTrainsUnlocked when a share unlocks every train.
    /// </summary>
    public static int iTotalTrainsAvalaiable = 10;
}
