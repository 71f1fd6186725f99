/*
 * Shows the summon mileage panel: a gauge with a current/max count and three buttons that each
 * request a mileage box. Create builds the container, and Setup parents it, runs Refresh and opens
 * it. Refresh sets the fixed texts, the gauge, each button's enabled state and each button's
 * label, reading values from InGamePurchaseManager, LocalizationUtil and the data table. A tap on
 * a button calls OpenBox with slot 0, 1 or 2, which sends a purchase request and runs Refresh
 * again when the reply reports success.
 */
using UnityEngine;

/// <summary>
/// 소환 마일리지 UI.
/// </summary>
public class UISummonMileage : UIContainerBase
{
	//! member variable
	private BTButton _imgBg = null;
	private BTButton _imgFrame = null;
	private PackedSprite _imgProgressBg = null;
	private UIProgressBar _progress = null;
	private UIButton _btnEpicEquip = null;
	private SpriteText _txtEpicEquip = null;
	private UIButton _btnEpicAccessory = null;
	private SpriteText _txtEpicAccessory = null;
	private UIButton _btnLegendEquip = null;
	private SpriteText _txtLegendEquip = null;
	private SpriteText _txtMileage = null;
	private SpriteText _txtMileageValue = null;
	private SpriteText _txtNotice = null;

	/// <summary>
	/// Data-table row whose name_code column gives the first of three consecutive name codes used
	/// for the button labels in SetUseAbleCount.
	/// </summary>
	private static int _SummonCode = 251010201;
	#region static
	//! static method
	public static string GetDefaultName()
	{
		return "UISummonMileage";
	}

	public static UISummonMileage Create(Transform parent)
	{
		UISummonMileage ui = Create<UISummonMileage>(GetDefaultName(), 351374);

		ui.Setup(parent);

		return ui;
	}

	/// <summary>
	/// 닫기 작업 처리.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();

		// After the base close steps, the container registered under _name is destroyed, so a
		// later Create builds a new instance rather than reopening this one.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		// Each lookup searches under the component found just before it, so these steps must keep
		// this order. The three buttons are slots 0, 1 and 2 in SetEnable, SetUseAbleCount and the
		// click handlers.
		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBg");
		_imgFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");
		_imgProgressBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgProgressBg");
		_progress = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgProgressBg.transform, "_progress");
		_btnEpicEquip = UIContainerRoot.AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnEpicEquip", OnClickEpicEquip);
		_txtEpicEquip = UIContainerRoot.FindChildComponent<SpriteText>(_btnEpicEquip.transform, "_txtEpicEquip");
		_btnEpicAccessory = UIContainerRoot.AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnEpicAccessory", OnClickEpicAccessory);
		_txtEpicAccessory = UIContainerRoot.FindChildComponent<SpriteText>(_btnEpicAccessory.transform, "_txtEpicAccessory");
		_btnLegendEquip = UIContainerRoot.AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnLegendEquip", OnClickLegendEquip);
		_txtLegendEquip = UIContainerRoot.FindChildComponent<SpriteText>(_btnLegendEquip.transform, "_txtLegendEquip");
		_txtMileage = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtMileage");
		_txtMileageValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtMileageValue");
		_txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtNotice");
	}

	//! 세팅.
	public void Setup(Transform parent)
	{
		// Parenting comes first so the layout is in place, and Refresh fills the content before
		// Open shows it.
		SetTransform(parent);
		Refresh();

		Open();
	}

	//! 트랜스폼 설정.
	private void SetTransform(Transform parent)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
	}

	//! 텍스트 설정.
	private void SetText()
	{
		_txtMileage.Text = LocalizationUtil.GetMent(920254404);
		_txtNotice.Text = LocalizationUtil.GetMent(920254405);
	}
	//! 게이지 설정.
	private void SetMileage()
	{
		int mileage = SingletonBase<InGamePurchaseManager>.Instance.GetCurrentSumonMileage();
		int maxMileage = SingletonBase<InGamePurchaseManager>.Instance.GetMaxSumonMileage();

		// The text shows the raw values while the gauge is clamped: mileage 150 of 100 reads
		// "150/100" with a full bar, and 30 of 100 gives 0.3.
		_txtMileageValue.Text = mileage + "/" + maxMileage;

		float value = (float)Mathf.Min(mileage, maxMileage) / maxMileage;
		_progress.Value = value;
	}
	//! 버튼 활성화 처리.
	private void SetEnable()
	{
		UIButton[] btnBox = new UIButton[]
		{
			_btnEpicEquip,
			_btnEpicAccessory,
			_btnLegendEquip
		};

		// Index i is both the array position and the manager's slot, so _btnEpicEquip is slot 0,
		// _btnEpicAccessory slot 1 and _btnLegendEquip slot 2.
		for (int i = 0; i < 3; ++i)
		{
			bool active = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleSumonMileageBox(i);
			btnBox[i].controlIsEnabled = active;
		}
	}
	//! 사용 횟수 설정.
	private void SetUseAbleCount()
	{
		// Labels use consecutive codes: with name_code N the three labels get N, N+1 and N+2. A
		// code missing from the table is logged and that label keeps its previous text.
		int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_SummonCode, "name_code");
		SpriteText[] btnText = new SpriteText[]
		{
			_txtEpicEquip,
			_txtEpicAccessory,
			_txtLegendEquip
		};

		for (int i = 0; i < 3; ++i)
		{
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(nameCode+ i) == false)
			{
				Debug.LogError("has code failed. code : " + (nameCode + i));
				continue;
			}
			btnText[i].Text = LocalizationUtil.GetName(nameCode + i);
		}
	}
	//! 갱신 처리.
	public override void Refresh()
	{
		base.Refresh();

		SetText();
		SetMileage();
		SetEnable();
		SetUseAbleCount();
	}
	//! 박스 오픈 처리.
	private void OpenBox(int idx)
	{
		// An unusable slot does nothing, so no request is sent for a box the manager does not
		// allow.
		if (SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleSumonMileageBox(idx))
		{
			int boxCode = SingletonBase<InGamePurchaseManager>.Instance.GetSumonMileageBoxCode(idx);
			int boxIdx = SingletonBase<InGamePurchaseManager>.Instance.GetSumonMileageBoxIndex(boxCode);

			System.Action repeatAction = null;

			if (SingletonBase<InGamePurchaseManager>.Instance.GetSumonMileageBoxCount(boxIdx) > 1)
				repeatAction = () => OpenBox(boxIdx);

			// The request uses the slot's box code; only a successful reply runs Refresh, and a
			// failed one leaves the panel unchanged.
			ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(boxCode, 0, 0, 1, (isSuccess) =>
			{
				if(isSuccess)
					Refresh();
			});
		}
	}
	#endregion

	#region control event procedure
	/// <summary>
	/// 에픽 장비 버튼 클릭처리
	/// </summary>
	protected void OnClickEpicEquip(ref POINTER_INFO ptr)
	{
		// Only taps proceed; other pointer events on the button are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		OpenBox(0);
	}

	/// <summary>
	/// 에픽 악세사리 버튼 클릭 처리
	/// </summary>
	protected void OnClickEpicAccessory(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		OpenBox(1);
	}

	/// <summary>
	/// 전설 장비 버튼 클릭 처리
	/// </summary>
	protected void OnClickLegendEquip(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		OpenBox(2);
	}

	//! 상자 클릭 처리.
	protected void OnClickBox(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		// The slot comes from the last character of the tapped object's name, so a name ending in
		// 2 opens slot 2; a non-digit makes Convert.ToInt32 throw a FormatException.
		string idxString = ptr.targetObj.name.Substring(ptr.targetObj.name.Length - 1, 1);
		OpenBox(System.Convert.ToInt32(idxString));
	}
	#endregion
}
