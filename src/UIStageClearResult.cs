using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage result screen after the clear banner: it comes up after the given delay with the
/// stage's name, the experience and gold the clear brought and a notice for each stage mission
/// met; its buttons go back to the village (whose world map opens on the stage) or retry the stage.
/// </summary>
public class UIStageClearResult : UIContainerBase
{
    protected SpriteText _txtTitle;
    protected SpriteText _txtStageName;
    protected SpriteText _txtExp;
    protected SpriteText _txtGold;
    protected UIButton _btnVillage;
    protected UIButton _btnRetry;

    private int _stageCode;

    public static string GetDefaultName()
    {
        return "UIStageClearResult";
    }

    public static UIStageClearResult Create(float delay)
    {
        UIStageClearResult ui = Create<UIStageClearResult>(GetDefaultName(), 351186, false);
        ui.gameObject.SetActive(true);
        ui.StartCoroutine(ui.OpenAfter(delay));
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtTitle = FindChildComponent<SpriteText>(transform, "_txtTitle");
        _txtStageName = FindChildComponent<SpriteText>(transform, "_txtStageName");
        _txtExp = FindChildComponent<SpriteText>(transform, "_txtExp");
        _txtGold = FindChildComponent<SpriteText>(transform, "_txtGold");
        _btnVillage = AddInputDelegate<UIButton>(transform, "_btnVillage", OnClickVillage);
        _btnRetry = AddInputDelegate<UIButton>(transform, "_btnRetry", OnClickRetry);
        FindChildComponent<SpriteText>(_btnVillage.transform, "_txtVillage").Text = LocalizationUtil.GetMent(920207004);
        FindChildComponent<SpriteText>(_btnRetry.transform, "_txtRetry").Text = LocalizationUtil.GetMent(920207005);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private IEnumerator OpenAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        Setup();
        Open();
    }

    /// <summary>
    /// Fills the screen from the run's record: the clear's experience, the gold gathered (the
    /// clear's and the treasure boxes' included) and the stage missions the server now holds met.
    /// </summary>
    private void Setup()
    {
        _stageCode = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._stageCode;
        _txtTitle.Text = LocalizationUtil.GetMent(920207001);
        _txtStageName.Text = LocalizationUtil.FindName(_stageCode);
        string exp = SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.GetClearExp().ToString("N0");
        string gold = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TotalGold.ToString("N0");
        _txtExp.Text = new Constants.StringReplace(LocalizationUtil.GetMent(920207002), exp)._NewText;
        _txtGold.Text = new Constants.StringReplace(LocalizationUtil.GetMent(920207003), gold)._NewText;

        List<StageMissionData> missions = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(_stageCode);
        int index = 0;
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].IsClear())
            {
                UIBtnStageClearResult.Create(transform, index++, UIBtnStageClearResult.BonusState.Mission, LocalizationUtil.FindName(missions[i]._MissionCode));
            }
        }
    }

    private void OnClickVillage(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
            SingletonGameObjectBase<StageManager>.Instance.ReturnVillage();
        }
    }

    private void OnClickRetry(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
            SingletonGameObjectBase<StageManager>.Instance.ReTryStage(_stageCode);
        }
    }
}
