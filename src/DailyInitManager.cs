/*
 * Counts down to the next local midnight and, on reaching it, refreshes daily data and any open UI
 * that shows it. SetTimeStamp turns a server Unix time into local time and stores the seconds
 * until midnight together with the real time when it was called. Update fires DailyInit once, and
 * only in the village or square scene. DailyInit raises the VIP and daily-mission refresh flags,
 * then refreshes the first open UI it finds. CheckRefreshUI lets a UI opened later run the pending
 * server requests and clear the flags.
 */
using System;
using UnityEngine;

public class DailyInitManager : SingletonGameObjectBase<DailyInitManager>
{
    //------------------------------------------------------------------------
    // Member Variable
    // Declaration, Definition.
    //------------------------------------------------------------------------
    private bool        _isSet = false;
    /// <summary>
    /// Seconds from the server time to the next midnight, measured when SetTimeStamp ran.
    /// </summary>
    private float       _remainTime;
    private float       _managerStartTime;
    /// <summary>
    /// Public flags set by DailyInit and cleared by the refresh callbacks; CheckRefreshUI uses them
    /// to decide which requests are still pending.
    /// </summary>
    public bool         _isVipRefresh = false;
    public bool         _isDailyMissionRefresh = false;
    public DateTime     _Today;
    //------------------------------------------------------------------
    // Property
    // ex) commonly used operation
    //------------------------------------------------------------------
    public float _RemainTime
    {
        // Subtracts the real time elapsed since SetTimeStamp, so the value falls each second and
        // goes negative after midnight.
        get { return _remainTime - (Time.realtimeSinceStartup - _managerStartTime); }
    }
    // 값 설정
    public void SetTimeStamp(double timeStamp)
    {
        // 1970/01/01 09:00:00이 0이다.
        DateTime initTime = new DateTime(1970, 1, 1,0 ,0 ,0, 0);

        // The epoch DateTime has an unspecified kind, which ToLocalTime treats as UTC, so _Today
        // is the device's local time.
        _Today = (initTime.AddSeconds(timeStamp)).ToLocalTime();

        // 물리적 마지막 날 확인용 초
        DateTime giveday = new DateTime(_Today.Year, _Today.Month, 1);
        // First day of the next month minus one day gives this month's last day, such as February
        // 29 in a leap year.
        DateTime isLastDay = giveday.AddMonths(1).AddDays(-1);

        DateTime endTime;

        // 마지막날 인경우
        if (_Today.Day == isLastDay.Day)
        {
            // On the last day of a month, midnight is the first day of the next month, since Day +
            // 1 would be out of range; December 31 rolls to January 1 through AddMonths.
            endTime = new DateTime(_Today.AddMonths(1).Year, _Today.AddMonths(1).Month, 1, 0, 0, 0, 0);
        }
        else
        {
            // For other days, midnight is the start of the next day of the same month.
            endTime = new DateTime(_Today.Year, _Today.Month, _Today.Day + 1, 0, 0, 0, 0);
        }
        
        // For example, 22:00 local time gives 7200 seconds.
        TimeSpan timeSpan = endTime - _Today;
        _remainTime = Convert.ToSingle(timeSpan.TotalSeconds);
        // Stored together with _remainTime so that the expiry time is _remainTime +
        // _managerStartTime on the realtimeSinceStartup clock.
        _managerStartTime = Time.realtimeSinceStartup;
        _isVipRefresh = false;
        _isSet = true;
    }

    //------------------------------------------------------------------
    // Message
    // etc) MonoBehaviour, System related works.
    //------------------------------------------------------------------
    private void Update()
    {
        if (_isSet)
        {
            switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
            {
                case SceneType.MyVillage:
                case SceneType.Square:
                    // Other scenes skip the check, so a day change is handled once the player
                    // returns to one of these two scenes.
                    if (_remainTime + _managerStartTime < Time.realtimeSinceStartup)
                    {
                        // Cleared before DailyInit so that the refresh runs once per SetTimeStamp.
                        _isSet = false;
                        DailyInit();
                    }
                    break;
            }
        }
    }

    public void DailyInit()
    {
        // Both flags are raised first, so a UI that is not refreshed here still sees pending work
        // in CheckRefreshUI.
        _isVipRefresh = true;
        _isDailyMissionRefresh = true;

        // Only the first matching UI in this order is refreshed: VIP, daily mission, common mode,
        // then today shop.
        if (CheckUI(UIVip.GetDefaultName()))
        {
            // 날짜가 바귐, 데일리 퀘스트 초기화, 배틀 초기화 , UI 갱신
            ProtocolManager.Instance.characterProtocol.RequestInformEnergy((bool obj) =>
            {
                if (obj)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIVip.GetDefaultName());
                    SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                }
            });
        }
        else if (CheckUI(UIDailyMission.GetDefaultName()))
        {
            // 날짜가 바귐, 데일리 퀘스트 초기화, 배틀 초기화 , UI 갱신
            DailyMissionrefresh((bool obj) =>
            {
                if (obj)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIDailyMission.GetDefaultName());
                    SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                    
                }
            });
        }
        else if (CheckUI(UICommonMode.GetDefaultName()))
        {
            VipAndDailyMissionRefresh((bool obj) =>
            {
                if (obj)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICommonMode.GetDefaultName());
                    SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                    SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                }
            });
        }
        else if( CheckUI(UITodayShop.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UITodayShop.GetDefaultName());
            SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
        }
    }

    private bool CheckUI( string uiName )
    { 
        return SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName);
    }

    public void CheckRefreshUI(string uiName, System.Action<bool> afterAction)
    {
        // With no flag raised, afterAction is called at once with true, so it must not be null on
        // that path.
        if (_isVipRefresh || _isDailyMissionRefresh)
        {
            switch (uiName)
            {
                case "UIDailyMission":
                    // 날짜가 바귐, 데일리 퀘스트 초기화, 배틀 초기화 , UI 갱신
                    afterAction += (bool obj) => {
                        // Added with +=, so this runs after the caller's handlers in the combined
                        // delegate; the flags stay raised if the request chain fails and never
                        // calls it.
                        SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                        SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                    };
                    // The daily-mission UI runs the energy and VIP request chain and clears both
                    // flags.
                    VipRefrsh(afterAction);
                    
                    break;
                case "UICommonMode":
                    // Runs the full chain only when both flags are raised; otherwise it runs just
                    // the part that is still pending and clears its flag.
                    if(_isVipRefresh && _isDailyMissionRefresh)
                    {
                        afterAction += (bool obj) => {
                            SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                            SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                        };
                        VipAndDailyMissionRefresh(afterAction);
                    }
                    else if (_isVipRefresh)
                    {
                        afterAction += (bool obj) => {
                            SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                        };
                        VipRefrsh(afterAction);
                    }
                    else
                    {
                        afterAction += (bool obj) => {
                            SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                        };
                        DailyMissionrefresh(afterAction);
                    }
                    break;
                case "UITodayShop":
                    // 날짜가 바귐, 데일리 퀘스트 초기화, 배틀 초기화 , UI 갱신
                    afterAction += (bool obj) => {
                        SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                    };
                    VipRefrsh(afterAction);
                    break;
            }

        }
        else
        {
            // Nothing is pending, so the UI continues at once.
            afterAction(true);
        }
    }

    private void VipRefrsh(System.Action<bool> afterAction)
    {
        // Asks for the VIP state only after the energy request reports success; on failure
        // afterAction is never called.
        ProtocolManager.Instance.characterProtocol.RequestInformEnergy((bool obj) =>
        {
            if (obj)
            {
                ProtocolManager.Instance.userProtocol.RequestInformVip(afterAction);
            }
        });
        
    }
    private void DailyMissionrefresh(System.Action<bool> afterAction)
    {
    }

    private void VipAndDailyMissionRefresh(System.Action<bool> afterAction)
    {
        // The result of the daily request is not checked before the chain continues.
        ProtocolManager.Instance.achievementProtocol.RequestInformDaily((bool res) =>
        {
            // Daily page 0 updates the login and first-complete achievements in order; any other
            // page updates the second-complete achievement. Each step runs only if the one before
            // it succeeded, and both paths end with the energy request and then the VIP request.
            if ((int)SingletonGameObjectBase<AchievementManager>.Instance.GetCurrentDailyPage() == 0)
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyLogin, 1, (bool obj) =>
                {
                    if (obj)
                    {
                        SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyFirstComplete, 0, (bool obj1) =>
                        {
                            if (obj1)
                            {
                                ProtocolManager.Instance.characterProtocol.RequestInformEnergy((bool obj2) =>
                                {
                                    if (obj2)
                                    {
                                        ProtocolManager.Instance.userProtocol.RequestInformVip(afterAction);
                                    }
                                });
                            }
                        });
                    }
                });
            }
            else
            {
                // A false result at any step ends the chain, and afterAction is not called.
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailySecondComplete, 0, (bool obj) =>
                {
                    if (obj)
                    {
                        ProtocolManager.Instance.characterProtocol.RequestInformEnergy((bool obj1) =>
                        {
                            if (obj1)
                            {
                                ProtocolManager.Instance.userProtocol.RequestInformVip(afterAction);
                            }
                        });
                    }
                });
            }
        });
    }


}
