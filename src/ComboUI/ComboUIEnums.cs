/*
 * Holds the combo display states and the digit positions, from ones at 0 up to thousands at 3.
 */
namespace ComboUI
{
    public enum ComboUIState
    {
        None = 0,
        Shake,
        Wait,
        Disappear,
    }

    /// <summary>
    /// 콤보 숫자 자릿수
    /// </summary>
    public enum PositionalNumber
    {
        One = 0,
        Ten,
        Hundred,
        Thousand,
    }
}
