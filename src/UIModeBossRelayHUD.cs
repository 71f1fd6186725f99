using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The boss relay's HUD: the run's time bar, the score, the bosses killed, the next monster's icon
/// and the wait until it spawns, and the boss notices. End shows how the run ended and then runs
/// the callback.
/// </summary>
public class UIModeBossRelayHUD : UIContainerBase
{
    public enum NoticeType
    {
        SpawnBoss
    }

    private const float _noticeTime = 2f;
    private const float _endTime = 2f;

    protected UIProgressBar _barTime;
    protected SpriteText _txtTime;
    protected SpriteText _txtScore;
    protected SpriteText _txtBossKill;
    protected SimpleSprite _imgNextMonster;
    protected SpriteText _txtSpawnLockTime;
    protected SpriteText _txtNotice;
    protected PackedSprite _imgEnd;

    public float _curTime;
    public float _maxTime;
    public bool _isSpawnLock;
    public float _spawnLockTime;
    public bool _isPaused;

    private float _noticeRemain;

    public static string GetDefaultName()
    {
        return "UIModeBossRelayHUD";
    }

    public static UIModeBossRelayHUD Create()
    {
        UIModeBossRelayHUD ui = Create<UIModeBossRelayHUD>(GetDefaultName(), 351244, false);
        ui.Open();
        SingletonGameObjectBase<UIControlManager>.Instance.AddVisibleHud(ui._name);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _barTime = FindChildComponent<UIProgressBar>(transform, "_barTime");
        _txtTime = FindChildComponent<SpriteText>(_barTime.transform, "_txtTime");
        _txtScore = FindChildComponent<SpriteText>(transform, "_txtScore");
        _txtBossKill = FindChildComponent<SpriteText>(transform, "_txtBossKill");
        _imgNextMonster = FindChildComponent<SimpleSprite>(transform, "_imgNextMonster");
        _txtSpawnLockTime = FindChildComponent<SpriteText>(_imgNextMonster.transform, "_txtSpawnLockTime");
        _txtNotice = FindChildComponent<SpriteText>(transform, "_txtNotice");
        _imgEnd = FindChildComponent<PackedSprite>(transform, "_imgEnd");
        _txtNotice.gameObject.SetActive(false);
        _imgEnd.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by the mode each frame: counts the spawn wait and the notice down.
    /// </summary>
    public void Update()
    {
        if (_isSpawnLock && _spawnLockTime > 0f)
        {
            SetSpawnLockTime(Mathf.Max(0f, _spawnLockTime - Time.deltaTime));
        }
        if (_noticeRemain > 0f)
        {
            _noticeRemain -= Time.deltaTime;
            if (_noticeRemain <= 0f)
            {
                _txtNotice.gameObject.SetActive(false);
            }
        }
    }

    public void SetTime(float curTime, float maxTime)
    {
        _curTime = curTime;
        _maxTime = maxTime;
        _barTime.Value = maxTime > 0f ? Mathf.Clamp01(curTime / maxTime) : 0f;
        int seconds = Mathf.Max(0, Mathf.CeilToInt(maxTime - curTime));
        _txtTime.Text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    public void SetProgressTimeColor(Color color)
    {
        _txtTime.SetColor(color);
    }

    public void SetScore(int score)
    {
        _txtScore.Text = score.ToString("N0");
    }

    public void SetBossKill(int count)
    {
        _txtBossKill.Text = count.ToString();
    }

    public void SetNextMonsterIcon(int iconPathKey)
    {
        ChangeSimpleSprite(_imgNextMonster, iconPathKey, _imgNextMonster.width, _imgNextMonster.height);
    }

    public void SetSpawnLock(bool isLock)
    {
        _isSpawnLock = isLock;
        _txtSpawnLockTime.gameObject.SetActive(isLock);
    }

    public void SetSpawnLockTime(float seconds)
    {
        _spawnLockTime = seconds;
        _txtSpawnLockTime.Text = Mathf.CeilToInt(seconds).ToString();
    }

    public void ShowNotice(NoticeType type, string name)
    {
        _txtNotice.Text = name;
        _txtNotice.gameObject.SetActive(true);
        _noticeRemain = _noticeTime;
    }

    /// <summary>
    /// Shows the end of the run (the frame of endType) for a while, then runs complete.
    /// </summary>
    public void End(ModeBossRelayManager.EndType endType, Action complete)
    {
        _imgEnd.gameObject.SetActive(true);
        _imgEnd.PlayAnim((int)endType);
        StartCoroutine(EndAfter(_endTime, complete));
    }

    private IEnumerator EndAfter(float seconds, Action complete)
    {
        yield return new WaitForSeconds(seconds);
        if (complete != null)
        {
            complete();
        }
    }

    /// <summary>
    /// The option button and the app going to the background pause the run.
    /// </summary>
    public void OnClickOption(bool isPause)
    {
        _isPaused = isPause;
        Time.timeScale = isPause ? 0f : 1f;
    }
}
