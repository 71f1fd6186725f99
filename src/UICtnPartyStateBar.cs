/*
 * Shows a party member's HUD bar with portrait, name, level and HP, and keeps at most two of them
 * in the static slots array. Create names the container after the character's sequence number,
 * builds it, and calls Setup. Setup writes the level text, picks the portrait, claims the first
 * free slot and shifts the bar 110 units per slot index, then opens it and registers it as a
 * visible HUD. SetUserState switches the portrait and name color between the live and dead looks,
 * and SetActiveAI and UpdateNetwork switch the status icons. DestoryUI frees the slot before
 * closing, and CloseProccess then removes the HUD entry and destroys the container.
 */
using UnityEngine;
using System;
using System.Text;
using OBTARIX;
using Holoville.HOTween;

public class UICtnPartyStateBar : UICtnCharacterStateBase
{
	/// <summary>
	/// Shared by all bars: entry i holds the bar placed at slot i, or null when that slot is free.
	/// Setup fills the lowest free entry and DestoryUI clears it again. When both entries are
	/// taken, a new bar claims no slot and is not shifted.
	/// </summary>
	public static UICtnPartyStateBar[] slots = new UICtnPartyStateBar[2];

	/// <summary>
	/// The two looks that SetUserState switches between.
	/// </summary>
	public enum PartyUserState
	{
		/// <summary>
		/// 정상 상태
		/// </summary>
		Normal,

		/// <summary>
		/// 캐릭터 사망
		/// </summary>
		Die
	}

	// 좌상단 컨테이너
	private Transform _upperLeftContainer;

	// ui 슬롯 배경 이미지
	private PackedSprite _imgSlotBg;

	// hp 배경
	private PackedSprite _imgHpBg;

	// level 배경
	private PackedSprite _imgLevelBg;

	// 용병 이미지
	private SimpleSprite _imgEmploy;

	// 닉네임 / 용병 이름
	private SpriteText _txtName;

	//AI 이미지
	private PackedSprite _imgAI;

	//Network 이미지
	private PackedSprite _imgNetwork;

	/// <summary>
	/// Name text colors, white for the live look and half grey for the dead look; both are assigned
	/// in Setup.
	/// </summary>
	private Color _normalStateColor;
	private Color _dieStateColor;

	/// <summary>
	/// Kept from Setup so that SetUserState can reload the portrait without the CharacterInfo.
	/// </summary>
	private int _classCode;
	/// <summary>
	/// Index into slots claimed in Setup; DestoryUI uses it to free that entry.
	/// </summary>
	private int _slotIndex;

	public static string GetDefaultName()
	{
		return "UICtnPartyStateBar";
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		// Removes the HUD entry added at the end of Setup, then destroys the container by the same
		// per-character name.
		SingletonGameObjectBase<UIControlManager>.Instance.RemoveVisibleHud(_name);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UICtnPartyStateBar Create(CharacterInfo info)
	{
		StringBuilder sb = new StringBuilder();
		// Appending the sequence number gives each character its own container name, e.g. sequence
		// 12 gives "UICtnPartyStateBar12", so two party members never share one container.
		sb.AppendFormat("{0}{1}", GetDefaultName(), info._Sequence);
		string partyName = sb.ToString();

		// Setup relies on the child references that SetChild stores.
		UICtnPartyStateBar instance = UIContainerBase.Create<UICtnPartyStateBar>(partyName, 351099);
		instance.Setup(info);
		return instance;
	}

	protected override void SetChild()
	{
		// The lookups nest: each child is searched under a transform found just before it, so the
		// prefab must keep this hierarchy, and a missing parent makes the next .transform access
		// throw.
		_upperLeftContainer = UIContainerRoot.FindChildComponent<Transform>( transform, "_upperLeftContainer" );
		//
		_imgSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>( _upperLeftContainer, "_imgSlotBg" );
		_imgEmploy = UIContainerRoot.FindChildComponent<SimpleSprite>( _imgSlotBg.transform, "_imgEmploy" );
		_imgHpBg = UIContainerRoot.FindChildComponent<PackedSprite>( _imgSlotBg.transform, "_imgHpBg" );
		// Fills the base-class fields _uiProgressBarHp and _uiSpriteTextLevel, which SetInfo later
		// writes.
		_uiProgressBarHp = UIContainerRoot.FindChildComponent<UIProgressBar>( _imgHpBg.transform, "_progressHP" );
		_imgLevelBg = UIContainerRoot.FindChildComponent<PackedSprite>( _imgSlotBg.transform, "_imgLevelBg" );
		_uiSpriteTextLevel = UIContainerRoot.FindChildComponent<SpriteText>( _imgLevelBg.transform, "_txtLevel" );
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>( _imgSlotBg.transform, "_txtName" );
		_imgAI = UIContainerRoot.FindChildComponent<PackedSprite>( _imgSlotBg.transform, "_imgAI" );
		_imgNetwork = UIContainerRoot.FindChildComponent<PackedSprite>( _imgSlotBg.transform, "_imgNetwork" );
	}

	protected override void Setup(CharacterInfo info)
	{
		UIContainerBase.SetAnchorPosition(_upperLeftContainer, UIConstants.Anchor.Upper_Left);

		_classCode = info._CharacterClassCode;
		_normalStateColor = new Color(1f, 1f, 1f);
		_dieStateColor = new Color(0.5f, 0.5f, 0.5f);

		// UI Slot 포지션
		_imgSlotBg.transform.localPosition = new Vector3(115f, _imgSlotBg.transform.localPosition.y, _imgSlotBg.transform.localPosition.z);

		//
		SetInfo(info);

		//
		for( int i = 0; i < slots.Length; i++ )
		{
			// Claims the first free slot. The x reset to 115 above must come first so that
			// Reposition adds its offset to a fixed base, e.g. slot 1 lands at 115 + 110 = 225.
			if( slots[i] == null )
			{
				_slotIndex = i;
				slots[i] = this;
				Reposition( i );
				break;
			}
		}

		// A null or empty name leaves whatever text the prefab's _txtName already has.
		if( false == string.IsNullOrEmpty(info._Name) )
		{
			_txtName.Text = info._Name;
		}

		// The HUD entry added here is removed again in CloseProccess.
		Open();
		SingletonGameObjectBase<UIControlManager>.Instance.AddVisibleHud(_name);
	}

	protected void SetInfo(CharacterInfo info)
	{
		// Stores the sequence in the base-class field _characterSeq.
		_characterSeq = info._Sequence;

		// 레벨 문자
		StringBuilder sb = new StringBuilder();
		// The bracketed hex codes color the text that follows them, giving for example
		// "[#FFFFFF]Lv. 85[#DE62F4](3)" once the second level value is appended.
		sb.Append("[#FFFFFF]Lv. ");
		// N0 adds group separators and drops decimals, e.g. 1200 becomes "1,200" under a culture
		// that groups with commas.
		sb.Append(info._Levels[0]._Value.ToString("N0"));

		// 히든 게이트 레벨 체크 (기준 레벨 이상이면 보라색)
		int valueLimitedLevel = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));
		// Because the test is >=, reaching the table value exactly already selects the second
		// display. The level background plays animation "1" in that case and "0" otherwise.
		if( info._Levels[0]._Value >= valueLimitedLevel )
		{
			sb.Append("[#DE62F4](");
			sb.Append(info._Levels[1]._Value.ToString("N0"));
			sb.Append(")");

			_imgLevelBg.PlayAnim("1");
		}
		else
		{
			_imgLevelBg.PlayAnim("0");
		}

		//
		_uiSpriteTextLevel.Text = sb.ToString();
		sb.Length = 0;

		// hp 셋팅
		_uiProgressBarHp.Value = 1f;

		// 계정 이미지 변경
		SetUserImage(info._CharacterClassCode, true);
	}

	/// <summary>
	/// Reads one of two prefab codes from the class's table row, the live one or the dead one. A
	/// code of zero or less clears the portrait instead of loading one.
	/// </summary>
	protected void SetUserImage(int classCode, bool isLive)
	{
		string prefabKey = string.Empty;
		if( isLive == true )
		{
			prefabKey = "prefab_name_nor_key";
		}
		else
		{
			prefabKey = "prefab_name_dis_key";
		}

		int prefabCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( classCode, prefabKey );
		if( prefabCode > 0 )
		{
			ChangeSimpleSprite(_imgEmploy, prefabCode, 76, 88, false, null, true);
		}
		else
		{
			ClearSimpleSprite(_imgEmploy);
		}
	}

	public void SetUserState(PartyUserState state)
	{
		// A value outside the two cases leaves the bar unchanged.
		switch (state)
		{
			case PartyUserState.Normal:
				// 사망 상태 이미지를 정상 상태 이미지로 변경
				SetUserImage(_classCode, true);
				// 글씨색 원복
				_txtName.Color = _normalStateColor;
				break;
			case PartyUserState.Die:
				// 정상 상태 이미지를 사망 이미지로 변경
				SetUserImage(_classCode, false);
				//글씨색 회색으로 변경
				_txtName.Color = _dieStateColor;
				break;
		}

	}

	protected void Reposition(int index)
	{
		// Adds 110 units per index to the current x, so a second call on the same bar adds the
		// offset again. Setup resets x to 115 just before calling this.
		Transform cachedPos = _imgSlotBg.transform;
		Vector3 vec3 = new Vector3( cachedPos.localPosition.x + (index * 110), cachedPos.localPosition.y, cachedPos.localPosition.z );
		cachedPos.localPosition = vec3;

		// 미션박스 재배치
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIBtnFieldMission.GetDefaultName()) == true )
		{
			UIBtnFieldMission uiBtnFieldMission = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIBtnFieldMission.GetDefaultName()) as UIBtnFieldMission;
			if( uiBtnFieldMission != null )
			{
				// The field mission box gets one past this bar's slot, e.g. slot 1 passes 2.
				uiBtnFieldMission.Reposition(index + 1);
			}
		}
	}

	/// <summary>
	/// Empty override, so mana updates change nothing on this bar.
	/// </summary>
	public override void RefreshMana(float current, float max)
	{

	}

	/// <summary>
	/// Shows exactly one of the AI and network icons. Because of the early return, a missing _imgAI
	/// also leaves the network icon untouched.
	/// </summary>
	public void SetActiveAI(bool isActive)
	{
		if( _imgAI == null )
		{
			Debug.LogError("_imgAI is null");
			return;
		}

		_imgAI.gameObject.SetActive( isActive );

		if( _imgNetwork == null )
		{
			Debug.LogError("_imgNetwork is null");
			return;
		}

		_imgNetwork.gameObject.SetActive( !isActive );
	}

	/// <summary>
	/// 네트워크 상태 갱신
	/// </summary>
	/// <param name="pingMs">Ping ms</param>
	public void UpdateNetwork(int pingMs)
	{
		if( _imgNetwork == null )
		{
			Debug.LogError("_imgNetwork is null");
			return;
		}

		// 해당되는 애니메이션으로 변경시킨다.
		int index = 0;
		// Stops at the first threshold the ping does not exceed, e.g. with ascending thresholds
		// 50, 100 and 200 a ping of 120 gives index 2. A ping above every entry gives the array
		// length, one past the last threshold.
		for( ; index < Constants.P2PNetworkConst._NetworkAnim.Length; ++index)
		{
			if( pingMs <= Constants.P2PNetworkConst._NetworkAnim[index] )
			{
				break;
			}
		}

		_imgNetwork.PlayAnim( index );
	}

	private void OnClickMercemary(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// Clears targeting from every other pointer before running the click effect.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

			UIContainerRoot.PlayClickAction( ptr.targetObj.transform, null );
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		}
	}

	private void OnClickMercemaryInfo()
	{

	}

	private void OnClickResurrect()
	{

	}

	public void DestoryUI()
	{
		// Frees the slot before closing so that a later Create can reuse it.
		slots[_slotIndex] = null;
		Close();
	}
}
