/// <summary>
/// Path keys of the shared asset bundles that the scene loads hold while their level loads:
/// Common_A for the character select, Common_B for the village. They are not listed in
/// ResourcePathManager, so they load as bundles (&lt;key&gt;.dat); 1 is the data table's.
/// </summary>
public static class AssetBundleType
{
    public const int Common_A = 2;
    public const int Common_B = 3;
}
