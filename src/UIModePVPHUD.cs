/*
 * Keeps both fighters' bars, network icons, heart counts, buff codes and round number, which
 * outside callers set through the Refresh, Update, Add and Change methods. Every bar takes a value
 * from 0 to 1: HP and MP arrive as current and max and go through Rate, while fever arrives
 * already scaled and is only clamped. The timer is idle while _timerStartMs is negative; PlayTimer
 * records the round's start, and each UpdateTimer works out the time left from that start, not by
 * counting frames. Create also adds the HUD to UIControlManager's visible HUDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arena's HUD: both fighters' HP, MP, fever, network state, buffs and hearts, the round and
/// the match timer. The timer follows the server's clock from PlayTimer on and calls the time-over
/// callback once when the round time is up.
/// </summary>
public class UIModePVPHUD : UIContainerBase
{
    /// <summary>
    /// Hearts (lives) each fighter starts with.
    /// </summary>
    public const int HeartCount = 3;

    /// <summary>
    /// Length of a round, in milliseconds of server time.
    /// </summary>
    public const long RoundTimeMs = 90000;

    protected UIProgressBar _barHeroHp;
    protected UIProgressBar _barHeroMp;
    protected UIProgressBar _barHeroFever;
    protected UIProgressBar _barRemoteHp;
    protected UIProgressBar _barRemoteMp;
    protected UIProgressBar _barRemoteFever;
    protected PackedSprite _imgHeroNetwork;
    protected PackedSprite _imgRemoteNetwork;
    protected SpriteText _txtRemoteName;
    protected SpriteText _txtRemoteLevel;
    protected SpriteText _txtRound;
    protected SpriteText _txtTimer;

    /// <summary>
    /// Lowered by one on each Change*HeartAnim call and clamped so it never goes below zero.
    /// </summary>
    public int _heroHeart = HeartCount;
    public int _remoteHeart = HeartCount;
    /// <summary>
    /// Starts at zero and AddRound raises it before showing it, so the first round reads "1".
    /// </summary>
    public int _round = 0;
    /// <summary>
    /// Buff codes in the order added; AddHeroBuff appends without checking, so duplicates are kept.
    /// </summary>
    public List<int> _heroBuffs = new List<int>();
    public List<int> _remoteBuffs = new List<int>();

    /// <summary>
    /// Server time in ms when the round started; -1 means no timer is running, and UpdateTimer then
    /// returns at once.
    /// </summary>
    private long _timerStartMs = -1;
    /// <summary>
    /// Runs at most once per PlayTimer, because UpdateTimer clears it before calling it.
    /// </summary>
    private Action _timeOver;

    public static string GetDefaultName()
    {
        return "UIModePVPHUD";
    }

    public static UIModePVPHUD Create(string remoteName, Constants.ProtectedInt[] remoteLevels, int remoteVipLevel, int remoteClassCode, int remoteGs)
    {
        UIModePVPHUD ui = Create<UIModePVPHUD>(GetDefaultName(), 351135, false);
        ui._txtRemoteName.Text = remoteName;
        // Only the first entry of remoteLevels is shown, so the array needs at least one element.
        ui._txtRemoteLevel.Text = "Lv. " + remoteLevels[0]._Value;
        ui.Open();
        SingletonGameObjectBase<UIControlManager>.Instance.AddVisibleHud(ui._name);
        return ui;
    }

    /// <summary>
    /// Redraws the buffs on the open HUD, if any.
    /// </summary>
    public static void CallRefreshBuffSlot()
    {
        // Looked up by default name, so this does nothing when no HUD is open or the container is
        // some other type.
        UIModePVPHUD ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIModePVPHUD;
        if (ui != null)
        {
            ui.Refresh();
        }
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _barHeroHp = FindChildComponent<UIProgressBar>(transform, "_barHeroHp");
        _barHeroMp = FindChildComponent<UIProgressBar>(transform, "_barHeroMp");
        _barHeroFever = FindChildComponent<UIProgressBar>(transform, "_barHeroFever");
        _barRemoteHp = FindChildComponent<UIProgressBar>(transform, "_barRemoteHp");
        _barRemoteMp = FindChildComponent<UIProgressBar>(transform, "_barRemoteMp");
        _barRemoteFever = FindChildComponent<UIProgressBar>(transform, "_barRemoteFever");
        _imgHeroNetwork = FindChildComponent<PackedSprite>(transform, "_imgHeroNetwork");
        _imgRemoteNetwork = FindChildComponent<PackedSprite>(transform, "_imgRemoteNetwork");
        _txtRemoteName = FindChildComponent<SpriteText>(transform, "_txtRemoteName");
        _txtRemoteLevel = FindChildComponent<SpriteText>(transform, "_txtRemoteLevel");
        _txtRound = FindChildComponent<SpriteText>(transform, "_txtRound");
        _txtTimer = FindChildComponent<SpriteText>(transform, "_txtTimer");
    }

    private static float Rate(float current, float max)
    {
        // A max of zero or less gives 0 and avoids a division by zero; otherwise the ratio is
        // clamped, so 150 of 100 gives 1 and -5 of 100 gives 0.
        return max > 0f ? Mathf.Clamp01(current / max) : 0f;
    }

    public void RefreshHeroHP(float current, float max)
    {
        _barHeroHp.Value = Rate(current, max);
    }

    public void RefreshHeroMP(float current, float max)
    {
        _barHeroMp.Value = Rate(current, max);
    }

    public void RefreshRemoteHP(float current, float max)
    {
        _barRemoteHp.Value = Rate(current, max);
    }

    public void RefreshRemoteMP(float current, float max)
    {
        _barRemoteMp.Value = Rate(current, max);
    }

    /// <summary>
    /// fever runs from 0 to 1.
    /// </summary>
    public void UpdateFever(float fever)
    {
        // Out-of-range input is clamped, so 1.3 shows a full bar.
        _barHeroFever.Value = Mathf.Clamp01(fever);
    }

    public void UpdateRemoteFever(float fever)
    {
        _barRemoteFever.Value = Mathf.Clamp01(fever);
    }

    private static int NetworkFrame(int pingMs)
    {
        // Returns the index of the first threshold that pingMs does not exceed. If the table held
        // {100, 200}, a ping of 150 gives 1 and a ping of 250 gives 2, one past the last index.
        int index = 0;
        for (; index < Constants.P2PNetworkConst._NetworkAnim.Length; ++index)
        {
            if (pingMs <= Constants.P2PNetworkConst._NetworkAnim[index])
            {
                break;
            }
        }
        return index;
    }

    public void RefreshHeroNetwork(int pingMs)
    {
        _imgHeroNetwork.PlayAnim(NetworkFrame(pingMs));
    }

    public void RefreshRemoteNetwork(int pingMs)
    {
        _imgRemoteNetwork.PlayAnim(NetworkFrame(pingMs));
    }

    public void AddHeroBuff(int buffCode)
    {
        _heroBuffs.Add(buffCode);
    }

    public void AddRemoteBuff(int buffCode)
    {
        _remoteBuffs.Add(buffCode);
    }

    /// <summary>
    /// The hero loses a heart; false once none is left.
    /// </summary>
    public bool ChangeHeroHeartAnim()
    {
        // Clamped at zero, so every call after the last heart keeps returning false.
        _heroHeart = Mathf.Max(0, _heroHeart - 1);
        return _heroHeart > 0;
    }

    public bool ChangeRemoteHeartAnim()
    {
        _remoteHeart = Mathf.Max(0, _remoteHeart - 1);
        return _remoteHeart > 0;
    }

    public void AddRound()
    {
        ++_round;
        _txtRound.Text = _round.ToString();
    }

    public void PlayTimer(long serverTimeMs, Action timeOver)
    {
        // A new PlayTimer replaces any running timer and callback, and the immediate update shows
        // 01:30 because no time has yet passed.
        _timerStartMs = serverTimeMs;
        _timeOver = timeOver;
        UpdateTimer(serverTimeMs);
    }

    public void UpdateTimer(long serverTimeMs)
    {
        if (_timerStartMs < 0)
        {
            return;
        }
        // Time left is the round length minus elapsed server time; start 10000 and now 55000 gives
        // 90000 - 45000 = 45000 ms.
        long remainMs = RoundTimeMs - (serverTimeMs - _timerStartMs);
        // Clamped so that an update arriving after time is up still shows 00:00 and fires the
        // callback.
        if (remainMs < 0)
        {
            remainMs = 0;
        }
        // Rounds up to whole seconds: 89001 ms gives (89001 + 999) / 1000 = 90, shown as 01:30,
        // and 1 ms shows 00:01, so only exactly zero reads 00:00.
        int seconds = (int)((remainMs + 999) / 1000);
        _txtTimer.Text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);

        if (remainMs == 0 && _timeOver != null)
        {
            // The callback is copied out and the timer state cleared before the call, so a
            // callback that calls PlayTimer again starts a fresh timer that is not wiped, and a
            // nested UpdateTimer cannot fire the callback twice.
            Action timeOver = _timeOver;
            _timeOver = null;
            _timerStartMs = -1;
            timeOver();
        }
    }
}
