/*
 * Shows a boss portrait, name and dialogue as pages that type out one character per frame and
 * advance on taps on the background. Create builds the container and calls Setup, which looks up
 * the boss's name, dialogue and illustration through data codes that depend on hard mode, then
 * splits the dialogue into pages. Update types the current page, and each tap through nextMent
 * either finishes the page, moves to the next one, or calls the end action and destroys the
 * container.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class UIStageBossMent : UIContainerBase 
{
	protected UnityEngine.Transform	_lowerCenterContainer;
	protected UIButton  _btnMentBackground;
	protected PackedSprite  _imgNext;
	protected SimpleSprite  _imgBoss;
	protected SpriteText    _txtBossName;
	protected SpriteText    _txtMent;
	protected UnityEngine.Transform	_lowerLeftContainer;
	protected UnityEngine.Transform	_upperLeftContainer;
	protected UnityEngine.Transform	_upperRightContainer;
	
	public static string GetDefaultName()
	{
		return "UIStageBossMent";
	}
	
	public static UIStageBossMent Create( int bossCode, System.Action endAction )
	{
		UIStageBossMent container = UIContainerBase.Create<UIStageBossMent>( GetDefaultName(), 351184, false );
		
		container.Setup(bossCode, endAction);
		
		return container;
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	protected override void SetChild() 
	{
		base.SetChild();
		
		_lowerCenterContainer = UIContainerRoot.FindChildComponent<UnityEngine.Transform>(transform, "_lowerCenterContainer");
		_btnMentBackground = UIContainerRoot.AddInputDelegate<UIButton>(_lowerCenterContainer, "_btnMentBackground", OnClickMentBackground);
		_imgNext = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgNext");
		_imgBoss = UIContainerRoot.FindChildComponent<SimpleSprite>(_lowerCenterContainer, "_imgBoss");
		_txtBossName = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtBossName");
		_txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtMent");
		_lowerLeftContainer = UIContainerRoot.FindChildComponent<UnityEngine.Transform>(transform, "_lowerLeftContainer");
		_upperLeftContainer = UIContainerRoot.FindChildComponent<UnityEngine.Transform>(transform, "_upperLeftContainer");
		_upperRightContainer = UIContainerRoot.FindChildComponent<UnityEngine.Transform>(transform, "_upperRightContainer");
	}
	
	/// <summary>
	/// _mentIdx selects the page in _mentList that Update and nextMent work on.
	/// </summary>
	private System.Action _endAction = null;
	private List<string> _mentList = new List<string>();
	private int _mentIdx = 0;
	public void Setup(int bossCode, System.Action endAction)
	{
		UIContainerBase.SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		
		int nameCode = 0;
		if(SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
		{
			nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(bossCode, "hard_data_code");
		}
		else
		{
			nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(bossCode, "easy_data_code");
		}
		
		string bossName = LocalizationUtil.FindName(nameCode);
		string bossMent = LocalizationUtil.FindMent(nameCode);
		int idCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(bossCode, "icon_illust_key");
		
		_endAction = endAction;
		
		// Blank lines separate pages: for "A\nB\n\nC" the split gives A, B, empty and C, so the
		// pages are "A\nB" with its trailing newline dropped and "C\n", whose newline is kept
		// because no blank line follows it.
		string[] split = bossMent.Split('\n');
		string curMent = string.Empty;
		for(int i=0;i<split.Length;i++)
		{
			if(split[i] == string.Empty)
			{
				// A blank line with no text gathered before it is skipped, since curMent would be
				// empty and make Remove throw.
				if(curMent == string.Empty) continue;
				curMent = curMent.Remove(curMent.Length - 1);
				_mentList.Add(curMent);
				curMent = string.Empty;
			}
			else
			{
				curMent = curMent + split[i] + '\n';
			}
		}
		if(curMent != string.Empty)
		{
			_mentList.Add(curMent);
		}
		
		// With more than one page the next indicator shows frame "0" and fades its alpha to 0 over
		// one second for 10 loops, after which nextAnimComplete makes it opaque again; a single
		// page just shows frame "1".
		if(1 < _mentList.Count)
		{
			_imgNext.PlayAnim("0");
			var nextTween = HOTween.To(_imgNext, 1.0f, new TweenParms().Prop("Color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Loops(10).OnComplete(nextAnimComplete));
			_hotweenList.Add(nextTween);
		}
		else
		{
			_imgNext.PlayAnim("1");
		}
		
		_txtBossName.Text = bossName;
		_txtMent.Text = string.Empty;
		
		ChangeSimpleSprite(_imgBoss, idCode, 888, 720, false, null, true);
	}
	
	public void Update()
	{
		if(0 < _mentList.Count)
		{
			// Typing stops before any trailing newline, so a page counts as fully shown at its
			// length without that newline.
			if(_txtMent.Text.Length < _mentList[_mentIdx].TrimEnd('\n').Length)
			{
				// Keeps one more leading character than is shown; for "Hi\n" the text grows from
				// "" to "H" to "Hi" and then stops.
				_txtMent.Text = _mentList[_mentIdx].Remove(_txtMent.Text.Length + 1);
			}
		}
	}
	
	private void nextAnimComplete()
	{
		_imgNext.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	private void nextMent()
	{
		// A tap while the page is still typing shows the whole page at once instead of advancing.
		if(_txtMent.Text.Length < _mentList[_mentIdx].TrimEnd('\n').Length)
		{
			_txtMent.Text = _mentList[_mentIdx];
			
			if(_txtMent.Text.Length < _mentList[_mentIdx].Length - 1)
			{
				_endAction();
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
			}
		}
		else if(_mentIdx + 1 < _mentList.Count)
		{
			// Later pages appear in full at once, and reaching the last page stops the indicator
			// tween and switches it to the steady frame "1".
			_mentIdx++;
			_txtMent.Text = _mentList[_mentIdx];
			
			if(_mentIdx + 1 == _mentList.Count)
			{	
				HOTween.Kill(_imgNext);
				_imgNext.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				_imgNext.PlayAnim("1");
			}
		}
		else
		{
			// Past the last page the end action runs before the container is destroyed by its
			// name.
			_endAction();
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		}
	}
	
	private void OnClickMentBackground(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
			
			nextMent();
		}
	}
}
