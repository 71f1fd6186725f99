/*
 * Fills a daily-event button with a localized day name, the event's description and, when the
 * table gives a positive icon key, the event icon. Create makes the child object and then calls
 * Setup with the given codes, which are kept in public fields.
 */
using UnityEngine;
using OBTARIX;

public class UIBtnDailyEvent : UIContainerRoot
{
	public BTButton _btnOutBg;
	
	protected BTButton _btnInBg;
	protected SimpleSprite _imgEvent;
	protected SpriteText _txtDescription;
	
	protected SpriteText _txtDay;

	public int _dayNameCode;
	public int _dailyEventCode;

	public new static string GetDefaultName()
	{
		string defaultName = "UIBtnDailyEvent";
		return defaultName;
	}

	public static UIBtnDailyEvent Create(Transform parent, Vector3 pos, int eventCode, int dayNameCode)
	{
		UIBtnDailyEvent go = UIContainerRoot.CreateChild<UIBtnDailyEvent>(parent, 567771, GetDefaultName(), pos);
		go.Setup(eventCode, dayNameCode);
		
		return go;
	}

	protected void Awake()
	{
		SetChild();
	}
	
	protected void SetChild()
	{
		_btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnInBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_imgEvent = FindChildComponent<SimpleSprite>(_btnInBg.transform, "_imgEvent");
		_txtDescription = FindChildComponent<SpriteText>(_btnInBg.transform, "_txtDescription");
		_txtDay = FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtDay");
	}
	public void Setup(int code, int dayNameCode)
	{
		_dailyEventCode = code;
		_dayNameCode = dayNameCode;
		
		_txtDay.Text = LocalizationUtil.GetMent(_dayNameCode);
		_txtDescription.Text = LocalizationUtil.FindMent(_dailyEventCode);
		int icon = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_dailyEventCode, "icon_img_key");
		// When the key is zero or less the sprite is left as it was.
		if (icon > 0)
		{
			ChangeSimpleSprite(_imgEvent, icon, 96, 51);
		}
	}
}
