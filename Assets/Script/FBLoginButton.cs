/*
 * Forwards a click on this button to every LoginEvent subscriber. Obj points at the last instance
 * to run Awake.
 */
using UnityEngine;

public class FBLoginButton : MonoBehaviour
{
    public static FBLoginButton Obj;
    public bool InviteFbShare = false;

    public delegate void Login();
    public static event Login LoginEvent;

    void Awake()
    {
        Obj = this;
    }

    public void OnClick()
    {
        Debug.Log("FB login button clicked");
        // With no subscriber attached, a click only writes the log line.
        if (LoginEvent != null)
        {
            LoginEvent();
        }
    }
}
