using UnityEngine;

/// <summary>
/// What the client knows about itself: the screen size it lays the UI out for, the app version,
/// the store it was built for and the asset version it asks the server about.
/// </summary>
public class ClientInfo : SingletonGameObjectBase<ClientInfo>
{
    /// <summary>
    /// Screen size the UI is laid out for; IntroEntry sets it from the device screen.
    /// </summary>
    public int _ScreenWidth = 1280;
    public int _ScreenHeight = 720;

    /// <summary>
    /// App version (the build's, Application.version), compared with the server's client version by VersionInfo.
    /// </summary>
    public string _Version = Application.version;

    /// <summary>
    /// Store the build is for, sent as "shop" and "Platform".
    /// </summary>
    public string _StoreType = "AOS";

    /// <summary>
    /// Version of the downloadable assets, sent with the version request and used in the CDN path.
    /// </summary>
    public string _AssetVersion = "1";
}
