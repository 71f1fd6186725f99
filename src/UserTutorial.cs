/*
 * UserOutSideInfo holds external account values. Both constructors blank every string property
 * before applying their arguments. UserPostInfo holds one mail entry. Its non-default constructor
 * and CreateInfo fill it through Init, and afterwards only State and Attach can be changed.
 */
using UnityEngine;

//--------------------------------------------------------------------------

public struct UserOutSideInfo
{
    /// <summary>
    /// this() clears the struct's backing fields, so the property setters can be called inside the
    /// constructor.
    /// </summary>
    public UserOutSideInfo(string memType, string subID, string npToken, string npsn) : this()
    {
        _KakaoID = string.Empty;
        _Nickname = string.Empty;
        _ProfileImageUrl = string.Empty;
        _NpToken = string.Empty;
        _Npsn = string.Empty;
        _memType = string.Empty;
        _subID = string.Empty;
        // Must run before SetInfo, because SetInfo's _subID fallback reads _Npsn.
        SetNPAInfo(npToken, npsn);
        SetInfo(memType, subID);
    }

    public UserOutSideInfo(string kakaoID, string nickname, string profileImageUrl, string npToken, string npsn) : this()
    {
        _KakaoID = string.Empty;
        _Nickname = string.Empty;
        _ProfileImageUrl = string.Empty;
        _NpToken = string.Empty;
        _Npsn = string.Empty;
        _memType = string.Empty;
        _subID = string.Empty;
        // This constructor does not call SetInfo, so _memType and _subID stay empty.
        SetKakaoInfo(kakaoID, nickname, profileImageUrl);
        SetNPAInfo(npToken, npsn);
    }

    public string _KakaoID { get; private set; }
    public string _Nickname { get; private set; }
    public string _ProfileImageUrl { get; private set; }

    public string _NpToken { get; private set; }
    public string _Npsn { get; private set; }

    public string _memType { get; private set; }
    public string _subID { get; private set; }

    public void SetInfo(string memType, string subID)
    {
        _memType = memType;
        _subID = subID;

        // For example, a null or empty subID takes the current _Npsn.
        if( string.IsNullOrEmpty( _subID ) )
        {
            _subID = _Npsn;
        }
    }

    public void SetNPAInfo(string npToken, string npsn)
    {
        _NpToken = npToken;
        _Npsn = npsn;
    }

    public void SetKakaoInfo(string kakaoID, string nickname, string profileImageUrl)
    {
        _KakaoID = kakaoID;
        _Nickname = nickname;
        _ProfileImageUrl = profileImageUrl;
    }
}

//--------------------------------------------------------------------------

/// <summary>
/// MailItem 참조
/// </summary>
public class UserPostInfo
{
    private int _postSeq;
    private int _state;
    private int _attach;//첨부파일
    private int _fromSeq;
    private string _fromNick;
    private string _text;
    private string _date;

    /// <summary>
    /// Leaves every field at its default (0 or null) until Init is called.
    /// </summary>
    public UserPostInfo() { }
    public UserPostInfo(int postSeq, int state, int attach, int fromSeq, string fromNick, string text, string date)
    {
        Init(postSeq, state, attach, fromSeq, fromNick, text, date);
    }

    // =====================================
    // Get

    public int PostSeq{
        get { return _postSeq; }
    }

    public int State
    {
        get { return _state; }
        set { _state = value; }
    }

    public int Attach
    {
        get { return _attach; }
        set { _attach = value; }
    }

    public int FromSeq
    {
        get { return _fromSeq; }
    }

    public string FromNick
    {
        get { return _fromNick; }
    }

    public string Message
    {
        get { return _text; }
    }

    public string Date
    {
        get { return _date; }
    }

    // =====================================


    //Member Method ---------------------------------------------
    public static UserPostInfo CreateInfo(int postSeq, int state, int attach, int fromSeq, string fromNick, string text, string date)
    {
        // Same result as the constructor; the factory adds no checks.
        UserPostInfo info = new UserPostInfo(postSeq, state, attach, fromSeq, fromNick, text, date);

        return info;
    }

    public void Init(int postSeq, int state, int attach, int fromSeq, string fromNick, string text, string date)
    {
        _postSeq = postSeq;
        _state = state;
        _attach = attach;
        _fromSeq = fromSeq;
        _fromNick = fromNick;
        _text = text;
        _date = date;
    }
}
