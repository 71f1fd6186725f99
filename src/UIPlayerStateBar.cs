/*
 * Drives the player's status HUD: HP, MP and fever gauges, the level text, the normal and paragon
 * EXP bars, a buff list and a network-quality icon. Create builds the container and calls Setup.
 * Setup anchors the two sub-containers and reads the paragon level threshold, then SetActive
 * chooses which gauges show. In MyVillage and Square scenes the combat gauges are hidden and HP
 * updates are ignored; other scenes show them. Buff rows live in _scrListBuff and are matched by
 * _BuffCode. The static Call* methods find the live instance through UIControlManager by its
 * default name.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class UIPlayerStateBar : UIContainerBase {
	
	#region Variables
	
	/// <summary>
	/// Buff-list X position that SetEnableNetwork applies when called with false, i.e. when the
	/// network icon is hidden.
	/// </summary>
	private const float NetworkEnableBuffPosX = 180f ;
	/// <summary>
	/// Buff-list X position that SetEnableNetwork applies when the network icon is shown, 75 units
	/// to the right of the hidden-icon position.
	/// </summary>
	private const float NetworkDisableBuffPosX = 255f ;
	
	/// <summary>
	/// Seconds the HOTween in RefreshHealth takes to slide _barEffect to the new HP ratio, so the
	/// effect bar trails the HP bar, which changes at once.
	/// </summary>
	public float _gaugeDelay = 1.2f;
	/// <summary>
	/// Color given to _barEffect in Setup.
	/// </summary>
	public Color _effectColor = new Color (0.9608f,1.0f,0.2549f);
	
	/// <summary>
	/// Fever scale: RefreshFever clamps to 0..100 and divides by this, so 50 fills half the bar.
	/// </summary>
	protected const float _maxFeverPoint = 100f;
	protected int _characterSeq;
	/// <summary>
	/// Added in Setup; Shake dereferences it, so Shake must not be called before Setup.
	/// </summary>
	private ShakeSupporter _shakeSupporter;
	
	// 캐릭터 상단 왼쪽 UI
	protected Transform _upperLeftContainer;	
	protected PackedSprite _imgFuryBg;					// 열기 게이지
	protected UIProgressBar _barFever;					// 열기
	protected PackedSprite _imgMpBg;					// MP 게이지 배경	
	protected UIProgressBar _barMp;						// MP
	protected PackedSprite _imgHpBg;					// HP 게이지 배경	
	protected UIProgressBar _barHp;						// HP
	protected UIProgressBar _barEffect;					// Boss Gauge Effect
	protected UIParticleController _particleGlow;
	protected UIButton _btnStateBg;						// 캐릭터 정보 보기	
	protected SimpleSprite _imgPlayer;					// 캐릭터 사진
	protected PackedSprite _imgLevelBg;					// 레벨	
	protected SpriteText _txtLevel;							// 레벨
	protected UIScrollList _scrListBuff;				// 버프 리스트
	
	// 캐릭터 하단 중앙 UI
	protected Transform _lowerCenterContainer;
	protected BTButton _imgExpBg;						// EXP, PE 바
	protected UIProgressBar _barExp;					// EXP
	protected BTButton _imgParagonExpBg;				// PE, PE
	protected UIProgressBar _barParagonExp;				// EXP
	protected PackedSprite _imgExpTxt;					// EXP Text

	// 네트워크
	protected PackedSprite _imgNetwork;					// 네트워크
	
	/// <summary>
	/// Normal level at or above which the paragon bar and the combined "level (paragon)" text
	/// appear; read from DataTable in Setup.
	/// </summary>
	protected int _paragonFormulaLevel;
	/// <summary>
	/// Cached by RefreshLevel so the paragon branch can build its combined text without being
	/// passed the normal level.
	/// </summary>
	protected int _normalLevel;
	protected int _paragonLevel;

	/// <summary>
	/// Set by Refresh while the object is inactive; OnEnable replays the refresh once and clears
	/// it.
	/// </summary>
	protected bool _isRefresh;

	/// <summary>
	/// Last HP passed to RefreshHealth; compared with the next call to skip unchanged values and to
	/// detect damage for the glow effect.
	/// </summary>
	public float _curHp;
	public float _maxHp;
	public float _curFeverPoint;
	
	#endregion
	
	#region Static Function
	
	/// <summary>
	/// Name under which the container is created and later looked up by the static Call* methods.
	/// </summary>
	public static string GetDefaultName() { return "UIPlayerStateBar"; }
	
	/// <summary>
	/// Creates the container, then runs Setup with the character's info; callers get a fully
	/// initialised bar.
	/// </summary>
	public static UIPlayerStateBar Create( CharacterInfo info ) {
		UIPlayerStateBar obj = UIPlayerStateBar.Create<UIPlayerStateBar>( GetDefaultName(), 351155, false, null );
		obj.Setup( info );
		return obj;
	}
	
	#endregion
	
	protected override void SetActivatedInputBack() { _IsActivatedInputBack = false; } 
	
	/// <summary>
	/// Each lookup searches under a transform found by an earlier line, so parents (_btnStateBg,
	/// _imgLevelBg, _imgHpBg, _imgExpBg and so on) must be resolved before their children.
	/// </summary>
	protected override void SetChild() {
		
		base.SetChild();
		
		// 캐릭터 상단 왼쪽 UI		
		_upperLeftContainer		= transform.FindChild( "_upperLeftContainer" );	// 캐릭터 상단 왼쪽 UI		
		// Registers OnClickStateBg as the input handler of the portrait button, which also serves
		// as the parent of most upper-left widgets.
		_btnStateBg		= AddInputDelegate<UIButton>( _upperLeftContainer, "_btnStateBg", new EZInputDelegate( OnClickStateBg ) );								// 캐릭터 정보 보기
		_imgPlayer 		= FindChildComponent<SimpleSprite>( _btnStateBg.transform, "_imgPlayer" );	// 캐릭터 사진
		_imgLevelBg		= FindChildComponent<PackedSprite>( _btnStateBg.transform, "_imgLevelBg" );	// 레벨
		_txtLevel		= FindChildComponent<SpriteText>( _imgLevelBg.transform, "_txtLevel" );		// 레벨
		_imgFuryBg		= FindChildComponent<PackedSprite>( _btnStateBg.transform, "_imgFuryBg" );	// 열기 게이지
		_barFever 		= FindChildComponent<UIProgressBar>( _imgFuryBg.transform, "_barFury" );	// 열기
		_imgMpBg		= FindChildComponent<PackedSprite>( _btnStateBg.transform, "_imgMpBg" );	// MP 게이지 배경
		_barMp 			= FindChildComponent<UIProgressBar>( _imgMpBg.transform, "_barMp" );		// MP
		_imgHpBg		= FindChildComponent<PackedSprite>( _btnStateBg.transform, "_imgHpBg" );	// HP 게이지 배경
		_barHp 			= FindChildComponent<UIProgressBar>( _imgHpBg.transform, "_barHp" );		// HP
		// The effect bar sits under the HP background beside _barHp; RefreshHealth tweens it to
		// trail the HP bar.
		_barEffect		= FindChildComponent<UIProgressBar>( _imgHpBg.transform, "_barEffect" );	// Boss Gauge Effect
		_scrListBuff	= FindChildComponent<UIScrollList>( _btnStateBg.transform, "_scrListBuff" );	// 버프 리스트
	
		// 캐릭터 하단 중앙 UI
		_lowerCenterContainer = transform.FindChild( "_lowerCenterContainer" );	// 캐릭터 하단 중앙 UI		
		_imgExpBg  		= FindChildComponent<BTButton>( _lowerCenterContainer, "_imgExpBg" );	// EXP Bar
		_barExp 		= FindChildComponent<UIProgressBar>( _imgExpBg.transform, "_barExp" );	// EXP
		_imgParagonExpBg = FindChildComponent<BTButton>( _lowerCenterContainer, "_imgParagonExpBg" );	// PE, PE
		_barParagonExp  = FindChildComponent<UIProgressBar>( _imgParagonExpBg.transform, "_barParagonExp" );	// EXP
		_imgExpTxt 		= FindChildComponent<PackedSprite>( _lowerCenterContainer, "_imgExpTxt" ); // EXP Text		
		
		_imgNetwork		= FindChildComponent<PackedSprite>( _btnStateBg.transform, "_imgNetwork" );	// 네트워크

	} // end SetChild
	
	/// <summary>
	/// The call order matters: the paragon threshold must be loaded before SetActive and
	/// RefreshLevel, because both compare levels against it.
	/// </summary>
	public void Setup( CharacterInfo info ) {
		
		// BTB 쪽 씬에서 Scroll List 를 Clipping 하면 Project가 Dirty되어 Scene에서 Clipping을 Apply 시킬 때
		// 런타임 상황에서 적용을 하지 않고 Scene에 저장된 값 대로 Clipping을 Setting해준다.
		if( _scrListBuff != null )
			_scrListBuff.clipWhenMoving = true;
		
		UIContainerBase.SetAnchorPosition( _lowerCenterContainer, UIConstants.Anchor.Lower_Center );
		UIContainerBase.SetAnchorPosition( _upperLeftContainer, UIConstants.Anchor.Upper_Left );

		// The table value is read as a float and converted with Convert.ToInt32, which rounds to
		// nearest with ties to even, e.g. 59.5 becomes 60.
		_paragonFormulaLevel = System.Convert.ToInt32((float)SingletonGameObjectBase<DataTable>.Instance.GetData(800204011,"value"));
		
		// Village and Square hide only the network icon and leave the buff list where it is; other
		// scenes call SetEnableNetwork(false), which also moves the list to X 180.
		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType ) {
		case SceneType.MyVillage:
		case SceneType.Square:
			_imgNetwork.gameObject.SetActive( false );
			break;
		default:
			SetEnableNetwork( false );
			break;
		}
		
		// Toggles gauges by scene, rebuilds the buff list and applies the paragon layout.
		SetActive();
		
		// The two RefreshLevel calls that follow treat _Levels[0] as normal and _Levels[1] as
		// paragon; normal must run first because the paragon text is built from _normalLevel.
		_characterSeq = info._Sequence;
		
		// Normal Level
		RefreshLevel( info._Levels[0]._Value, LevelType.Normal );
		
		// Paragon Level
		RefreshLevel( info._Levels[1]._Value, LevelType.Paragon );
		
		SetCharacterImage( info._CharacterClassCode );
		
		// Created here once per Setup; Shake relies on it.
		_shakeSupporter = gameObject.AddComponent<ShakeSupporter>();
		
		// DisplayGlowEffect(false) only hides an existing particle, so no glow object is created
		// at setup.
		_barEffect.SetColor( _effectColor );
		DisplayGlowEffect( false );
		
	} // end Setup
	
	/// <summary>
	/// A class whose table row gives prefab_key 0 or less gets its portrait cleared instead of left
	/// showing the previous image.
	/// </summary>
	public void SetCharacterImage( int classCode ) {
		
		int prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData( classCode, "prefab_key" );
		if( prefabKey > 0 ) {
			ChangeSimpleSprite( _imgPlayer, prefabKey, 82, 97, false, null, true );
		}
		else {
			ClearSimpleSprite( _imgPlayer );
		}
		
	} // end SetCharacterImage
	
	/// <summary>
	/// While inactive the work is deferred through _isRefresh; OnEnable calls Refresh again once
	/// the object is active, so SetActive then runs.
	/// </summary>
	public override void Refresh() {
		
		if( base.gameObject.activeInHierarchy ) {
			SetActive();
		}
		else {
			_isRefresh = true;
		}
	} // end Refresh
	
	private void OnEnable() {
		if( _isRefresh ) {
			Refresh();
			_isRefresh = false;
		}
	} // end OnEnable
	
	public void SetActive() {
		
		// Both branches rebuild the buff list; they differ in gauge visibility and paragon layout,
		// and only Village and Square re-read the levels from the hero.
		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType ) {
		case SceneType.MyVillage:
		case SceneType.Square:

			_imgHpBg.gameObject.SetActive( false );
			_imgMpBg.gameObject.SetActive( false );
			_imgFuryBg.gameObject.SetActive( false );
			
			SetBuffSlot();

			SetParagonPosition( true );

			// Levels come from CharacterManager's hero rather than the info passed to Setup;
			// normal goes first so the paragon text uses the fresh normal level.
			RefreshLevel( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value, LevelType.Normal );
			RefreshLevel( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[1]._Value, LevelType.Paragon );			

			break;
		default:
			
			_imgHpBg.gameObject.SetActive( true );
			_imgMpBg.gameObject.SetActive( true );
			_imgFuryBg.gameObject.SetActive( true );
			
			SetBuffSlot();

			SetParagonPosition( false );

			break;
		}
		
	} // end SetActive

	/// <summary>
	/// Example: with a threshold of 60, a hero at level 60 gets animation "1" on the level and EXP
	/// text sprites and a visible paragon bar, while level 59 gets "0" and a hidden bar.
	/// </summary>
	public void SetParagonPosition( bool isVillageType ) {

		bool isEnableParagon = (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= _paragonFormulaLevel)?true:false;

		_imgLevelBg.PlayAnim( (isEnableParagon == true)?"1":"0" );

		_imgParagonExpBg.gameObject.SetActive( isEnableParagon );
		_imgExpTxt.PlayAnim( (isEnableParagon == true)?"1":"0" );
			
		if( isVillageType == true ) {
			_imgLevelBg.transform.localPosition = new Vector3( 0f, -50f, -30f );
		} else {
			
			if( isEnableParagon == true ) {
				_imgLevelBg.transform.localPosition = new Vector3( 0f, -50f, -30f );
			} else {
				_imgLevelBg.transform.localPosition = new Vector3( 0f, -50f, -30f );
			} 
		} 
	} // end SetParagonPosition


	/// <summary>
	/// Both references are required; if either is null the method logs an error and changes
	/// nothing, not even the icon.
	/// </summary>
	public void SetEnableNetwork( bool isEnable ) {
		
		if( _scrListBuff == null ) {
			Debug.LogError( "_scrListBuff is null" );
			return;
		}
		
		if( _imgNetwork == null ) {
			Debug.LogError( "_imgNetwork is null" );
			return;
		}
		
		// localPosition returns a copy of the Vector3 struct, so the copy's X is edited and the
		// whole vector is assigned back.
		Vector3 buffPos = _scrListBuff.transform.localPosition;
		
		if( isEnable == true ) {			
			buffPos.x = NetworkDisableBuffPosX;
		}
		else {
			buffPos.x = NetworkEnableBuffPosX;
		}
		
		_imgNetwork.gameObject.SetActive( isEnable );
		_scrListBuff.transform.localPosition = buffPos;
	}
	/// <summary>
	/// Picks the first entry of _NetworkAnim that is at least pingMs and plays that animation
	/// index; a ping above every entry leaves the index equal to the array length.
	/// </summary>
	public void UpdateNetwork( int pingMs ) {
		
		int indexNetwork = 0;
		
		for( ; indexNetwork<Constants.P2PNetworkConst._NetworkAnim.Length; indexNetwork++ ) {
			if( pingMs <= Constants.P2PNetworkConst._NetworkAnim[indexNetwork] )
				break;
		}
		
		_imgNetwork.PlayAnim( indexNetwork );
	} // end UpdateNetwork
		
	/// <summary>
	/// Skips fever updates when the fury gauge background is missing; RefreshFever separately
	/// checks the bar itself.
	/// </summary>
	public void UpdateFever( float feverPoint ) {
		
		if( _imgFuryBg == null ) {
			return;
		}

		RefreshFever( feverPoint );
	} // end UpdateFever

	/// <summary>
	/// Empties the list, then adds cash buffs first and, only in Field scenes, stage blessings
	/// after them, so cash buffs always come first.
	/// </summary>
	public void SetBuffSlot() {
		
		if( _scrListBuff.Count > 0 ) {
			_scrListBuff.ClearList( true );
		}
		
		SetCashBuff();
		
		if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ) {
			SetStageBless();
		}
		
	} // end SetBuffSlot

	/// <summary>
	/// Adds one slot per cash blessing, passing true to InsertItem; SetStageBless passes false for
	/// the same overload.
	/// </summary>
	public void SetCashBuff() {
		
		List<BlessInfo> cashBuff = SingletonGameObjectBase<BlessManager>.Instance.GetCashBlessList();
		
		if( cashBuff != null && cashBuff.Count > 0 ) {
			
			for( int countLoop=0; countLoop<cashBuff.Count; countLoop++ ) {
				
				UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
				UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
				
				if( buffSlotRoot == null ) {
					buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
					buffSlot = buffSlotRoot._itemSlot;
				}
				
				buffSlot.InsertItem( cashBuff[countLoop], true );
			}
		}
		
	} // end SetCashBuff

	/// <summary>
	/// Adds one slot per stage blessing; called only from SetBuffSlot in Field scenes.
	/// </summary>
	public void SetStageBless() {
		
		List<BlessInfo> stageBuff = SingletonGameObjectBase<BlessManager>.Instance.GetStageBless();
		
		if( stageBuff != null && stageBuff.Count > 0 ) {
			
			for( int countLoop=0; countLoop<stageBuff.Count; countLoop++ ) {
				
				UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
				UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
				
				if( buffSlotRoot == null ) {
					buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
					buffSlot = buffSlotRoot._itemSlot;
				}
				
				buffSlot.InsertItem( stageBuff[countLoop], false );
			}
		}
		
	} // end SetStageBless
		
	// Passive Buff
	public void SetFieldBuff( int skillCode, int count ) {
		
		// Scans from the end, so with duplicate codes the last matching slot is the one refreshed;
		// a match returns early, otherwise a new slot is appended.
		for( int scrListIndex=_scrListBuff.Count-1; scrListIndex>=0; scrListIndex-- ) {
			
			UIBuffSlotRoot buffSlotRoot = _scrListBuff.GetItem( scrListIndex ).gameObject.GetComponent<UIBuffSlotRoot>();
			
			if( buffSlotRoot != null && buffSlotRoot._itemSlot._BuffCode == skillCode ) {
				buffSlotRoot._itemSlot.RefreshPassive( count );
				return;
			}
		}
		
		UIBuffSlotRoot insertRoot = UIBuffSlotRoot.Create( _scrListBuff );
		UIBuffSlotBase buffSlot = insertRoot._itemSlot;
		
		if( insertRoot == null ) {
			insertRoot = UIBuffSlotRoot.Create( _scrListBuff );
			buffSlot = insertRoot._itemSlot;
		}
		
		buffSlot.InsertItem( skillCode, count );

	} // end SetFieldBuff

	/// <summary>
	/// Same search-then-append pattern as SetFieldBuff, but an existing slot is refreshed with a
	/// count of 0 and a new slot receives the remaining time.
	/// </summary>
	public void PetPetBuff( int petSkillCode, float remainTime ) {
		for( int scrListIndex=_scrListBuff.Count-1; scrListIndex>=0; scrListIndex-- ) {
			
			UIBuffSlotRoot buffSlotRoot = _scrListBuff.GetItem( scrListIndex ).gameObject.GetComponent<UIBuffSlotRoot>();
			
			if( buffSlotRoot != null && buffSlotRoot._itemSlot._BuffCode == petSkillCode ) {
				buffSlotRoot._itemSlot.RefreshPassive( 0 );
				return;
			}
		}
		
		UIBuffSlotRoot insertRoot = UIBuffSlotRoot.Create( _scrListBuff );
		UIBuffSlotBase buffSlot = insertRoot._itemSlot;
		
		if( insertRoot == null ) {
			insertRoot = UIBuffSlotRoot.Create( _scrListBuff );
			buffSlot = insertRoot._itemSlot;
		}
		
		buffSlot.InsertItem( petSkillCode, remainTime );
	}

	public void RemoveFieldBuff( int skillCode ) {
		// Removes at most one slot, the last one with the code; other slots sharing the code stay,
		// and no repositioning happens here.
		for( int scrListIndex=_scrListBuff.Count-1; scrListIndex>=0; scrListIndex-- ) {
			
			UIBuffSlotRoot buffSlotRoot = _scrListBuff.GetItem( scrListIndex ).gameObject.GetComponent<UIBuffSlotRoot>();
			
			if( buffSlotRoot != null && buffSlotRoot._itemSlot._BuffCode == skillCode ) {
				_scrListBuff.RemoveItem( scrListIndex, true );
				return;
			}
		}
	} // end RemoveFieldBuff

	/// <summary>
	/// Ignored in Village and Square. Example: max 200 and current 150 sets _barHp to 0.75 at once,
	/// and _barEffect then slides from its old value to 0.75 over _gaugeDelay.
	/// </summary>
	public void RefreshHealth (float current, float max) {

		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType ) {
		case SceneType.MyVillage:
		case SceneType.Square:	
			break;
		default:
			
			// Check Value is Changed
			if( _curHp != current || _maxHp != max ) {
				
				_barHp.Value = current / max;

				// Kills any running HOTween whose target is _barHp before the new tween is
				// started.
				Holoville.HOTween.HOTween.Kill(_barHp);
				
				Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To( _barEffect, _gaugeDelay, new Holoville.HOTween.TweenParms().Prop ("Value",_barHp.Value));
				
				// The tweener is kept in the base class's _hotweenList.
				_hotweenList.Add(tweener);
				
				// Glow plays only when HP drops; _curHp starts at 0, so the first update never
				// counts as damage.
				if( current < _curHp ) {
					DisplayGlowEffect( true );
				}
				
				_curHp = current;
				_maxHp = max;
			}
			
			break;
		}
		
	} // end RefreshHealth
	
	public void RefreshMana( float current, float max ) {
		
		_barMp.Value = current / max;
		
	} // end RefreshMana

	/// <summary>
	/// Negative EXP is clamped to 0 first. Example: 250 of 1000 fills 0.25. For paragon, a max of 0
	/// shows an empty bar instead of dividing.
	/// </summary>
	public void RefreshExp( float current, float max, LevelType levelType ) {
		
		if( current < 0f )
			current = 0f;
		
		switch( levelType ) {
		case LevelType.Normal:
			_barExp.Value = current / max;
			break;
		case LevelType.Paragon:
			
			if( max == 0f ) {
				_barParagonExp.Value = 0f;
			}
			else {
				_barParagonExp.Value = current / max;
			}
			
			break;
		}
		
	} // end RefreshExp

	/// <summary>
	/// Normal writes the plain number. Paragon only replaces the text when the cached normal level
	/// meets the threshold; below it, the paragon level is stored and the plain text stays.
	/// </summary>
	public void RefreshLevel( int level, LevelType levelType ) {

		switch( levelType ) {
		case LevelType.Normal:
			_normalLevel = level;
			_txtLevel.Text = System.Convert.ToString( level );
			break;
		case LevelType.Paragon:

			_paragonLevel = level;
			
			if( _normalLevel >= _paragonFormulaLevel ) {

				// With normal 70 and paragon 5 this builds "[#FFFFFF]70[#E25AFB] (5)": the normal
				// level in the first color tag and the paragon level in brackets in the second.
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				strBuilder.Append( "[#FFFFFF]" );
				strBuilder.Append( _normalLevel );
				strBuilder.Append( "[#E25AFB]" );
				strBuilder.Append( " (" );
				strBuilder.Append( _paragonLevel );
				strBuilder.Append( ")" );

				_txtLevel.Text = strBuilder.ToString();
				
				strBuilder.Length = 0;

			}
			
			break;
		}
		
	} // end RefreshLevel
	
	/// <summary>
	/// Values below 0 become 0, and values above 99.99 become exactly 100, so 99.995 fills the bar
	/// fully and 50 fills it to 0.5.
	/// </summary>
	public void RefreshFever( float feverValue ) {
		
		if( _barFever == null ) {
			return;
		}
		
		_curFeverPoint = feverValue;
		
		if( _curFeverPoint < 0.0f ) {
			_curFeverPoint = 0.0f;
		}
		else if( _curFeverPoint > 99.99f ) {
			_curFeverPoint = _maxFeverPoint;
		}
		
		_barFever.Value = _curFeverPoint / _maxFeverPoint;

	} // end RefreshFever
	
	/// <summary>
	/// Forwards to the ShakeSupporter added in Setup, always on the Y axis.
	/// </summary>
	public void Shake( float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f, ShakeSupporter.ShakeType shakeType = ShakeSupporter.ShakeType.Constant ) {
		_shakeSupporter.ShakeStart( totalShakeTime, maxShakeDelta, shakeTick, shakeType, ShakeSupporter.VerticalAxis.Y );
	} // end Shake
	
	/// <summary>
	/// Only taps act. Deselecting other targets, the click animation and the sound happen in every
	/// scene, but the character-state window opens only in Village or Square, after closing any
	/// open user-select menu.
	/// </summary>
	private void OnClickStateBg( ref POINTER_INFO ptr ) {
		
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			
			PlayClickAction( ptr.targetObj.transform, null );
			PlayUISound( UIConstants.UISound.button_basic, 1f, false );

			switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType ) {
			case SceneType.MyVillage:
			case SceneType.Square:
				
				if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UISquareSelectUserMenu.GetDefaultName() ) ) {
					SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( UISquareSelectUserMenu.GetDefaultName(), null );
				}

				UICharacterState.Create( UICharacterState.LeftState.None, InventoryCategory.Equip );
				break;
			}
		}
		
	} // end OnClickStateBg
	
	/// <summary>
	/// Showing creates the glow on first use and restarts it; hiding does nothing until a glow
	/// exists.
	/// </summary>
	protected void DisplayGlowEffect( bool isShow ) {
		
		if( isShow == true ) {
			if( _particleGlow == null ) {
				CreateGlowEffect();
			}
			
			_particleGlow.gameObject.SetActive( true );
			_particleGlow.Play();
		}
		else {
			if( _particleGlow != null ) {
				_particleGlow.gameObject.SetActive( false );
			}
		}
		
	} // end DisplayGlowEffect
	
	/// <summary>
	/// Builds the glow under the HP background and registers it in _UnloadPathKeyParticle with the
	/// same key used to create it, then fixes its scale and turns it 180 degrees about Y.
	/// </summary>
	protected void CreateGlowEffect() {
		
		if( _particleGlow == null ) {
			
			_particleGlow = CreateChild<UIParticleController>( _imgHpBg.transform, 
			                                                  		 567731, 
			                                                  		 "UIPlayerStateBarEffectGlow",
			                                                  		 new Vector3(-4.2f, 0, -30f) );
				
			if( _particleGlow != null ) {
				_UnloadPathKeyParticle.Add( _particleGlow, 567731 );
				_particleGlow.transform.localScale = new Vector3( 1f, 1f, 1f );
				_particleGlow.transform.localEulerAngles = new Vector3( 0f, -180f, 0f );
			}
		}
		
	} // end CreateGlowEffect

	/// <summary>
	/// Does nothing unless a container is registered under the default name and is a
	/// UIPlayerStateBar.
	/// </summary>
	public static void CallAddModeBuff( int modeBuffCode ) {
		
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) ) {
			UIPlayerStateBar stateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIPlayerStateBar;
			
			if( stateBar != null ) {
				stateBar.AddModeBuff( modeBuffCode ); 
			}
		}
		
	} // end CallAddModeBuff

	/// <summary>
	/// Always appends a new slot, even if the code is already listed, with a duration from the
	/// table's buff1_time column; AddAndChangeModeBuff reuses an existing slot instead.
	/// </summary>
	public void AddModeBuff( int modeBuffCode ) {
			
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
		UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
		
		if( buffSlotRoot == null ) {
			buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
			buffSlot = buffSlotRoot._itemSlot;
		}
		
		buffSlot.InsertItem( modeBuffCode, (float)SingletonGameObjectBase<DataTable>.Instance.GetData(modeBuffCode,"buff1_time") );
	} // end AddModeBuff

	public static void CallAddAndChangeModeBuff( int modeBuffCode ) {
		
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) ) {
			UIPlayerStateBar stateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIPlayerStateBar;
			
			if( stateBar != null ) {
				stateBar.AddAndChangeModeBuff( modeBuffCode ); 
			}
		}
		
	} // end CallAddAndChangeModeBuff

	/// <summary>
	/// Unlike SetFieldBuff, it finds the first match scanning forward. An existing slot is refilled
	/// with a fresh buff1_time duration; otherwise a new slot is appended.
	/// </summary>
	public void AddAndChangeModeBuff( int modeBuffCode ) {
		
		int index = -1;

		if( CheckExistBuff( modeBuffCode, out index ) == true && index >= 0 && index < _scrListBuff.Count ) {
			UIBuffSlotRoot buffSlotRoot = _scrListBuff.GetItem( index ).gameObject.GetComponent<UIBuffSlotRoot>();
		
			if( buffSlotRoot != null && buffSlotRoot._itemSlot != null && buffSlotRoot._itemSlot._BuffCode == modeBuffCode ) {
				buffSlotRoot._itemSlot.InsertItem( modeBuffCode, (float)SingletonGameObjectBase<DataTable>.Instance.GetData(modeBuffCode,"buff1_time") );				
			}
		}
		else {
			UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
			UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
			
			if( buffSlotRoot == null ) {
				buffSlotRoot = UIBuffSlotRoot.Create( _scrListBuff );
				buffSlot = buffSlotRoot._itemSlot;
			}
			
			buffSlot.InsertItem( modeBuffCode, (float)SingletonGameObjectBase<DataTable>.Instance.GetData(modeBuffCode,"buff1_time") );
		}
		
	} // end AddAndChangeModeBuff

	/// <summary>
	/// Returns the first index whose slot carries the code. It gives -1 and false for a null or
	/// empty list or no match, and the out value is assigned on every path.
	/// </summary>
	public bool CheckExistBuff( int modeBuffCode, out int targetIndex ) {

		if( _scrListBuff != null && _scrListBuff.Count > 0 ) {
		
			for( int i=0, loopMax=_scrListBuff.Count; i<loopMax; i++ ) {
				UIBuffSlotRoot buffSlotRoot = _scrListBuff.GetItem( i ).gameObject.GetComponent<UIBuffSlotRoot>();
		
				if( buffSlotRoot != null && buffSlotRoot._itemSlot != null && buffSlotRoot._itemSlot._BuffCode == modeBuffCode ) {
					targetIndex = i;
					return true;
				}			
			}
		}

		targetIndex = -1;
		return false;
		
	} // end CheckExistBuff

	public static void CallRefreshBuffSlot() {
		
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) ) {
			UIPlayerStateBar stateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIPlayerStateBar;
			
			if( stateBar != null ) {
				stateBar.RefreshBuffSlot(); 
			}
		}
		
	} // end CallRefreshBuffSlot

	/// <summary>
	/// Iterates backwards so removing a row does not shift rows still to be visited, drops slots
	/// whose _isRemainTime is false, then repositions the remaining rows.
	/// </summary>
	public void RefreshBuffSlot() {
		
		for( int scrListIndex=_scrListBuff.Count-1; scrListIndex>=0; scrListIndex-- ) {
			
			UIBuffSlotRoot buffSlotRoot = _scrListBuff.GetItem( scrListIndex ).gameObject.GetComponent<UIBuffSlotRoot>();
			
			if( buffSlotRoot != null && buffSlotRoot._itemSlot._isRemainTime == false ) {
				_scrListBuff.RemoveItem( scrListIndex, true );
			}
		}
		
		_scrListBuff.RepositionItems();		
		
	} // end RefreshBuffSlot

} // end UIPlayerStateBar
