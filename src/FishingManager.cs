/*
 * Holds fishing session state and passes it to a UIFishingLog window, which most methods create on
 * first use. A reward arrives in two steps: SetGetITemCode stores a code, then RecieveRewardItem
 * records it, opens the log and shows it. FishingPause freezes the hero's animation and uses a
 * system popup to either stop fishing or resume it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 낚시 시스템 총괄.
/// 데이터 및 갱신
/// </summary>
public class FishingManager : SingletonBase<FishingManager>
{    
    /// <summary>
    /// Reward codes received this session, appended by RecieveRewardItem. Its length is compared
    /// with _maxLogCount before each add.
    /// </summary>
    public List<int> _listAccumulatedItemCode = new List<int>();
    public bool _isFishStateAlive = false;
    public bool _isRecieveConsumeBait = false;
    public bool _fishProcess = true;
    public int _maxBaitAmount;
    public int _maxLogCount;

    protected UIFishingLog _uiFishLog;

    //로그에 표시하기 위해 수신한 보상 코드.
    protected int _getItemCode = 0;


    public BlessInfo _blessInfo = null;  

    public void UpdateBlessInfo()
    {
        if (_blessInfo == null)
        {
            return;
        }

        if (_uiFishLog == null)
        {
            _uiFishLog = UIFishingLog.Create();
        }

        //남은 시간 여백 표시.
        int time = _blessInfo._RestTime - ((int)Time.realtimeSinceStartup - _blessInfo._StartTime);
        _uiFishLog.UpdateBlessInfo(time);
    }


    public void UpdateGaugeBar(float percent)
    {        
        _uiFishLog.UpdateGaugeBar(percent);
    }

    public void ShowGaugeBar(bool show = true)
    {
        if (_uiFishLog == null)
        {
            _uiFishLog = UIFishingLog.Create();
        }

        _uiFishLog.ShowGaugeBar(show);
    }

    public void SetGetITemCode(int code)
    {
        _getItemCode = code;
    }

    public void RecieveRewardItem()
    {
        if (!_isFishStateAlive)
        {
            return;
        }

        // Adding stops only when the count is above the max. With _maxLogCount 5, a code is still
        // accepted at count 5, so the list can reach 6 entries.
        if (_maxLogCount < _listAccumulatedItemCode.Count)
        {
            return;
        }

        // Uses the code stored by SetGetITemCode, so that call must come first. A code of 0 is
        // still recorded, but ShowGetFish displays nothing for it.
        _listAccumulatedItemCode.Add(_getItemCode);

        LogWindowOn();
        ShowGetFish(_getItemCode);

        SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyFishingJoin, 1);
    }

    protected void LogWindowOn()
    {
        if (_uiFishLog == null)
        {
            _uiFishLog = UIFishingLog.Create();
        }

        _uiFishLog.LogWindowOn();        
    }

    public void LogWindowOff()
    {
        if (_uiFishLog == null)
        {
            _uiFishLog = UIFishingLog.Create();
        }

        _uiFishLog.LogWindowOff();  
    }

    public void ShowGetFish(int code)
    {
        if (_uiFishLog == null)
        {
            _uiFishLog = UIFishingLog.Create();
        }

        if (code == 0)
        {
            return;
        }

        _uiFishLog.ShowGetFish(code);  
    }

    public void SetBaitAmount(int amount)
    {
        if (_uiFishLog == null)
        {
            _uiFishLog = UIFishingLog.Create();
        }

        // Shows one less than the given amount over the max. For example, amount 10 with max 20
        // shows "9/20".
        string amountStr = (amount - 1).ToString();
        string maxstr = _maxBaitAmount.ToString();

        StringBuilder sb = new StringBuilder();
        sb.Append(amountStr);
        sb.Append("/");
        sb.Append(maxstr);

        _uiFishLog.SetBaitAmount(sb.ToString());
    }

    public void SetFishRodBuff(int code)
    {
        if (_uiFishLog == null)
        {
            _uiFishLog = UIFishingLog.Create();
        }

        _uiFishLog.SetFishRodBuff(code);
    }

     public void FishingPause()
     {
         if (!_isFishStateAlive)
         {
             return;
         }

         if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
         {
             return;
         }

         if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == null)
         {
             return;
         }

         // Clearing _fishProcess and setting the clip speed to 0 keep fishing frozen until the
         // popup is answered.
         _fishProcess = false;

         SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._AnimationController.SetCureentClipSpeed(0f);

         // The first callback sends the hero to idle. The second restores _fishProcess and clip
         // speed 1, undoing the freeze above.
         SystemPopupInfo info = new SystemPopupInfo(920877004, () =>
         {
             SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle);

         }, () =>
         {
             SingletonBase<FishingManager>.Instance._fishProcess = true;
             SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._AnimationController.SetCureentClipSpeed(1f);

         }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel);
         UISystemPopUp.Show(info);
     }
}
