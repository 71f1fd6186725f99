/*
 * Shows a short field-mission notice anchored at the lower centre. Setup reads the mission name,
 * target value, bonus and progress from FieldPlayManager's mission manager, then fills the texts
 * and the icon animation. Opening pops the container from 0.6 to full scale, and a 1.5 second
 * coroutine then closes it. Closing shrinks it to 0.7 and destroys the container when that tween
 * ends, so the whole cycle runs without input.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using HOTween_v2;
using TagName = Constants.UITag;

public class UIFieldMissionPopup : UIContainerBase
{
    protected UnityEngine.Transform _lowerCenterContainer;
    protected PackedSprite _imgBg;
    protected PackedSprite _imgMission;
    protected SpriteText _txtName;
    protected SpriteText _txtBonus;

    public static string GetDefaultName()
    {
        return "UIFieldMissionPopup";
    }

    public static UIFieldMissionPopup Create()
    {
        UIFieldMissionPopup _container = Create<UIFieldMissionPopup>(GetDefaultName(), 351115, false);

        _container.Setup();

        return _container;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }
    
    protected override void OpenProccess()
    {
        // Scale is reset before tweening, so the pop always starts from 0.6 whatever scale the
        // prefab had.
        _lowerCenterContainer.localScale = new UnityEngine.Vector3(0.6f, 0.6f, 0.6f);

        // 0.1 s with EaseOutBack, which overshoots slightly before settling at scale 1.
        // StartCloseTimer runs only after this tween completes.
        Tweener tweener = HOTween.To(_lowerCenterContainer, 0.1f,
                                     new TweenParms().Prop("localScale", new PlugVector3(UnityEngine.Vector3.one, false))
                                                     .Ease(EaseType.EaseOutBack)
                                                     .OnComplete(StartCloseTimer));

        _hotweenList.Add(tweener);
    }

    protected void StartCloseTimer()
    {
        StartCoroutine(CloseTimer());
    }

    protected IEnumerator CloseTimer()
    {
        yield return new UnityEngine.WaitForSeconds(1.5f);

        Close();
    }

    protected override void CloseProccess()
    {
        // Destruction waits for the tween's completion so the shrink is visible; destroying here
        // directly would remove the notice at once.
        Tweener tweener = HOTween.To(_lowerCenterContainer, 0.1f,
                                     new TweenParms().Prop("localScale", new PlugVector3(new UnityEngine.Vector3(0.7f, 0.7f, 0.7f), false))
                                                     .Ease(EaseType.Linear)
                                                     .OnComplete(() =>
                                                     {
                                                         SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);
                                                     }));

        _hotweenList.Add(tweener);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _lowerCenterContainer = this.transform.FindChild("_lowerCenterContainer");
        _imgBg = FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgBg");
        _imgMission = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgMission");
        _txtName = FindChildComponent<SpriteText>(_imgBg.transform, "_txtName");
        _txtBonus = FindChildComponent<SpriteText>(_imgBg.transform, "_txtBonus");
        
    }

    public void Setup()
    {
        SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);

        int missionNameCode = SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._MissionNameCode;
        int bonus = SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._BonusValue;
        float missionValue = SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._MissionValue;

        Constants.CodeTableCategory category = SingletonGameObjectBase<StageManager>.Instance.GetStageCategory();
        // Stage categories use one bonus text; every other category uses the other.
        int bonusMentCode = (category == Constants.CodeTableCategory.Stage) ? 920247001 : 920247002;

        string bonusMent = LocalizationUtil.GetMent(bonusMentCode);
        string missionName = LocalizationUtil.GetName(missionNameCode);

        // The float target is cast to int, which truncates: 12.7 shows as "12".
        _txtName.Text = InsertName(missionName, ((int)missionValue).ToString());
        _txtBonus.Text = InsertName(bonusMent, bonus.ToString());

        // Animation "1" for success, "2" for fail, and "0" for any other progress.
        switch (SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._Progress)
        {
            case MissionProgress.Success:
                _imgMission.PlayAnim("1");
                break;
            case MissionProgress.Fail:
                _imgMission.PlayAnim("2");
                break;
            default:
                _imgMission.PlayAnim("0");
                break;
        }

        Open();
    }

    /// <summary>
    /// Replaces only the first "[NAME]" with insert: "Defeat [NAME] foes" with "30" gives "Defeat
    /// 30 foes". A string without the placeholder comes back unchanged.
    /// </summary>
    private string InsertName(string str, string insert)
    {
        string additionName = "[NAME]";

        int startIdx = str.IndexOf(additionName);

        if (startIdx == -1)
            return str;

        str = str.Remove(startIdx, additionName.Length);
        str = str.Insert(startIdx, insert);

        return str;
    }
}
