using UnityEngine;
using System.Collections.Generic;
using Constants;
using OBTARIX;
using System.Text;
using System;
using System.Collections;


public class VipBenefitInfo : SingletonGameObjectBase<VipBenefitInfo>
{
    protected override void _Awake()
    {
    }

    /// <summary>
    /// VIP codes are this base code plus the level. For example, level 3 is TableCode.Vip + 3.
    /// </summary>
    const int _vipDefaultCode = (int)TableCode.Vip;
    const int _MaxVIPLevel = 15;

    Hashtable _benefits;
    ProtectedInt _vipLevel;
    char[] _reward;
    bool _isRewardGot;

    /// <summary>
    /// Vip Level
    /// </summary>
    public int _VipLevel { get { return _vipLevel._Value; } }

    /// <summary>
    ///  무료 부활 할 수 있는 횟수, 서버에서 Update 해야 한다. Reset 이 없음
    /// </summary>
    public int _FreeReviveCount { get; internal set; }

    /// <summary>
    ///  스태미나 보충 구매 횟수 
    /// </summary>
    /// <value>The charge stamina count.</value>
    public int _ChargeStaminaCount { get; internal set; }

    /// <summary>
    ///  Gem 지출 횟수 . 
    /// </summary>
    /// <value>The buy gem count.</value>
    public int _BuyGemCount { get; internal set; }



    public int _Vipcode { get { return _vipDefaultCode + _vipLevel._Value; } }

    /// <summary>
    ///  서버에서 Loding 할때 Set Call. 
    /// </summary>
    /// <param name="vipCode">Vip code.</param>
    public void SetVipCode(int vipCode)
    {
        int code = vipCode;
        // A code of zero or less falls back to the base code, which is the level-zero entry.
        if (code <= 0)
        {
            code = _vipDefaultCode;
        }

        _vipLevel._Value = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, BenefitType.vip_value.ToString());

        SetVipBenefitInfo(_vipLevel._Value);
    }


    /// <summary>
    /// VIP 지위 를 올린 경우에. 서버와 연동 해서 사용할 수 있다.  
    /// </summary>
    /// <param name="vipLevel">Vip level.</param>
    public void SetVipLevel(int vipLevel)
    {
        _vipLevel._Value = vipLevel;

        SetVipBenefitInfo(_vipLevel._Value);
    }

    /// <summary>
    ///  Gem 구매 내역에서 비교 해서 VIP Level 변경 
    /// </summary>
    /// <param name="buyTotalGem">Buy total gem.</param>
    public void UpdateVipLevel(int buyTotalGem)
    {
        // Only a level of 1 or higher leads to a change request. The local level is not set here
        // and waits for the server.
        int value2 = CalcVipLevel(buyTotalGem);
        if (value2 <= 0)
        {
            return;
        }

        if (SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel != value2)
        {
            ProtocolManager.Instance.userProtocol.RequestChangeVip(value2, null);
        }
    }


    /// <summary>
    ///  서버에서 Call 했을 때 , Benefit Info Update 
    /// </summary>
    /// <param name="buyGemCount">Buy gem count.</param>
    /// <param name="freeReviveCount">Free revive count.</param>
    /// <param name="visibleDailyReward">If set to <c>true</c> visible daily reward.</param>
    public void UpdateVipBenefitInfo(int buyGemCount, int freeReviveCount, bool visibleDailyReward)
    {
        // The change request goes out before the counts are stored, and the benefits are rebuilt
        // from the old level until the server answers.
        UpdateVipLevel(buyGemCount);

        _BuyGemCount = buyGemCount;
        _FreeReviveCount = freeReviveCount;
        _isRewardGot = visibleDailyReward;

        SetVipBenefitInfo(_vipLevel._Value);
    }

    public void UpdateChargeStaminaCount(int chargeStaminaCount)
    {
        _ChargeStaminaCount = chargeStaminaCount;
    }
    
    /// <summary>
    /// Return VIP Code
    /// </summary>
    /// <returns>The vip code.</returns>
    public int GetVipCode()
    {
        return _vipDefaultCode + _vipLevel._Value;
    }

    public int GetVipCode(int vipLevel)
    {
        return _vipDefaultCode + vipLevel;
    }

    public void SetVipBenefitInfo(int vipLevel)
    {
        if (_benefits == null)
        {
            _benefits = new Hashtable();
        }

        _benefits.Clear();


        int vipCode = _vipDefaultCode + vipLevel;
        string key = BenefitType.need_gem.ToString();
        object value = SingletonGameObjectBase<DataTable>.Instance.GetData(vipCode, key);

        // Rebuilt from the table on every call. Each BenefitType below Count becomes a key
        // by its name, except today_shop_refresh_count.
        for (int i = 0; i < (int)BenefitType.Count; i++)
        {
            // today_shop_refresh_count 사용 안함
            BenefitType type = (BenefitType)i;
            if (type == BenefitType.today_shop_refresh_count)
            {
                continue;
            }

            key = type.ToString();
            value = SingletonGameObjectBase<DataTable>.Instance.GetData(vipCode, key);
            _benefits.Add(key, value);
        }
    }

    /// <summary>
    ///  총 결제 Gem 을 바탕으로 VIP LEVEL을 계산한다. 서버 연동해 쓸 수 있음. 
    /// </summary>
    /// <returns>The vip level.</returns>
    /// <param name="buyGemCount">Buy total gem.</param>
    public int CalcVipLevel(int buyGemCount)
    {
        if (buyGemCount <= 0)
        {
            return 0;
        }


        int resultLevel = _MaxVIPLevel;

        // Levels 1 through 15 are checked. For example, if gems stay below level 2's
        // accumulate_gem, the result is 1. If no row stops the loop, the result is _MaxVIPLevel
        // (15).
        for (int vipLevel = 1; vipLevel <= _MaxVIPLevel; vipLevel++)
        {
            int vipCode = _vipDefaultCode + vipLevel;
            int requiredGem = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(vipCode, "accumulate_gem");

            if (buyGemCount < requiredGem)
            {
                resultLevel = vipLevel - 1;
                break ;
            }
            else if ((int)SingletonGameObjectBase<DataTable>.Instance.GetData(vipCode,"vip_max") == (int)EnableType.Enable)
            {
                resultLevel = vipLevel;
                break ;
            }
        }

        return resultLevel;
    }


    /// <summary>
    ///  Get Benefit Value by Vip Level
    /// </summary>
    /// <param name="type">BendfitType</param>
    /// <returns>value</returns>
    public object GetBenefitValue( BenefitType type )
    {
        object result = 0;


        // If nothing was loaded, the benefits are filled for level 0 with zero counts. This also
        // sends a change request only if the level calculates above zero, which is not possible
        // with 0 gems.
        if (_benefits == null)			// 초기화 되서 넘어와야 한다.
        {
            UpdateVipBenefitInfo(0, 0, false); // 잘못 불러오면 초기화 한다.
        }

        // Buff types default to a float 0 and other types to an int 0, so callers can unbox the
        // type they expect.
        if (type == BenefitType.xp_buff || type == BenefitType.gold_drop_buff || type == BenefitType.item_drop_buff)
        {
            result = 0f;
        }

        if (_benefits.ContainsKey(type.ToString()))
        {
            result = _benefits[type.ToString()];

            return result;
        }

        return result;
    }

    public object GetBenefitValue(int vipLevel, BenefitType type)
    {
        object result = 0;

        int vipCode = _vipDefaultCode + vipLevel;
        if (type == BenefitType.xp_buff || type == BenefitType.gold_drop_buff || type == BenefitType.item_drop_buff)
        {
            result = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(vipCode, type.ToString());
        }
        else
        {
            result = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(vipCode, type.ToString());
        }

        return result;
    }

    /// <summary>
    ///  Check , Stamina Charge Possible
    /// </summary>
    /// <returns><c>true</c>, if charge stamina was usableed, <c>false</c> otherwise.</returns>
    public bool UsableChargeStamina()
    {
        int maxCount = (int)GetBenefitValue(BenefitType.stamina_charge);
        
		if (_ChargeStaminaCount >= maxCount)
		{
            return false;
		}
		
		return true;
    }

    /// <summary>
    /// Check Possible Use FreeRevive Count
    /// </summary>
    /// <returns><c>true</c>, if free revive was usableed, <c>false</c> otherwise.</returns>
    public bool UsableFreeRevive()
    {
        int maxCount = (int)GetBenefitValue(BenefitType.free_revival);

        if (_FreeReviveCount >= maxCount)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 서버와 연동 해서 Update 해야 함. 
    /// </summary>
    public void UpdateFreeReviveCount(int count)
    {
        _FreeReviveCount = count;
    }

    /// <summary>
    /// Return Daily Reward 
    /// </summary>
    /// <param name="visible">If set to <c>true</c> visible.</param>
    public void UpdateDailyReward(bool visible)
    {
        _isRewardGot = visible;
    }

    /// <summary>
    /// Each char is the reward state of one VIP level, with index 0 for level 1. Short input is
    /// padded with '0' and extra characters are dropped. A null indemnity throws.
    /// </summary>
    public void UpdateRewardInfo(string indemnity)
    {
        if (_reward == null)
        {
            _reward = new char[_MaxVIPLevel];

            for (int i = 0; i < _MaxVIPLevel; i++)
            {
                _reward[i] = '0';
            }
        }

        for (int i = 0; i < _reward.Length; i++)
        {
            _reward[i] = '0';

            if (i < indemnity.Length)
            {
                _reward[i] = indemnity[i];
            }
        }
    }

    /// <summary>
    ///  VipLevel 별 Reward 체크 
    /// </summary>
    /// <param name="vipLevel"></param>
    /// <param name="indemnity"></param>
    /// <returns></returns>
    public string CheckNeedUpdateRewardInfo(int vipLevel, string indemnity)
    {
        // Every '0' at or below vipLevel becomes '1'. For example, level 2 with "000" gives "110".
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < indemnity.Length; i++)
        {
            if (i <= (vipLevel - 1))
            {
                //획득이 가능한 아이템 
                if (indemnity[i] == '0')
                {
                    builder.Append('1');
                }
                else
                {
                    builder.Append(indemnity[i]);
                }
            }
            else
            {
                builder.Append(indemnity[i]);
            }
        }
        return builder.ToString();
    }
    
    public void RequestUpdateRewardInfo(int vipLevel)
    {
        if (_reward == null)
        {
            _reward = new char[_MaxVIPLevel];
            
            for (int i = 0; i < _MaxVIPLevel; ++i)
            {
                _reward[i] = '0';
            }
        }

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < _reward.Length; i++)
        {
            char val = _reward[i];
            switch (val)
            {
                case '0':
                case '1':
                    if (i <= (vipLevel - 1))
                    {
                        // Levels at or below vipLevel become claimable ('1'), and higher levels
                        // reset to '0'.
                        builder.Append(1);
                    }
                    else
                    {
                        builder.Append(0);
                    }
                    break;
                case '2':
                    // 이미 받은 보상
                default:
                    // '2', or any other value, becomes '2' once the level is reached. Higher
                    // levels keep their current char.
                    if (i <= (vipLevel - 1))
                    {
                        builder.Append(2);
                    }
                    else
                    {
                        builder.Append(_reward[i]);
                    }
                    break;
            }
        }

        bool isSame = true;
        string resultStr = builder.ToString();
        builder.Length = 0;

        int resultStrLength = resultStr.Length;

        for (int i = 0; i < _reward.Length; ++i)
        {
            if (i < resultStrLength)
            {
                if (_reward[i].ToString() != resultStr[i].ToString())
                {
                    isSame = false;
                    break;
                }
            }
        }

        // The server is told only when the rebuilt string differs from the local state.
        if (!isSame)
        {
            var serverRewardItems = new List<TempItemInfo>();
            ProtocolManager.Instance.characterProtocol.RequestChangeIndemnity(
                vipLevel,
                0,
                resultStr,
                serverRewardItems.ToArray(),
                null
            );
        }
    }

    public int GetRewardState(int vipLevel)
    {
        // Returns 0 for a level out of range. This throws if _reward has not been set yet.
        if (_reward.Length <= vipLevel - 1 || vipLevel <= 0)
        {
            return 0;
        }

        return Convert.ToInt32(_reward[vipLevel - 1].ToString());
    }

    /// <summary>
    ///  UI Drawing 시 Update 해서 호출 한다. 
    /// </summary>
    /// <returns>The reward state.</returns>
    public char[] GetRewardState()
    {
        if (_reward == null)
        {
            UpdateRewardInfo(string.Empty);
        }

        return _reward;
    }

    public void RequestApplyReward(int vipLevel)
    {
        if (GetRewardState(vipLevel) == (int)Constants.State.Enable)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < _reward.Length; i++)
            {
                if (i == (vipLevel - 1))
                {
                    // The claimed level is marked '2'. The local array changes only when the
                    // server updates it.
                    builder.Append('2');  // '2' 받은 아이템
                }
                else
                {
                    builder.Append(_reward[i]);
                }
            }

            int boxCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(vipLevel + _vipDefaultCode, BenefitType.unique_reward_box.ToString());
            List<TempItemInfo> items = SingletonBase<ItemManager>.Instance.GetVipRewardItems(boxCode);
            if (items != null && items.Count > 0)
            {
                int gem = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(boxCode, "gem");
                ProtocolManager.Instance.characterProtocol.RequestChangeIndemnity(SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel, gem, builder.ToString(), items.ToArray(), (bool result) =>
                {
                    if (result)
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
                    }
                });
            }
        }
    }

    public void RequestApplyDailyReward(int vipLevel)
    {
        if (_isRewardGot == false)
        {
            int boxCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(vipLevel + _vipDefaultCode, BenefitType.reward_box.ToString());
            // 클라이언트에서 보상 받은 후 서버에 요청을 하면 시간 Expired 로 인해 아이템 보상 요청이 실패할 수 있으므로 
            // 인벤토리에 영향을 미치지 않는 범위에서 보상 아이템을 받아온 후 List에 넣어서 건네 준다.
            // design.dt, bonusitem.dt에서 vip보상은 인벤토리를 모두 사용다거나 에너지, 젬, 골드등만 줘야 한다.
            List<TempItemInfo> items = SingletonBase<ItemManager>.Instance.GetVipRewardItems(boxCode);
            if (items != null && items.Count > 0)
            {
                ProtocolManager.Instance.characterProtocol.RequestChangeReward(vipLevel, items.ToArray(), (bool result) =>
                {
                    if (result)
                    {
                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
                    }
                });
            }
        }
    }

    public bool GetDailyRewardState()
    {
        return _isRewardGot;
    }



    static Action<bool> adr;
    static Action<bool> ads;

    public bool IsAlert(AlertType alertType)
    {
        bool IsAlert = false;
        // Alerts show only at VIP level 1 or higher.
        if (SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel >= (int)Constants.State.Enable)
        {
            switch (alertType)
            {
                case AlertType.VIPDailyReward:
                    if (_isRewardGot == false)
                    {
                        IsAlert = true;
                    }
                    break;
                case AlertType.VIPSpecialReward:
                    if (_reward != null)
                    {
                        for (int i = 0; i < _reward.Length; ++i)
                        {
                            //　받을 수 있는 보상
                            if (_reward[i] == '1')
                            {
                                IsAlert = true;
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        return IsAlert;
    }

    public void AlertAction(AlertType alertType)
    {
        switch (alertType)
        {
            case AlertType.VIPDailyReward:
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, -1);
                break;
            case AlertType.VIPSpecialReward:
                int specialRewardIndex = -1;
                if (_reward != null)
                {
                    for (int i = 0; i < _reward.Length; ++i)
                    {
                        //　받을 수 있는 보상
                        if (_reward[i] == '1')
                        {
                            specialRewardIndex = i;
                            break;
                        }
                    }
                }
                if (specialRewardIndex >= 0)
                {
                    // Opens the VIP screen at the first claimable level, counted from 1.
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, specialRewardIndex + 1);
                }
                break;
        }
    }

	public int GetUseAblePotionCount()
    {
		return (int)SingletonGameObjectBase<DataTable>.Instance.GetData( _Vipcode, BenefitType.use_potion.ToString()  );    
    }
}
