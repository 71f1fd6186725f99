/*
 * Runs one countdown that covers a player matching phase followed by an AI matching phase. Setup
 * uses the sum of both limits as the countdown length and hands the AI handler to the base as its
 * completion action. After the base check, CheckDuration calls the player handler once _duration
 * is below the AI limit, and keeps retrying until the handler returns true.
 */
using OBTARIX;
using System;
using UnityEngine;

public class UIPartyRandomWaitCountdown : UIWaitCountdownBase
{
    private Func<bool> _playerMatchingTimeOverHandler;
    private bool _isPlayerMatchingEventHandled;
    private int _aiMatchingLimitTime;

    public static string GetDefaultName()
    {
        return "UIPartyRandomWaitCountdown";
    }


    public static UIPartyRandomWaitCountdown Create(
        Transform parent,
        string title,
        int playerMatchingLimitTime,
        Func<bool> playerMatchingTimeOverHandler, 
        int aiMatchingLimitTime,
        Action aiMatchingTimeOverHandler, 
        Action cancelAction = null)
    {
        GameObject gameObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351199, null, true) as GameObject;
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(0f, 0f, -1000f);
        UIPartyRandomWaitCountdown uIPartyRandomWaitCountdown = gameObject.AddComponent<UIPartyRandomWaitCountdown>();
        uIPartyRandomWaitCountdown.Setup(title, playerMatchingLimitTime, playerMatchingTimeOverHandler, aiMatchingLimitTime, aiMatchingTimeOverHandler, cancelAction);
        return uIPartyRandomWaitCountdown;
    }

    public void Setup(
        string title,
        int playerMatchingLimitTime,
        Func<bool> playerMatchingTimeOverHandler, 
        int aiMatchingLimitTime,
        Action aiMatchingTimeOverHandler, 
        Action cancelAction)
    {
        _aiMatchingLimitTime = aiMatchingLimitTime;
        this._playerMatchingTimeOverHandler = playerMatchingTimeOverHandler;
        // A null handler counts as already handled, so CheckDuration never tries to call it.
        this._isPlayerMatchingEventHandled = (this._playerMatchingTimeOverHandler == null);
        // Limits of 30 and 20 pass 50 as the base duration, with aiMatchingTimeOverHandler in the
        // complete-event slot.
        this.Setup(title, playerMatchingLimitTime + aiMatchingLimitTime, aiMatchingTimeOverHandler, cancelAction);
    }

    protected override void CheckDuration()
    {
        base.CheckDuration();
        if (this._isPlayerMatchingEventHandled)
            return;

        if (_duration >= _aiMatchingLimitTime)
            return;

        if (_playerMatchingTimeOverHandler == null)
            return;

        // A false result leaves the flag unset, so the handler is called again on the next check.
        // A true result clears the handler for good.
        if (_playerMatchingTimeOverHandler())
        {
            _isPlayerMatchingEventHandled = true;
            _playerMatchingTimeOverHandler = null;
        }
    }
}
