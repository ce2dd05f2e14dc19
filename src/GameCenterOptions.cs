/*
 * A login/logout button for a social service: OnPress checks connectivity and then logs in or out
 * through Profile.Instance.social. The label shows the login or logout string that fits the
 * current state and language.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameCenterOptions : MonoBehaviour
{
    /// <summary>
    /// Starts true; the setter saves the value under GPG_LoggedIn, while the getter returns only
    /// this field.
    /// </summary>
    public static bool loggedIn = true;
    public static bool LoggedIn {
        get
        {
            return (loggedIn);
        }

        set
        {
            PlayerPrefs.SetInt("GPG_LoggedIn", value  ? 1 : 0);
            PlayerPrefs.Save();
            loggedIn = value;
        }
    }
    private void Awake()
    {
        SetText(LoggedIn);
    }

    public UILabel label;

    private string lang;
    private bool buttonOut;
    private bool loginText = true;
    private void Update()
    {
        // Refreshes the label when the state or the localization language differs from what
        // SetText last used.
        if (LoggedIn != loginText || lang != Localization.language)
        {
            SetText(LoggedIn);
        }
    }

    private void Login()
    {
        StartCoroutine(LoginEnumerator());
    }

    private void Logout()
    {
        StartCoroutine(LogoutEnumerator());
        // StartCoroutine runs LogoutEnumerator up to its first yield, so social.LogOut is called
        // there first, and once more here while buttonOut is still false.
        if (!buttonOut)
        {
            Profile.Instance.social.LogOut();
            buttonOut = true;
        }
    }

    IEnumerator LoginEnumerator()
    {
        Profile.Instance.social.LogIn();
        // The state flips 0.6 s after the request whatever LogIn did; the label follows on the
        // next Update.
        yield return new WaitForSeconds(0.6f);
        LoggedIn = true;
    }

    IEnumerator LogoutEnumerator()
    {
        Profile.Instance.social.LogOut();
        yield return new WaitForSeconds(0.6f);
        LoggedIn = false;
        buttonOut = true;
    }

    private void SetText(bool loggedIn)
    {
        label.text = loggedIn == false ? Localization.Get("Google Play Login String") : Localization.Get("Google Play Logout String");
        loginText = loggedIn;
        lang = Localization.language;
    }
    public void OnPress(bool isDown)
    {
        if (isDown)
        {
            SoundManager.PlayButtonTapSound();
            // The connectivity result arrives in a callback; when offline, an error message is
            // shown and the state is left unchanged.
            Social.Instance.IsConnected((connected) =>
            {
                if (connected)
                {
                    Logger.Log("GC Logging...");
                    if (LoggedIn)
                    {
                        Logout();
                    }
                    else
                    {
                        Login();
                    }
                }
                else
                {
                    MessagePanelController.Instance.ShowMessege(Localization.Get("MessagePanel.Connection Error Title String"), Localization.Get("MessagePanel.Connection Error Description String"));
                }
            });
        }
    }
}
