/// <summary>
/// Code ranges of normal and hard areas: an area's category2 is below normal for a normal area,
/// and below hard for a hard one (a hard area's code is its normal area's plus 100000, category2 plus 10).
/// </summary>
public static class CodeToHS
{
    public enum category2_value
    {
        normal = 20,
        hard = 30,
    }
}
