/*
 * Shows a timed speech bubble that follows a world object on the UI layer. Create names the
 * container after the target's unique code and calls Setup. Setup picks a balloon type from the
 * kind of target, applies that type's layout from the BubbleMent.Util tables, sets the text and
 * position, and opens the bubble with an elastic scale tween. Each LateUpdate counts the show time
 * down, closes the bubble when it runs out or the target is gone, and otherwise moves the bubble
 * to the target. It also hides the balloon while a back-step UI is shown or the village is in
 * QuickMove.
 */
using UnityEngine;
using Holoville.HOTween;

public class UISpeechBubble : UIContainerBase
{

    public static string GetDefaultName()
    {
        return "UISpeechBubble";
    }

    public static UISpeechBubble Create(ObjectBase targetObj, Vector3 offSet, string contents, float showTime)
    {
        // The target's unique code is appended to the default name, so each target gets its own
        // container name.
        UISpeechBubble instance = Create<UISpeechBubble>(GetDefaultName() + targetObj._UniqueCode, 351181);
        instance.Setup(targetObj, offSet, contents, showTime);

        return instance;
    }

    public static UISpeechBubble Create(ObjectBase targetObj, Vector3 offSet, int code, float showTime)
    {
        // Passes the code on to the int Setup overload, which resolves the localized text before
        // the shared string Setup runs.
        UISpeechBubble instance = Create<UISpeechBubble>(GetDefaultName() + targetObj._UniqueCode, 351181);
        instance.Setup(targetObj, offSet, code, showTime);

        return instance;
    }

    //=========================================================================

    protected PackedSprite _imgSpeak;
    protected SpriteText _txtContents;

    private float _currTime;
    private ObjectBase _targetObj;
    private Vector3 _offSet;

    private BubbleMent.eBalloonType _balloonType;

    protected override void OpenProccess()
    {
        // The sprite starts at 0.95 scale, so the 0.5 s elastic ease back to 1 gives a short pop
        // when the bubble opens.
        _imgSpeak.transform.localScale = Vector3.one * 0.95f;

        var tweener = HOTween.To(_imgSpeak.transform, 0.5f, new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutElastic));

        _hotweenList.Add(tweener);
    }

    protected override void CloseProccess()
    {
        // Closing destroys the whole container under the name it was created with.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();

        _imgSpeak = FindChildComponent<PackedSprite>(transform, "_imgSpeak");
        _txtContents = FindChildComponent<SpriteText>(_imgSpeak.transform, "_txtContents");
    }


    public void Setup(ObjectBase targetObj, Vector3 offSet, int code, float showTime)
    {

        string realContents = LocalizationUtil.GetMent(code);
        Setup(targetObj, offSet, realContents, showTime);
    }

    public void Setup(ObjectBase targetObj, Vector3 offSet, string contents, float showTime)
    {
        // With a null target nothing is stored and the bubble is not opened. _currTime keeps its
        // starting zero, so the first LateUpdate finds it at or below zero and calls Close.
        if (targetObj == null)
        {
            return;
        }

        _targetObj = targetObj;
        _offSet = offSet;
        _currTime = showTime;
        // Escort NPCs ignore the caller's offset and use the shared escort offset instead.
        // UpdatePosition adds the NPC's height to that offset.
        if (targetObj is EscortNpc)
        {
            _balloonType = BubbleMent.eBalloonType.NPC;
            _offSet = new Vector3(0.0f, EscortNpcUtil._EscortOffset, 0.0f);
        }
        else if (targetObj is MonsterRootBase)
        {
            MonsterRootBase monster = targetObj as MonsterRootBase;

            // A monster that is not a boss assigns no type, so _balloonType keeps whatever value
            // it already had.
            if (monster != null && monster.IsBossMonster())
            {
                _balloonType = BubbleMent.eBalloonType.BOSS;
                _txtContents.SetColor(Color.white);

                // 보스 대사 Text 위치 세팅
                Vector3 pos = Vector3.zero;
                pos.z = _txtContents.transform.localPosition.z;
                _txtContents.transform.localPosition = pos;
            }
        }
        else
        {
            _balloonType = BubbleMent.eBalloonType.NORMAL;
        }

        // SetBalloon indexes each BubbleMent.Util table by the type's integer value, so every
        // table needs one entry for each balloon type.
        SetBalloon();

        // Null or empty contents leave the label's current text in place.
        if (string.IsNullOrEmpty(contents) == false)
        {
            _txtContents.Text = contents;
        }

        // The bubble is positioned before Open, so the opening tween plays at the target's
        // location.
        UpdatePosition();

        Open();
    }

    private void SetBalloon()
    {
        if (_imgSpeak != null)
        {
            // The balloon animation index is the balloon type's integer value.
            _imgSpeak.PlayAnim((int)_balloonType);

            _imgSpeak.gameObject.transform.localPosition = BubbleMent.Util._BalloonPos[(int)_balloonType];
            _imgSpeak.SetSize(BubbleMent.Util._BalloonSize[(int)_balloonType].x, BubbleMent.Util._BalloonSize[(int)_balloonType].y);

            if (_txtContents != null)
            {
                _txtContents.gameObject.transform.localPosition = BubbleMent.Util._TextPos[(int)_balloonType];
                // Text wraps at the balloon width minus the per-type gap. For example, a width of
                // 200 with a gap of 20 gives a maximum text width of 180.
                _txtContents.SetMaxWidth(BubbleMent.Util._BalloonSize[(int)_balloonType].x - BubbleMent.Util._txtWidthGap[(int)_balloonType]);
                if (_balloonType == BubbleMent.eBalloonType.BOSS)
                {
                    _txtContents.SetColor(BubbleMent.Util._txtBossMentColor);
                }
                else
                {
                    _txtContents.SetColor(BubbleMent.Util._txtDefualtColor);
                }
                
            }
        }
    }

    private void LateUpdate()
    {
        // The timer counts down from the showTime given to Setup, using frame time.
        _currTime -= Time.deltaTime;

        // 만약 시간이 끝났다면 소멸
        if (_currTime <= 0.0f)
        {
            Close();
        }
        else if (!IsDestoryTargetObject())
        {
            UpdatePosition();
        }

        // Visibility is still updated on the frame the bubble closes.
        UpdateVisible();
    }

    private void UpdateVisible()
    {
        bool isVisible = SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI() ||
                         SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.QuickMove;

        // A true flag means the balloon should be hidden. SetActive runs only when the current
        // state disagrees: with the flag true and the balloon active, it is deactivated; with the
        // flag false and the balloon inactive, it is reactivated.
        if (isVisible == _imgSpeak.gameObject.activeInHierarchy)
        {
            _imgSpeak.gameObject.SetActive(!isVisible);
        }
    }

    protected void UpdatePosition()
    {
        Vector3 newPos;
        if (_balloonType == BubbleMent.eBalloonType.NPC)
        {
            Vector3 height = _offSet;
            height.y += _targetObj._Height;
            newPos = UIControlManager.PositionToUICoordinate(_targetObj.transform.position + height, _UIConainerInfo._UILayer);
        }
        else
        {
            Vector3 objectPos = _targetObj.transform.position + _offSet;
            newPos = UIControlManager.PositionToUICoordinate(objectPos, _UIConainerInfo._UILayer);
        }

        // 말풍선은 무조건 이펙트보다 앞에 있어야 하며 Y배열이 이루어져야함
        newPos.z -= 500.0f - newPos.y;
        transform.position = newPos;
    }

    /// <summary>
    /// Unity's overloaded null check also treats a destroyed target object as null here.
    /// </summary>
    protected bool IsDestoryTargetObject()
    {
        // 부모 파괴됬다면 소멸
        if (_targetObj == null)
        {
            Close();
            return true;
        }

        return false;
    }
}
