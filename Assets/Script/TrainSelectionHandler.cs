/*
 * Shows the coin total saved in PlayerPrefs on CoinsText and hides SharePopup. Instance points at
 * the last handler to run Awake.
 */
using UnityEngine;

public class TrainSelectionHandler : MonoBehaviour
{
    public static TrainSelectionHandler Instance;
    public TextMesh CoinsText;
    public GameObject SharePopup;

    void Awake()
    {
        Instance = this;
    }

    public void SetCoinAndClose()
    {
        // Either reference may be unassigned, and that step is then skipped.
        if (CoinsText)
        {
            CoinsText.text = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable).ToString();
        }
        if (SharePopup)
        {
            SharePopup.SetActive(false);
        }
    }
}
