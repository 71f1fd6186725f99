/*
 * Holds what a system popup shows: title, body text, button labels, OK, cancel and timeout
 * callbacks, a picture sequence and a timeout value. Each constructor feeds one of three Init
 * overloads. The message-code Init resolves the title and body text, then hands them to the
 * button-code Init, which turns enum codes into labels; the raw-text Init takes labels as given.
 * Both text Inits set the shared popup resource key and apply optional replacements to title and
 * body. OtherPlayerRequestPopupInfo overwrites that key after the base constructor runs.
 */
using System;
using StringConstants;
using Constants;

public class SystemPopupInfo : GamePopupInfoBase
{
    //retain variable
    public int _uniqueCode;
    public string _title;
    public string _ment;
    /// <summary>
    /// Set only by the message-code path; popups built from raw title and body text keep 0.
    /// </summary>
    public int _mentCode;
    public Action _okEnvent;
    public Action _cancelEvent;
    public Action _timedoutEvent;

    public string _okButonText = string.Empty;
    public string _cancelButtonText = string.Empty;
    public int _pictureSequence;
    public int _timedout;

    //ok,cancel common
    public SystemPopupInfo(int mentCode, Action okEvent, UISystemPopUp.ButtonTextCode okTextCode)
    {
        // OK-only popup: no cancel event, and the cancel label stays empty.
        Init(mentCode, okEvent, null, okTextCode, UISystemPopUp.ButtonTextCode.None, null, null);
    }

    public SystemPopupInfo(int mentCode, Action okEvent, UISystemPopUp.ButtonTextCode okTextCode, string[] titleTextReplaces, string[] mentTextReplaces)
    {
        Init(mentCode, okEvent, null, okTextCode, UISystemPopUp.ButtonTextCode.None, titleTextReplaces, mentTextReplaces);
    }

    //title, ment, okText by Ment code
    public SystemPopupInfo(int mentCode, Action okEvent = null, Action cancelEvent = null, UISystemPopUp.ButtonTextCode okTextCode = UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode cancelTextCode = UISystemPopUp.ButtonTextCode.None, string[] titleTextReplace = null, params string[] mentTextReplace)
    {
        // mentTextReplace is a params array, so trailing string arguments become body
        // replacements.
        Init(mentCode, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplace, mentTextReplace);
    }


    public SystemPopupInfo(string title, string ment, Action okEvent, Action cancelEvent, UISystemPopUp.ButtonTextCode okTextCode, UISystemPopUp.ButtonTextCode cancelTextCode = UISystemPopUp.ButtonTextCode.None, string[] titleTextReplace = null, string[] mentTextReplace = null, int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        Init(title, ment, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplace, mentTextReplace, pictureSequence, timedout, timedoutEvent);
    }

    public SystemPopupInfo(string title, string ment, Action okEvent, Action cancelEvent, string okText, string cancelText = "", string[] titleTextReplace = null, string[] mentTextReplace = null, int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        Init(title, ment, okEvent, cancelEvent, okText, cancelText, titleTextReplace, mentTextReplace, pictureSequence, timedout, timedoutEvent);
    }

    /// <summary>
    /// A positive code reads title and body from LocalizationUtil; a zero or negative code reads
    /// them from StringConst system text. Both results then go through the button-code Init.
    /// </summary>
    void Init(int mentCode, Action okEvent, Action cancelEvent, UISystemPopUp.ButtonTextCode okTextCode, UISystemPopUp.ButtonTextCode cancelTextCode, string[] titleTextReplaces, string[] mentTextReplaces, int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        _PathKey = 351193;

        _mentCode = mentCode;
        string title, ment;
        if (mentCode > 0)
        {
            title = LocalizationUtil.GetSubTitle(mentCode);
            ment = LocalizationUtil.GetMent(mentCode);
        }
        else
        {
            title = StringConst.GetSystemText(mentCode, StringConst.SystemTextContain.Title);
            ment = StringConst.GetSystemText(mentCode, StringConst.SystemTextContain.Ment);
        }

        Init(title, ment, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplaces, mentTextReplaces, pictureSequence, timedout, timedoutEvent);
    }

    void Init(string title, string ment, Action okEvent, Action cancelEvent, UISystemPopUp.ButtonTextCode okTextCode, UISystemPopUp.ButtonTextCode cancelTextCode, string[] titleTextReplaces, string[] mentTextReplaces, int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        _PathKey = 351193;
        _title = title;
        _ment = ment;
        _pictureSequence = pictureSequence;
        _timedout = timedout;
        _timedoutEvent = timedoutEvent;
        _okEnvent = okEvent;
        _cancelEvent = cancelEvent;

        // A None code leaves the label as the empty string set at field initialisation; a code
        // whose system text is empty falls back to the enum member's name.
        if (okTextCode != UISystemPopUp.ButtonTextCode.None)
        {
            _okButonText = StringConst.GetSystemText((int)okTextCode, StringConst.SystemTextContain.Ment);

            if (String.IsNullOrEmpty(_okButonText))
            {
                _okButonText = okTextCode.ToString();
            }
        }

        if (cancelTextCode != UISystemPopUp.ButtonTextCode.None)
        {
            _cancelButtonText = StringConst.GetSystemText((int)cancelTextCode, StringConst.SystemTextContain.Ment);

            if (String.IsNullOrEmpty(_cancelButtonText))
            {
                _cancelButtonText = cancelTextCode.ToString();
            }
        }

        // Replacements are applied only for non-empty arrays, building the new text from the
        // already resolved title or body.
        if (titleTextReplaces != null && titleTextReplaces.Length > 0)
        {
            Constants.StringReplace titleReplace = new Constants.StringReplace(_title, titleTextReplaces);
            _title = titleReplace._NewText;
        }

        if (mentTextReplaces != null && mentTextReplaces.Length > 0)
        {
            Constants.StringReplace mentReplace = new Constants.StringReplace(_ment, mentTextReplaces);
            _ment = mentReplace._NewText;
        }
    }

    /// <summary>
    /// Works like the button-code Init, except button labels are stored exactly as passed, with no
    /// lookup or fallback.
    /// </summary>
    void Init(string title, string ment, Action okEvent, Action cancelEvent, string okText, string cancelText, string[] titleTextReplaces, string[] mentTextReplaces, int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        _PathKey = 351193;
        _title = title;
        _ment = ment;
        _pictureSequence = pictureSequence;
        _timedout = timedout;
        _timedoutEvent = timedoutEvent;
        _okEnvent = okEvent;
        _cancelEvent = cancelEvent;

        _okButonText = okText;
        _cancelButtonText = cancelText;

        if (titleTextReplaces != null && titleTextReplaces.Length > 0)
        {
            Constants.StringReplace titleReplace = new Constants.StringReplace(_title, titleTextReplaces);
            _title = titleReplace._NewText;
        }

        if (mentTextReplaces != null && mentTextReplaces.Length > 0)
        {
            Constants.StringReplace mentReplace = new Constants.StringReplace(_ment, mentTextReplaces);
            _ment = mentReplace._NewText;
        }
    }
}

/// <summary>
/// Adds the requesting player's name, class code, two levels and _hs to a system popup, and sets
/// its own resource key after the base constructor has set the shared one.
/// </summary>
public class OtherPlayerRequestPopupInfo : SystemPopupInfo
{
    public string _name;
    public int _classCode;
    public int[] _levels = new int[2];
    public int _hs;

    public OtherPlayerRequestPopupInfo(string title, string ment, Action okEvent, Action cancelEvent, UISystemPopUp.ButtonTextCode okTextCode, UISystemPopUp.ButtonTextCode cancelTextCode = UISystemPopUp.ButtonTextCode.None, string[] titleTextReplace = null, string[] mentTextReplace = null, int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
        : base(title, ment, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplace, mentTextReplace, pictureSequence, timedout, timedoutEvent)
    {
        _PathKey = 351240;
    }

    public void SetInfo(string name, int classCode, int[] levels, int hs)
    {
        _name = name;
        _classCode = classCode;
        // Stores the caller's array reference in place of the default two-element array, so later
        // changes to the caller's array show here.
        _levels = levels;
        _hs = hs;


    }
}
