/*
 * Shows a timed wait popup for a party friend. Create loads a prefab, parents it, adds this
 * component and runs the base countdown Setup with the duration and callbacks. SetWaitName then
 * stores the wait name and two deadlines taken from Time.realtimeSinceStartup. OutFriend ends the
 * wait by showing a system popup and closing the countdown.
 */
using OBTARIX;
using System;
using UnityEngine;

public class UIPartyFriendWaitCountdown : UIWaitCountdownBase
{
    private float _lastCheckedTime;
    private float _lastRecievedTime;
    private string _waitName;
    private readonly float _CheckInterval = 2.5f;

    public static string GetDefaultName()
    {
        return "UIPartyFriendWaitCountdown";
    }

    public static UIPartyFriendWaitCountdown Create(Transform parent, string title, string waitName, int duration, Action completeEvent, Action cancelEvent = null)
    {
        GameObject gameObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351199, null, true) as GameObject;
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(0f, 0f, -1000f);
        UIPartyFriendWaitCountdown uIPartyFriendWaitCountdown = gameObject.AddComponent<UIPartyFriendWaitCountdown>();
        uIPartyFriendWaitCountdown.Setup(title, duration, completeEvent, cancelEvent);
        uIPartyFriendWaitCountdown.SetWaitName(waitName);
        return uIPartyFriendWaitCountdown;
    }

    public void SetWaitName(string waitName)
    {
        this._lastCheckedTime = Time.realtimeSinceStartup + this._CheckInterval;
        // The interval times 2.5 puts this deadline 6.25 s ahead, against 2.5 s for the check
        // deadline set just above.
        this._lastRecievedTime = Time.realtimeSinceStartup + this._CheckInterval * 2.5f;
        this._waitName = waitName;
    }

    public void OutFriend()
    {
        UISystemPopUp.Show(new SystemPopupInfo(920802006, null, UISystemPopUp.ButtonTextCode.OK), false);
        this.Close();
    }
}
