/*
 * Opens the given URL as a web page inside the Steam overlay.
 */
using System;
using Steamworks;
using UnityEngine;

public class SteamOverlayHelper : MonoBehaviour {

    public void OpenURL(String url)
    {
        SteamFriends.ActivateGameOverlayToWebPage(url);
    }
}
