using System.Collections;

/// <summary>
/// One mail as the post list sends it: its sequence, the post code (sender row), the text code with
/// the values put into the text, what it carries (kind, item or money code, amount) and the Unix
/// time until which it can be taken.
/// </summary>
public class PostInfo
{
    /// <summary>
    /// What a mail carries (the post_gift_type the server sends).
    /// </summary>
    public enum KindType
    {
        None = 0,
        Gold,
        FreeCash_Gem,
        HeroCoin,
        GuildCoin,
        FreeStammina,
        FairyPowder,
        LuxuryFairyPowder,
        AsyncPVP_LeagueCoin,
        AsyncPVP_StealCoin,
        DungeonSkip,
        Item_Equip,
        Item_Piece,
        Item_Material,
        Item_Consumable,
        Shop_RandomBox_Rune,
        Shop_RandomBox_Pet,
        Costume,
        Custom,
    }

    public int _PostSeq;
    public int _UserSeq;
    public int _CharacterSeq;
    public int _Code;
    public int _MentCode;
    public string[] _MentReplaceValues;
    public KindType _Type;
    public int _ItemCode;
    public int _Amount;
    public int _LimitTime;

    public PostInfo(int postSeq, int userSeq, int characterSeq, int code, int mentCode, ArrayList mentValues, int giftType, int giftCode, int giftCount, int limitTime)
    {
        _PostSeq = postSeq;
        _UserSeq = userSeq;
        _CharacterSeq = characterSeq;
        _Code = code;
        _MentCode = mentCode;
        if (mentValues != null)
        {
            _MentReplaceValues = new string[mentValues.Count];
            for (int i = 0; i < mentValues.Count; i++)
            {
                _MentReplaceValues[i] = mentValues[i] == null ? string.Empty : mentValues[i].ToString();
            }
        }
        _Type = (KindType)giftType;
        _ItemCode = giftCode;
        _Amount = giftCount;
        _LimitTime = limitTime;
    }
}
