/*
 * Drives a popup that breaks down unequipped items, chosen by grade, into two kinds of powder.
 * Grade buttons toggle a selection marker, and each toggle adds up the powder yield of the
 * matching unequipped items and shows it in the two powder labels. Confirming starts a coroutine
 * that sends a grade decompose request and polls _isWaitResponse. SetResponseData must then be
 * called with the result: it writes the final amounts and clears that flag. The coroutine then
 * plays the result effect and sounds for two seconds and closes the popup, which destroys the
 * container.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIEquipBatchDecompose : UIContainerBase
{
	/// <summary>
	/// One grade toggle: its button, its label, and the selection marker whose active state is the
	/// selection itself.
	/// </summary>
	private struct UIGrade
	{
		public UIButton _btn;
		public PackedSprite _img;
		public SpriteText _txt;
	}

	/// <summary>
	/// Display slots for one powder type; SetResponseData writes normal powder to index 0 and
	/// luxury powder to index 1.
	/// </summary>
	private struct UIResultPowder
	{
		public BTButton _bg;
		public PackedSprite _img;
		public SpriteText _txtValue;
		public SpriteText _txtConstTotal;
		public Transform _effectResult;
	}

	private UIButton _btnOut;

	private BTButton _btBg;

	private UIButton _btnOk;

	private SpriteText _txtOk;

	private UIButton _btnCancel;

	private SpriteText _txtCancel;

	private SpriteText _txtTitle;

	private SpriteText _txtTip;

	private BTButton _btGradeBg;

	private PackedSprite _imgBonus;

	private PackedSprite _imgSuccess;

	private UIGrade[] _uiGrades;

	private UIResultPowder[] _uiPowders;

	/// <summary>
	/// Set while a decompose request is in flight. DecomposeProcess waits on it and only
	/// SetResponseData clears it, so the coroutine cannot finish until that call arrives.
	/// </summary>
	private bool _isWaitResponse;

	private ItemProtocol.DecomposeResultType _resultType;

	public static string GetDefaultName()
	{
		return "UIEquipBatchDecompose";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickCancel();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		// Removes the container itself once closed, rather than leaving it hidden.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIEquipBatchDecompose Create()
	{
		UIEquipBatchDecompose uIEquipBatchDecompose = UIContainerBase.Create<UIEquipBatchDecompose>(UIEquipBatchDecompose.GetDefaultName(), 351256);
		uIEquipBatchDecompose.Setup();
		return uIEquipBatchDecompose;
	}

	protected override void SetChild()
	{
		base.SetChild();
		_btnOut = UIContainerRoot.FindChildComponent<UIButton>(base.transform, "_btnOut");
		_btBg = UIContainerRoot.FindChildComponent<BTButton>(base.transform, "_btBg");
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btBg.transform, "_btnOk", OnClickOk);
		_txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
		_btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btBg.transform, "_btnCancel", OnClickCancel);
		_txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btBg.transform, "_txtTitle");
		_btGradeBg = UIContainerRoot.FindChildComponent<BTButton>(_btBg.transform, "_btGradeBg");
		_imgBonus = UIContainerRoot.FindChildComponent<PackedSprite>(_btGradeBg.transform, "_imgBonus");
		_imgSuccess = UIContainerRoot.FindChildComponent<PackedSprite>(_btGradeBg.transform, "_imgSuccess");
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btGradeBg.transform, "_txtTip");
		// Four grade toggles bound by the names _btnGrade0 to _btnGrade3; OnClickGrade depends on
		// that trailing digit to find the index.
		_uiGrades = new UIGrade[4];
		for (int i = 0; i < _uiGrades.Length; i++)
		{
			_uiGrades[i] = default(UIGrade);
			_uiGrades[i]._btn = UIContainerRoot.AddInputDelegate<UIButton>(_btGradeBg.transform, "_btnGrade" + i, OnClickGrade);
			_uiGrades[i]._img = UIContainerRoot.FindChildComponent<PackedSprite>(_uiGrades[i]._btn.transform, "_imgSelect");
			_uiGrades[i]._txt = UIContainerRoot.FindChildComponent<SpriteText>(_uiGrades[i]._btn.transform, "_txtGrade");
		}
		// Two powder slots, _btPowderBg0 and _btPowderBg1; SelectGrade requires the computed
		// powder array to have this same length.
		_uiPowders = new UIResultPowder[2];
		for (int j = 0; j < _uiPowders.Length; j++)
		{
			_uiPowders[j] = default(UIResultPowder);
			_uiPowders[j]._bg = UIContainerRoot.FindChildComponent<BTButton>(_btGradeBg.transform, "_btPowderBg" + j);
			_uiPowders[j]._img = UIContainerRoot.FindChildComponent<PackedSprite>(_uiPowders[j]._bg.transform, "_imgPowder");
			_uiPowders[j]._txtValue = UIContainerRoot.FindChildComponent<SpriteText>(_uiPowders[j]._bg.transform, "_txtPowderValue");
			_uiPowders[j]._txtConstTotal = UIContainerRoot.FindChildComponent<SpriteText>(_uiPowders[j]._bg.transform, "_txtTotal");
			_uiPowders[j]._effectResult = UIContainerRoot.FindChildComponent<Transform>(_uiPowders[j]._bg.transform, "_effectResult");
		}
		Open();
	}

	public void Setup()
	{
		for (int i = 0; i < _uiGrades.Length; i++)
		{
			// Grade numbers are one-based, so toggle 0 is colored as grade 1 and toggle 3 as grade
			// 4. All markers start hidden, which means no grade is selected.
			Color itemGradeColor = UIConstants.UIConst.GetItemGradeColor(i + 1, true);
			_uiGrades[i]._txt.Text = itemGradeColor + LocalizationUtil.GetMent(920204001 + i);
			_uiGrades[i]._img.gameObject.SetActive(false);
		}
		for (int j = 0; j < _uiPowders.Length; j++)
		{
			_uiPowders[j]._txtConstTotal.Text = LocalizationUtil.GetMent(920285204);
			// Yields start at zero to match the empty selection.
			_uiPowders[j]._txtValue.Text = "0";
		}
		_txtTitle.Text = LocalizationUtil.GetMent(920285101);
		_txtTip.Text = LocalizationUtil.GetMent(920285102);
		_txtOk.Text = LocalizationUtil.GetMent(920800001);
		_txtCancel.Text = LocalizationUtil.GetMent(920800002);
	}

	private int[] GetResultPowders()
	{
		// The selection is read straight from marker visibility. activeInHierarchy is also false
		// when a parent is hidden, so this only reflects choices while the popup is shown.
		bool[] selectedGrades = new bool[_uiGrades.Length];
		for (int i = 0; i < selectedGrades.Length; i++)
		{
			selectedGrades[i] = _uiGrades[i]._img.gameObject.activeInHierarchy;
		}
		int powderTypeCount = (int)Constants.Powder.Max;
		int[] powders = new int[powderTypeCount];
		// Each powder type is summed over every matching item; for example, two items yielding 3
		// and 5 of type 0 show 8. A null or empty list leaves all zeros.
		List<ItemBase> unEquipListByGrade = SingletonBase<ItemManager>.Instance.GetUnEquipListByGrade(selectedGrades);
		if (unEquipListByGrade != null && unEquipListByGrade.Count > 0)
		{
			int count = unEquipListByGrade.Count;
			for (int j = 0; j < count; j++)
			{
				for (int k = 0; k < (int)Constants.Powder.Max; k++)
				{
					powders[k] += unEquipListByGrade[j]._ItemTableInfo.GetPowder((Constants.Powder)k);
				}
			}
		}
		return powders;
	}

	private void SelectGrade(int index)
	{
		if (index < 0 || _uiGrades.Length <= index)
		{
			UnityEngine.Debug.LogError("index < 0 || _uiGrades.Length <= index");
			return;
		}
		GameObject gameObject = _uiGrades[index]._img.gameObject;
		// Toggle first, then recompute, so the totals include this click.
		gameObject.SetActive(!gameObject.activeInHierarchy);
		int[] resultPowders = GetResultPowders();
		// On a length mismatch the labels keep their previous values.
		if (resultPowders.Length != _uiPowders.Length)
		{
			UnityEngine.Debug.LogError("powders.Length != _uiPowders.Length");
			return;
		}
		for (int j = 0; j < _uiPowders.Length; j++)
		{
			_uiPowders[j]._txtValue.Text = resultPowders[j].ToString();
		}
	}

	private IEnumerator DecomposeProcess()
	{
		UILoadingIndicator.Show();
		bool[] actives = new bool[_uiGrades.Length];
		for (int i = 0; i < actives.Length; i++)
		{
			actives[i] = _uiGrades[i]._img.gameObject.activeInHierarchy;
		}
		// Uses the same marker-based selection as GetResultPowders.
		List<ItemBase> items = SingletonBase<ItemManager>.Instance.GetUnEquipListByGrade(actives);
		List<int> containsGrade = new List<int>();
		// Keeps only the first item found for each grade. After a removal at j, stepping j back
		// re-examines the element that slid into slot j; for grades [2,2,3] the list becomes
		// [2,3].
		for (int j = 0; j < items.Count; j++)
		{
			if (containsGrade.Contains(items[j]._ItemTableInfo.GradeInt))
			{
				items.RemoveAt(j);
				j--;
				continue;
			}
			containsGrade.Add(items[j]._ItemTableInfo.GradeInt);
		}
		// With nothing to send, hides the indicator and closes without making a request.
		if (items.Count == 0)
		{
			UnityEngine.Debug.LogError("item count is zero");
			UILoadingIndicator.Hide();
			Close();
			yield break;
		}
		_isWaitResponse = true;
		ProtocolManager.Instance.itemProtocol.RequestItemDecompose(items, ItemProtocol.DecomposeType.Grade);
		// Polled once per frame until SetResponseData clears the flag.
		while (_isWaitResponse)
		{
			yield return null;
		}
		UISystemFadeOutPopUp.Confirm(920809002);
		OBTARIX.Audio disassembleAudio = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_disassemble);
		// The effect objects stay active until Close. The disassemble sound is stopped after two
		// seconds and a completion sound follows.
		ActiveDecomposeResultEffect(true);
		yield return new WaitForSeconds(2f);
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(disassembleAudio);
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
		UILoadingIndicator.Hide();
		Close();
	}

	/// <summary>
	/// Fills the two powder labels from the result and releases DecomposeProcess. Normal shows
	/// plain numbers. Big and GreatBig append a colored bonus when it is positive; for example,
	/// powder 120 with bonus 30 gives "120[#FAD12D]+30[#FFFFFF]". Any other result type leaves both
	/// labels empty.
	/// </summary>
	public void SetResponseData(int powder, int powderBonus, int luxuryPowder, int luxuryPowderBonus, ItemProtocol.DecomposeResultType resutType)
	{
		string powderText = string.Empty;
		string luxuryPowderText = string.Empty;
		bool hasLuxuryPowderBonus = false;
		bool hasPowderBonus = false;
		switch (resutType)
		{
		case ItemProtocol.DecomposeResultType.Normal:
			powderText = powder.ToString();
			luxuryPowderText = luxuryPowder.ToString();
			break;
		case ItemProtocol.DecomposeResultType.Big:
		case ItemProtocol.DecomposeResultType.GreatBig:
			if (powderBonus > 0)
			{
				powderText = powder + "[#FAD12D]+" + powderBonus + "[#FFFFFF]";
				hasPowderBonus = true;
			}
			else
			{
				powderText = powder.ToString();
			}
			if (luxuryPowderBonus > 0)
			{
				luxuryPowderText = luxuryPowder + "[#FAD12D]+" + luxuryPowderBonus + "[#FFFFFF]";
				hasLuxuryPowderBonus = true;
			}
			else
			{
				luxuryPowderText = luxuryPowder.ToString();
			}
			break;
		}
		_resultType = resutType;
		_uiPowders[0]._txtValue.Text = powderText;
		_uiPowders[1]._txtValue.Text = luxuryPowderText;
		_isWaitResponse = false;
		// _imgSuccess follows the normal powder bonus and _imgBonus the luxury one; each is hidden
		// when its bonus is zero or the result is Normal.
		_imgSuccess.gameObject.SetActive(hasPowderBonus);
		_imgBonus.gameObject.SetActive(hasLuxuryPowderBonus);
		// Animation 0 plays for Big and 1 for every other type; only GreatBig can also carry a
		// bonus here.
		int index = ((resutType != ItemProtocol.DecomposeResultType.Big) ? 1 : 0);
		if (hasPowderBonus)
		{
			_imgSuccess.PlayAnim(index);
		}
		if (hasLuxuryPowderBonus)
		{
			_imgBonus.PlayAnim(index);
		}
	}

	private void ActiveDecomposeResultEffect(bool isActive)
	{
		for (int i = 0; i < 2; i++)
		{
			_uiPowders[i]._effectResult.gameObject.SetActive(isActive);
		}
	}

	private void OnClickCancel()
	{
		UIContainerRoot.PlayClickAction(_btnCancel.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		Close();
	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			StartCoroutine(DecomposeProcess());
		}
	}

	protected void OnClickCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			OnClickCancel();
		}
	}

	protected void OnClickGrade(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		string text = ptr.targetObj.name;
		// The grade index is the last character of the tapped object's name: "_btnGrade2" gives
		// "2", so SelectGrade(2) runs.
		text = text.Substring(text.Length - 1, 1);
		int result = 0;
		if (!int.TryParse(text, out result))
		{
			UnityEngine.Debug.LogError("parse error name : " + text);
		}
		else
		{
			SelectGrade(result);
		}
	}
}
