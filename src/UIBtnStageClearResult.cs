/*
 * Shows one bonus label in the stage clear result row, with an optional reward image. Create loads
 * the prefab, and Setup parents it, places it by index and fills the label. The label text comes
 * from a localized template chosen by the bonus state, with the given values substituted through
 * Constants.StringReplace.
 */
using UnityEngine;

public class UIBtnStageClearResult : UIContainerRoot
{
	protected BTButton _imgBonusBg;
    protected SpriteText _txtBonus;
    protected SimpleSprite _imgReward;

    protected readonly Color _FontColor = new Color(0.2627451f, 1, 0.627451f);

	public enum BonusState
	{
		Mission,    // 스테이지 미션
		Repeat,     // 스테이지 복귀(재 클리어 보상)
		Auto        // 수동플레이에서 자동플레이로 최초 획득량 도달
	}

	public static string GetDefaultName()
	{
		return "UIBtnStageClearResult";
	}

	public static UIBtnStageClearResult Create(Transform paret, int index, BonusState state, params string[] values)
	{
		GameObject _result = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
			351027) as GameObject;

		UIBtnStageClearResult _res = _result.GetComponent<UIBtnStageClearResult>();
		_res.Setup(index, state, paret, values);
		return _res;
	}
	
	// event 
	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_imgBonusBg = FindChildComponent<BTButton>(transform, "_imgBonusBg");
        _txtBonus = FindChildComponent<SpriteText>(_imgBonusBg.transform, "_txtBonus");
        _imgReward = FindChildComponent<SimpleSprite>(_imgBonusBg.transform, "_imgReward");
	}

	public void Setup(int index, BonusState state, Transform paret, string[] values)
	{
		// set state
		transform.parent = paret;
		transform.localScale = new Vector3(1, 1, 1);
		// Labels step right by 147.1 per index from X 415, e.g. index 2 sits at 415 + 294.2 =
		// 709.2, all at Y -95 and 10 units in front.
		transform.localPosition = new Vector3(415 + (index * 147.1f), -95, -10);

        switch (state)
        {
            case BonusState.Mission:
                // title string 
                Constants.StringReplace quest_contants_string_data = new Constants.StringReplace(LocalizationUtil.GetMent(920207101), values);
                // The colour is concatenated through its string form in front of the substituted
                // text.
                _txtBonus.Text = _FontColor + quest_contants_string_data._NewText;
                _imgReward.gameObject.SetActive(false);
                break;
            case BonusState.Repeat:
                // title string 
                quest_contants_string_data = new Constants.StringReplace(LocalizationUtil.GetMent(920207102), values);
                _txtBonus.Text = _FontColor + quest_contants_string_data._NewText;
                // Only the Repeat state shows the reward image; SetRewardAnim sets its sprite
                // separately at 42x42.
                _imgReward.gameObject.SetActive(true);
                break;
            case BonusState.Auto:
                // title string 
                quest_contants_string_data = new Constants.StringReplace(LocalizationUtil.GetMent(920207103), values);
                _txtBonus.Text = _FontColor + quest_contants_string_data._NewText;
                _imgReward.gameObject.SetActive(false);
                break;
        }
	}

    public void SetRewardAnim(int pathKey)
    {
        ChangeSimpleSprite(_imgReward, pathKey, 42, 42);
    }
}
