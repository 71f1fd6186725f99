namespace UIConstants
{
    /// <summary>
    /// Path keys of views the code opens by name.
    /// </summary>
    public static class UIID
    {
        public const int UIOffscreenEnemyMarker = 351146;
        public const int UIOtherPlayerCameraMode = 351147;
        public const int UIOtherPlayerCharactersInfoWindow = 351148;
        public const int UIOptionWindow = 568314;
    }
}
