using System;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Shares the game's link on Facebook.
/// </summary>
public class FBAPI : MonoBehaviour
{
    public static FBAPI instance;
    public string linkShare;

    private void Awake()
    {
        instance = this;
        FB.Init();
    }

    public void OnClickShare()
    {
        FB.ShareLink(new Uri(linkShare));
    }
}
