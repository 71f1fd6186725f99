/*
 * Builds a panel that shows a grade's tier image, name and description, all looked up in the data
 * table by a single code. Create instantiates it from path key 4678 under a parent. Awake caches
 * the child widgets so that Setup can fill them.
 */
using UnityEngine;

public class UIBtnAsyncPvpExplain : UIContainerRoot
{
	private UIButton _btn;
	private BTButton _btDescriptionBg = null;
	private SpriteText _txtDescription = null;
	private SimpleSprite _imgGrade = null;
	private SpriteText _txtGrade = null;

	public static string GetDefaultName()
	{
		return "UIBtnAsyncPvpExplain";
	}

	public static UIBtnAsyncPvpExplain Create(Transform parent, Vector3 pos)
	{
		return CreateChild<UIBtnAsyncPvpExplain>(parent, 4678, GetDefaultName(), pos);
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_btn =  FindChildComponent<UIButton>(transform, "_btn");
		// The lookups are nested: the description text sits under _btDescriptionBg, which sits
		// under _btn, so this order is required.
		_btDescriptionBg = FindChildComponent<BTButton>(_btn.transform, "_btDescriptionBg");
        _txtDescription = FindChildComponent<SpriteText>(_btDescriptionBg.transform, "_txtDescription");
        
		_imgGrade = FindChildComponent<SimpleSprite>(_btn.transform, "_imgGrade");
		_txtGrade = FindChildComponent<SpriteText>(_btn.transform, "_txtGrade");
	}

	public void Setup(int code)
	{
		// A code of zero or less leaves every widget as it was.
		if(code > 0)
		{
			int tierImageKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "tier_img_key");
			ChangeSimpleSprite(_imgGrade, tierImageKey, 100, 100);
			int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "name_code");
			_txtGrade.Text = LocalizationUtil.GetName(nameCode);
			int mentCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "ment_code");
			_txtDescription.Text = LocalizationUtil.GetMent(mentCode);
		}
	}
}
