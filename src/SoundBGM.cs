/// <summary>
/// Path keys of the menu background tracks that OBTARIX.SoundManager.PlayBGM takes: UI_0001 in
/// the own village, UI_0004 on character select. They sit in the BGM block of path keys (4541xx)
/// beside the field, boss, square, title and stage tracks.
/// </summary>
public static class SoundBGM
{
    public const int UI_0001 = 454102;
    public const int UI_0004 = 454105;
}
