/*
 * Downloads the menu ad image into menuAdTexture. Then, whether or not that worked, it has
 * gameConfigs.mee run loadmenusomedelay after menuLevelLoadTime seconds. mee is the shared
 * instance, set in Awake.
 */
using UnityEngine;
using System.Collections;

public class ImageLoader : MonoBehaviour
{
    public static ImageLoader mee;
    public bool isPortraitGame;
    public string menuLevelName = "Menu";
    public float menuLevelLoadTime = 2f;
    public AsyncOperation AsyncOperationObj;
    public Texture menuAdTexture;

    void Awake()
    {
        mee = this;
    }

    public void loadImageForMenuAd(string key, string imgPath)
    {
        StartCoroutine(loadImage(key, imgPath));
    }

    IEnumerator loadImage(string key, string imgPath)
    {
        WWW www = new WWW(imgPath);
        yield return www;
        if (www.error == null)
        {
            menuAdTexture = www.texture;
            Debug.Log("menu ad image loaded " + key + " " + imgPath);
        }
        else
        {
            Debug.Log("menu ad image error: " + www.error);
        }
        // Reached on both paths, so a failed download still leads to the menu load. The delay
        // defaults to 2 seconds.
        gameConfigs.mee.Invoke("loadmenusomedelay", menuLevelLoadTime);
    }
}
