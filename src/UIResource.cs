/// <summary>
/// Path keys of result panels.
/// </summary>
public enum UIResource
{
    Panel_Result_BuyRuneBox = 351167,
    Panel_Result_BuyOneItem = 351377,
}
