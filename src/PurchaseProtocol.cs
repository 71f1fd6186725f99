using UnityEngine;
using System.Collections;
using Constants.Networks.Protocols;
using UIConstants;
using System.Collections.Generic;
using Constants.Networks;

public class PurchaseProtocol : ProtocolBase
{
    //====================================================================================================
    #region member variable
    //====================================================================================================
    public int _RetryCount;
    private System.Action<PurchaseManager.RESULT> _launchCallback;
    private string _lastAuthRequestProductID;
    #endregion
    //====================================================================================================
    #region accessor function
    //====================================================================================================
    public string GetLastAuthRequestProductID() { return _lastAuthRequestProductID; }
    public void ClearLastAuthRequestProductID() { _lastAuthRequestProductID = string.Empty; }
    #endregion
    //====================================================================================================
    #region override function
    //====================================================================================================
    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
    }
    public override void Process(Dictionary<string, object> receivedData)
    {
        Purchase protocol = (Purchase)System.Convert.ToInt32(receivedData[ProtocolKey.Command]);

        switch (protocol)
        {
            case Purchase.Authorized: ReceivedAuthorized(receivedData); break;
            case Purchase.SuccessedPurchase: ReceivedSuccessedPurchase(receivedData); break;
            case Purchase.RegisterPurchaseID: ReceivedRegisterPurchaseID(receivedData); break;
            case Purchase.UncompletedPurchaseID: ReceivedUncompletedPurchaseID(receivedData); break;
            case Purchase.DeletePurchaseID: ReceivedDeletePurchaseID(receivedData); break;
            case Purchase.InformPurchaseHistory: ReceivedInformPurchaseHistory(receivedData); break;
            case Purchase.PurchaseItem: ReceivedPurchaseItem(receivedData); break;
            case Purchase.Review: ReceivedMoveReviewPage(receivedData); break;

        }
    }
    #endregion
    //====================================================================================================
    #region Request & Receive function - Authorized
    public void RequestAuthorized(string purchaseID, string productID, double amount, string signedData, string signature, System.Action<bool> afterCallback = null)
    {
        UILoadingIndicator.Show(UILoadingIndicator._showIndicatorTime);
        UISystemFadeOutPopUp.Confirm(920890022);

        // 마지막 인증요청 PID 저장
        _lastAuthRequestProductID = productID;

        string OS = string.Empty;
#if UNITY_ANDROID
        OS = "android";
#elif UNITY_IOS
        OS = "iOS";
#else
        OS = "iOS";
#endif
        Dictionary<string, object> sendData = Dic(
        ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
        ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
        "NPSN", string.Empty,
        "PurchaseID", purchaseID,
        "ProductID", productID,
        "Amount", amount,
        "SignedData", signedData,
        "Signature", signature,
        "Platform", SingletonGameObjectBase<ClientInfo>.Instance._StoreType,
        "OS", OS
        );

        int retval = NetworkManager.instance.SendRequest((int)Purchase.Authorized, sendData);
        SetProcessAfterEvent(retval, afterCallback);
    }

    private void ReceivedAuthorized(Dictionary<string, object> receivedData)
    {
        UILoadingIndicator.Hide();

        if (!receivedData.ContainsKey("PurchaseID"))
        {
            Debug.LogError("PurchaseID is not contains");
            return;
        }

        if (!receivedData.ContainsKey("ProductID"))
        {
            Debug.LogError("ProductID is not contains");
            return;
        }

        string purchaseID = System.Convert.ToString(receivedData["PurchaseID"]);
        string productID = System.Convert.ToString(receivedData["ProductID"]);

        if (string.IsNullOrEmpty(purchaseID))
        {
            Debug.LogError("purchaseID is null or empty");
            return;
        }

        if (string.IsNullOrEmpty(productID))
        {
            Debug.LogError("pid is null or empty");
            return;
        }

        SingletonGameObjectBase<PurchaseManager>.Instance.ReceivedAuthorized(purchaseID, productID);

        if (!receivedData.ContainsKey("Amount"))
        {
            Debug.LogError("amount is not contains");
            return;
        }

        long amount = 0;
        if (!long.TryParse(receivedData["Amount"].ToString(), out amount))
        {
            Debug.LogError("amount parse failed");
            return;
        }
    }
    #endregion
    //====================================================================================================
    #region Request & Receive function - SuccessedPurchase
    public void RequestSuccessedPurchase(string purchaseID, int productCode, System.Action<bool> afterCallback = null)
    {
        UILoadingIndicator.Show(UILoadingIndicator._showIndicatorTime);
        
        afterCallback += HideLodingIndicator;
        Dictionary<string, object> sendData = Dic(
            ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
            ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
            "PurchaseID", purchaseID,
            "ProductCode", productCode
        );

        int retval = NetworkManager.instance.SendRequest((int)Purchase.SuccessedPurchase, sendData);
        SetProcessAfterEvent(retval, afterCallback);
    }

    private void ReceivedSuccessedPurchase(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey("money"))
        {
            Debug.LogError("Money is not contains");
            return;
        }
        if (!receivedData.ContainsKey("TotalCash"))
        {
            Debug.LogError("TotalCash is not contains");
            return;
        }

        int totalCash = System.Convert.ToInt32(receivedData["TotalCash"]);
        int finalVipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance.CalcVipLevel(totalCash);

        // VIP조건 충족 체크
        SingletonGameObjectBase<VipBenefitInfo>.Instance._BuyGemCount = totalCash;
        SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateVipLevel(totalCash);

        // 서버에서 계산한 레벨과 비교해서 다르면 제시 업데이트 요청
        if (0 < finalVipLevel)
        {
            // 서버랑 동기화
            if (SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel != finalVipLevel)
            {
                ProtocolManager.Instance.userProtocol.RequestChangeVip(finalVipLevel);
            }
        }

        // 재화
        RequestInformPurchaseHistory();
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
    }

    #endregion
    //====================================================================================================
    #region Request & Receive function - RegisterPurchaseID
    public void RequestRegisterPurchaseID(string pid, int productCode, System.Action<PurchaseManager.RESULT> launchCallback, System.Action<bool> afterCallback = null)
    {
        UILoadingIndicator.Show(0);

        afterCallback += HideLodingIndicator;
        _launchCallback = launchCallback;

        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.Add("ProductID", pid);
        sendData.Add("ProductCode", productCode);
        sendData.Add("Platform", SingletonGameObjectBase<ClientInfo>.Instance._StoreType);

        int retval = NetworkManager.instance.SendRequest((int)Purchase.RegisterPurchaseID, sendData);
        SetProcessAfterEvent(retval, afterCallback);
    }

    private void ReceivedRegisterPurchaseID(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey("ProductID"))
        {
            Debug.LogError("ProductID is not contains");
            return;
        }

        if (!receivedData.ContainsKey("PurchaseID"))
        {
            Debug.LogError("PurchasID is not contains");
            return;
        }

        string pid = System.Convert.ToString(receivedData["ProductID"]);
        string purchaseID = System.Convert.ToString(receivedData["PurchaseID"]);
        int productCode = System.Convert.ToInt32(receivedData["ProductCode"]);

        SingletonGameObjectBase<PurchaseManager>.Instance.LaunchPurchase(pid, purchaseID, productCode, _launchCallback);
    }
    #endregion

    #region Request & Receive function - UncompletedPurchaseID
    public void RequestUncompletedPurchaseID(System.Action<bool> afterCallback = null)
    {
        UILoadingIndicator.Show(0);

        afterCallback += HideLodingIndicator;

        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.Add("Platform", SingletonGameObjectBase<ClientInfo>.Instance._StoreType);

        int retval = NetworkManager.instance.SendRequest((int)Purchase.UncompletedPurchaseID, sendData);
        SetProcessAfterEvent(retval, afterCallback);
    }

    private void ReceivedUncompletedPurchaseID(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey("PurchaseID"))
        {
            Debug.LogError("PurchaseID is not contains");
            return;
        }

        ArrayList datas = receivedData["PurchaseID"] as ArrayList;
        if (datas == null || datas.Count <= 0)
        {
            return;
        }

        ArrayList arrPurchaseID = datas[0] as ArrayList;
        if (arrPurchaseID == null)
        {
            Debug.LogError("arrPurchaseID is null");
            return;
        }
        if (arrPurchaseID.Count < 3)
        {
            return;
        }

        string purchaseID = System.Convert.ToString(arrPurchaseID[0]);
        string pid = System.Convert.ToString(arrPurchaseID[1]);
        int productCode = System.Convert.ToInt32(arrPurchaseID[2]);

        if (string.IsNullOrEmpty(purchaseID))
        {
            Debug.LogError("purchaseID is null or empty");
            return;
        }

        if (string.IsNullOrEmpty(pid))
        {
            Debug.LogError("pid is null or empty");
            return;
        }

        UISystemPopUp.Show(new SystemPopupInfo(920890018, () =>
        {
            RequestSuccessedPurchase(purchaseID, productCode, (bool a) =>
            {

                UISystemFadeOutPopUp.Confirm(920854201);

                RequestUncompletedPurchaseID();
            });
        }, UISystemPopUp.ButtonTextCode.OK), false);
    }
    #endregion

    #region Request & Receive function - DeletePurchaseID
    public void RequestDeletePurchaseID(string[] purchaseID)
    {
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.Add("PurchaseID", purchaseID);

        int retval = NetworkManager.instance.SendRequest((int)Purchase.DeletePurchaseID, sendData);
        SetProcessAfterEvent(retval, null);
    }

    private void ReceivedDeletePurchaseID(Dictionary<string, object> receivedData)
    {
    }
    #endregion

    //====================================================================================================
    #region Request & Receive function - InformPurchaseHistory
    public void RequestInformPurchaseHistory(System.Action<bool> afterCallback = null)
    {
        UILoadingIndicator.Show(0);

        afterCallback += HideLodingIndicator;

        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int retval = NetworkManager.instance.SendRequest((int)Purchase.InformPurchaseHistory, sendData);
        SetProcessAfterEvent(retval, afterCallback);
    }

    private void ReceivedInformPurchaseHistory(Dictionary<string, object> receivedData)
    {
        // 프리미엄 패스
        if (receivedData.ContainsKey("PremiumLevel"))
        {
            int iLevel = 0;
            if (!int.TryParse(receivedData["PremiumLevel"].ToString(), out iLevel))
            {
                Debug.LogError("PremiumLevel int parse error");
                return;
            }

            // 프리미엄 패스 세팅
            SingletonBase<GameInfo>.Instance._userInfo.SetPremiumLevel(iLevel);
        }
        // 이벤트 패키지
        if (receivedData.ContainsKey("BuyableEvent"))
        {
            int iBuyable = 0;
            if (!int.TryParse(receivedData["BuyableEvent"].ToString(), out iBuyable))
            {
                Debug.LogError("buyable int parse error");
                return;
            }
            SingletonBase<InGamePurchaseManager>.Instance.SetBuyablePurcahseEventPackage(iBuyable == 1 ? true : false);
        }
        // 일일 패키지
        if (receivedData.ContainsKey("BuyableDaily"))
        {
            int iBuyable = 0;
            if (!int.TryParse(receivedData["BuyableDaily"].ToString(), out iBuyable))
            {
                Debug.LogError("buyable int parse error");
                return;
            }
            SingletonBase<InGamePurchaseManager>.Instance.SetBuyableDailyPackage(iBuyable == 1 ? true : false);
        }

        // 구매한 정액 결제
        SingletonBase<InGamePurchaseManager>.Instance.ClearMonthPurchasedCode();
        if (receivedData.ContainsKey("MonthPurchase"))
        {
            ArrayList monthPurcahse = receivedData["MonthPurchase"] as ArrayList;
            if (monthPurcahse == null)
            {
                Debug.LogError("monthPurcahse is null ArrayList parse error");
                return;
            }
            if (0 < monthPurcahse.Count)
            {
                for (int j = 0; j < monthPurcahse.Count; ++j)
                {
                    ArrayList purchase = monthPurcahse[j] as ArrayList;
                    int iMonthPurcahse = 0;
                    if (!int.TryParse(purchase[0].ToString(), out iMonthPurcahse))
                    {
                        Debug.LogError("monthPurcahse[0] int parse error");
                        continue;
                    }
                    int iPurchase = 0;
                    if (!int.TryParse(purchase[1].ToString(), out iPurchase))
                    {
                        Debug.LogError("monthPurcahse[1] int parse error");
                        continue;
                    }

                    if (0 < iPurchase)
                    {
                        SingletonBase<InGamePurchaseManager>.Instance.AddMonthPurchasedCode(iMonthPurcahse);
                    }
                }
            }
        }

        // 카드 정액 결제
        SingletonBase<InGamePurchaseManager>.Instance.SetBuyablesMonthEvent(new Dictionary<int, bool>());
        if (receivedData.ContainsKey("HeroPurchase"))
        {
            ArrayList monthEvents = receivedData["HeroPurchase"] as ArrayList;
            if (monthEvents == null)
            {
                Debug.LogError("monthEvents is null ArrayList parse error");
                return;
            }
            if (0 < monthEvents.Count)
            {
                for (int j = 0; j < monthEvents.Count; ++j)
                {
                    ArrayList monthEvent = monthEvents[j] as ArrayList;
                    int iMonthEvent = 0;
                    if (!int.TryParse(monthEvent[0].ToString(), out iMonthEvent))
                    {
                        Debug.LogError("monthEvent[0] int parse error");
                        continue;
                    }
                    int iPurchase = 0;
                    if (!int.TryParse(monthEvent[1].ToString(), out iPurchase))
                    {
                        Debug.LogError("monthEvent[1] int parse error");
                        continue;
                    }
                    if (0 < iPurchase)
                    {
                        SingletonBase<InGamePurchaseManager>.Instance.SetBuyablesMonthEvent(iMonthEvent);
                    }
                }
            }
            string stDef = UIMonthEventPopup.GetDefaultName();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(stDef))
            {
                SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(stDef).Refresh();
            }
        }

        // 특정 레벨구간 패키지 구매
        if (receivedData.ContainsKey("SpecialPurchase"))
        {
            ArrayList specialPurchase = receivedData["SpecialPurchase"] as ArrayList;
            if (specialPurchase == null)
            {
                Debug.LogError("specialPurchase is null ArrayList parse error");
                return;
            }
            if (0 < specialPurchase.Count)
            {
                bool bFind = true;
                for (int j = 0; j < specialPurchase.Count; ++j)
                {
                    ArrayList monthEvent = specialPurchase[j] as ArrayList;
                    int i = 0;
                    if (!int.TryParse(monthEvent[0].ToString(), out i))
                    {
                        Debug.LogError("specialPurchase[0] int parse error");
                        continue;
                    }
                    int iPurchase = 0;
                    if (!int.TryParse(monthEvent[1].ToString(), out iPurchase))
                    {
                        Debug.LogError("specialPurchase[1] int parse error");
                        continue;
                    }
                    if (0 < iPurchase)
                    {
                        int iMyLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal);
                        if (10 < iMyLevel)
                        {
                            int iIdx = iMyLevel / 10;
                            int iCode = 140510101 + iIdx;
                            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(iCode))
                            {
                                if (i == iCode)
                                {
                                    bFind = false;
                                    break;
                                }
                            }
                            else
                            {
                                bFind = false;
                                break;
                            }
                        }
                    }
                }

                SingletonBase<InGamePurchaseManager>.Instance.SetBuyableLevelUpPackage(bFind);
            }
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()).Refresh();
        }
    }
    #endregion

    #region Request & Receive function - PurchaseItem
    public void RequestPurchaseItem(int code, System.Action<bool> afterCallback)
    {
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        sendData.Add("ObjectCode", code);

        int retval = NetworkManager.instance.SendRequest((int)Purchase.PurchaseItem, sendData);
        SetProcessAfterEvent(retval, afterCallback);
    }

    private void ReceivedPurchaseItem(Dictionary<string, object> receivedData)
    {
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
    }
    #endregion

    //====================================================================================================
    #region Request & Receive function - Review
    /// <summary>
    /// 상점 대화/별점/이동페이지 이용 __ 서버에 요청
    /// </summary>
    /// <param name="result">기준: ShopState</param>
    public void RequestMoveReviewPage(int result)
    {
        if (result == 1)
        {
            UILoadingIndicator.Show(0);
        }

        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.Add("ShopState", result);

        NetworkManager.instance.SendRequest((int)Purchase.Review, sendData);
    }

    /// <summary>
    /// 상점 대화/별점/이동페이지 이용 __ 서버에 받음
    /// </summary>
    /// <param name="receivedData"></param>
    private void ReceivedMoveReviewPage(Dictionary<string, object> receivedData)
    {
        HideLodingIndicator(true);

        SingletonBase<GameInfo>.Instance._userInfo.SetShopState(System.Convert.ToInt32(receivedData["ShopState"]));

        if (!string.IsNullOrEmpty(System.Convert.ToString(receivedData["ShopUrl"])))
        {
            Application.OpenURL(System.Convert.ToString(receivedData["ShopUrl"]));
        }
    }
    #endregion
    //====================================================================================================
}
