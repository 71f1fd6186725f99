/*
 * Drives two potion buttons, slot 0 for HP and slot 1 for MP, in combat scenes. Setup takes each
 * slot's count from the hero's inventory, capped by a VIP-dependent limit, and loads its cooldown
 * from the data table. Taps pass through SetSlot to UsePotion, while UseHpPosion and UseMpPosion
 * use a potion when the stat falls under 30 percent. A used slot becomes unusable, and Update
 * fills its cooldown bar each frame until the slot is usable again. Refresh raises counts when the
 * VIP limit grows, and the alarm methods toggle a glow that is created on first use.
 */
using System;
using UnityEngine;

public class UIPotionSlot : UIContainerBase
{
	protected const int _potionCount = 2;
	protected PotionSlot[] _potionSlot = null;

	public static string GetDefaultName()
	{
		return ( "UIPotionSlot" );
	}

	public static UIPotionSlot Create()
	{
		UIPotionSlot ui = Create<UIPotionSlot>( GetDefaultName(), 351157, false, null );
		ui.Setup();

		return ( ui );
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_potionSlot = new PotionSlot[_potionCount];
		_potionSlot[0] = new PotionSlot();
		_potionSlot[1] = new PotionSlot();

		_potionSlot[0]._btnPotion = UIContainerRoot.AddInputDelegate<UIButton>( transform, "_btnPotionHp", OnClickPotionHp );
		_potionSlot[1]._btnPotion = UIContainerRoot.AddInputDelegate<UIButton>( transform, "_btnPotionMp", OnClickPotionMp );

		for( int p = 0; p < _potionCount; p++ )
		{
			_potionSlot[p]._uiItem = UIItem.Create( _potionSlot[p]._btnPotion.transform, Vector2.zero, 0.8f );
			_potionSlot[p]._barCoolTime = UIContainerRoot.FindChildComponent<UIProgressBar>( _potionSlot[p]._btnPotion.transform, "_barCoolTime" );
		}
	}

	public void Setup()
	{
		// The limit comes from the current VIP code's use_potion column. It is stored in _maxCount
		// so that Refresh can tell when it rises.
		int vipMaxValue = (int)OBTARIX.DataTable.Instance.GetData( SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "use_potion" );

		for( int p = 0; p < _potionCount; p++ )
		{
			_potionSlot[p]._maxCount = vipMaxValue;

			// Slot p uses item code 100210008 + p, so HP reads 100210008 and MP reads 100210009.
			int itemCode   = 100210008  + p;
			ItemBase item  = SingletonBase<ItemManager>.Instance.FindItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode );
			if( item != null )
			{
				// The count is the smaller of the owned amount and the VIP limit: owning 12 with a
				// limit of 5 shows 5. A missing item shows 0.
				_potionSlot[p]._potionCount = item._Amount > vipMaxValue ? vipMaxValue : item._Amount;
			}
			else
			{
				_potionSlot[p]._potionCount = 0;
			}

			_potionSlot[p]._uiItem.SetData( itemCode, _potionSlot[p]._potionCount);
			_potionSlot[p]._isUsable    = true;
			_potionSlot[p]._coolTime    = Convert.ToSingle( ( int )OBTARIX.DataTable.Instance.GetData( itemCode, "cooltime" ) );
			_potionSlot[p]._calTime     = 0;

			DisplayPotionEffect( p, false );
			SetCount( p );
		}
	}

	/// <summary>
	/// Only slots in cooldown advance. The bar shows elapsed over total time, so 2.5 s into a 10 s
	/// cooldown gives 0.25. Once elapsed time reaches the cooldown, the timer resets, the slot
	/// becomes usable, and SetCount redraws the bar and count.
	/// </summary>
	private void Update()
	{
		for( int p = 0; p < _potionCount; p++ )
		{
			if( !_potionSlot[p]._isUsable )
			{
				_potionSlot[p]._calTime += Time.deltaTime;
				_potionSlot[p]._barCoolTime.Value = _potionSlot[p]._calTime / _potionSlot[p]._coolTime;

				if( _potionSlot[p]._calTime >= _potionSlot[p]._coolTime )
				{
					SetCount( p );
					_potionSlot[p]._calTime = 0;
					_potionSlot[p]._isUsable = true;
				}
			}
		}
	}

	/// <summary>
	/// Both stats are cut to int before comparing. Current 99.6 against max 100 allows a potion,
	/// but 100.2 against 100.9 counts as full and shows the not-available notice.
	/// </summary>
	protected void OnClickPotionHp( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			float currentHp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentHp;
			float maxHp     = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp;

			if( ( int )currentHp < ( int )maxHp )
			{
				SetSlot( 0 );
			}
			else
			{
				UINotice notice = UINotice.Create( false );
				notice.ShowNotice( UINotice.NoticeMent.NotAvailable );
			}
		}
	}

	protected void OnClickPotionMp( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			float currentMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentMp;
			float maxMp     = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxMp;

			if( ( int )currentMp < ( int )maxMp )
			{
				SetSlot( 1 );
			}
			else
			{
				UINotice notice = UINotice.Create( false );
				notice.ShowNotice( UINotice.NoticeMent.NotAvailable );
			}
		}
	}

	/// <summary>
	/// Requires a living hero and a slot with stock that is out of cooldown. Infinity, boss relay
	/// and boss raid scenes then use the potion, and the field does so only while the stage is not
	/// complete. Other scenes do nothing and show no notice.
	/// </summary>
	protected void SetSlot( int index )
	{
		Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		if( player != null && player._IsDie == false && _potionSlot[index]._isUsable && _potionSlot[index]._potionCount > 0 )
		{
			switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
			{
				case SceneType.ModeInfinity:
				case SceneType.ModeBossRelay:
				case SceneType.BossRaid:
					UsePotion( index );
					break;
				case SceneType.Field:
					if( SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState != Constants.StageState.Complete )
					{
						UsePotion( index );
					}
					break;
			}
		}
	}

	/// <summary>
	/// The slot changes only when ItemManager.UsePotion succeeds. Infinity and boss relay modes
	/// also tally the use per potion type. The count drops by one but not below zero, the bar
	/// resets to 0, and Update then runs the cooldown.
	/// </summary>
	protected void UsePotion( int index )
	{
		if( SingletonBase<ItemManager>.Instance.UsePotion( index ) )
		{
			switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
			{
				case SceneType.ModeInfinity:
					if( index == 0 )
					{
						SingletonGameObjectBase<ModeInfinityManager>.Instance._HpPotionCount++;
					}
					else
					{
						SingletonGameObjectBase<ModeInfinityManager>.Instance._MpPotionCount++;
					}
					break;
				case SceneType.ModeBossRelay:
					if( index == 0 )
					{
						SingletonGameObjectBase<ModeBossRelayManager>.Instance._ServerLog._UsedHpPotion++;
					}
					else
					{
						SingletonGameObjectBase<ModeBossRelayManager>.Instance._ServerLog._UsedMpPotion++;
					}
					break;
			}

			UIContainerRoot.PlayUISound( UIConstants.UISound.effect_potion );
			_potionSlot[index]._potionCount         = _potionSlot[index]._potionCount - 1 > 0 ? _potionSlot[index]._potionCount - 1 : 0;
			_potionSlot[index]._barCoolTime.Value   = 0;
			_potionSlot[index]._isUsable            = false;
			_potionSlot[index]._uiItem.SetItemCount( _potionSlot[index]._potionCount );
		}
	}

	/// <summary>
	/// A full bar means the slot is ready and has stock. An empty bar at zero count means there is
	/// nothing to use.
	/// </summary>
	protected void SetCount( int index )
	{
		if( _potionSlot[index]._potionCount > 0 )
		{
			_potionSlot[index]._barCoolTime.Value = 1;
		}
		else
		{
			_potionSlot[index]._barCoolTime.Value = 0;
		}

		_potionSlot[index]._uiItem.SetItemCount( _potionSlot[index]._potionCount );
	}

	/// <summary>
	/// Acts only on slots whose stored limit is below the current one. With count 1, old limit 3
	/// and new limit 5, addCount is 3, and the count becomes the smaller of 3 and the owned amount.
	/// The cooldown is cleared and the new limit is stored.
	/// </summary>
	public override void Refresh()
	{
		int vipMaxValue = ( int )OBTARIX.DataTable.Instance.GetData( SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "use_potion" );
		
		for( int p = 0; p < _potionCount; p++ )
		{
			if( _potionSlot[p]._maxCount < vipMaxValue )
			{
				int addCount = _potionSlot[p]._potionCount + ( vipMaxValue - _potionSlot[p]._maxCount );

				if( addCount > 0 )
				{
					int itemCode   = 100210008 + p;
					ItemBase item  = SingletonBase<ItemManager>.Instance.FindItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode );
					if( item != null )
					{
						_potionSlot[p]._potionCount = item._Amount > addCount ? addCount : item._Amount;
					}
					else
					{
						_potionSlot[p]._potionCount = 0;
					}

					_potionSlot[p]._isUsable    = true;
					_potionSlot[p]._coolTime    = Convert.ToSingle( ( int )OBTARIX.DataTable.Instance.GetData( itemCode, "cooltime" ) );
					_potionSlot[p]._calTime     = 0;
					_potionSlot[p]._maxCount    = vipMaxValue;
					SetCount( p );
				}
			}
		}
	}

	/// <summary>
	/// The HP glow appears only when slot 0 has stock. The hide methods work whatever the count.
	/// </summary>
	public void ShowHpPotionAlarm()
	{
		if( _potionSlot[0]._potionCount > 0 )
		{
			DisplayPotionEffect( 0, true );
		}
	}

	public void HideHpPotionAlarm()
	{
		DisplayPotionEffect( 0, false );
	}

	public void ShowMpPotionAlarm()
	{
		if( _potionSlot[1]._potionCount > 0 )
		{
			DisplayPotionEffect( 1, true );
		}
	}

	public void HideMpPotionAlarm()
	{
		DisplayPotionEffect( 1, false );
	}

	/// <summary>
	/// The glow is created on the first show and only toggled after that. Hiding before any show
	/// does nothing.
	/// </summary>
	protected void DisplayPotionEffect( int index, bool isShow )
	{
		if( isShow )
		{
			if( _potionSlot[index]._particle_glow == null )
			{
				CreatePotionEffect( index );
			}

			_potionSlot[index]._particle_glow.gameObject.SetActive( true );
			_potionSlot[index]._particle_glow.Play();
		}
		else
		{
			if( _potionSlot[index]._particle_glow != null )
			{
				_potionSlot[index]._particle_glow.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Index 0 loads the HP effect, and any other index falls through to the MP effect. Each effect
	/// is registered in _UnloadPathKeyParticle under the same key that loaded it, and the null
	/// check stops a second call from creating another effect.
	/// </summary>
	protected void CreatePotionEffect( int index )
	{
		if( _potionSlot[index]._particle_glow == null )
		{
			switch( index )
			{
				case 0:
					_potionSlot[index]._particle_glow = UIContainerRoot.CreateChild<UIParticleController>( _potionSlot[index]._btnPotion.transform, 567732, "UIPotionSlotEffectHp", new Vector3( 0, 0, -5 ) );
					_UnloadPathKeyParticle.Add( _potionSlot[index]._particle_glow, 567732 );
					break;
				case 1:
				default:
					_potionSlot[index]._particle_glow = UIContainerRoot.CreateChild<UIParticleController>( _potionSlot[index]._btnPotion.transform, 567733, "UIPotionSlotEffectMp", new Vector3( 0, 0, -5 ) );
					_UnloadPathKeyParticle.Add( _potionSlot[index]._particle_glow, 567733 );
					break;
			}

			_potionSlot[index]._particle_glow.transform.localScale = new Vector3( 1, 1, 1 );
			_potionSlot[index]._particle_glow.transform.localEulerAngles = new Vector3( 0, 0, 0 );
		}
	}

	public bool UsableHpPotion()
	{
		if( _potionSlot[0]._potionCount > 0 && _potionSlot[0]._isUsable )
		{
			return ( true );
		}

		return ( false );
	}

	public bool UsableMpPotion()
	{
		if( _potionSlot[1]._potionCount > 0 && _potionSlot[1]._isUsable )
		{
			return ( true );
		}

		return ( false );
	}

	/// <summary>
	/// The scene and its state decide whether use is possible. A potion is then used when HP is
	/// below 30 percent of max: 290 of 1000 (0.29) triggers it and 300 of 1000 (0.3) does not.
	/// Scenes not listed leave isPossible false.
	/// </summary>
	public void UseHpPosion()
	{
		bool isPossible = false;

		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
			case SceneType.ModeInfinity:
				{
					// Infinity mode blocks use in these four end states and allows it in every
					// other state.
					switch( SingletonGameObjectBase<ModeInfinityManager>.Instance._CurStateType )
					{
						case ModeInfinityStateType.Result:
						case ModeInfinityStateType.TimeOver:
						case ModeInfinityStateType.Death:
						case ModeInfinityStateType.GameOver:
							break;
						default:
							isPossible = true;
							break;
					}
				}
				break;
			case SceneType.ModeBossRelay:
				{
					if( SingletonGameObjectBase<ModeBossRelayManager>.Instance._State == ModeBossRelayManager.BossRelayState.Play )
					{
						isPossible = true;
					}
				}
				break;
			case SceneType.Field:
				{
					if( SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState != Constants.StageState.Complete )
					{
						isPossible = true;
					}
				}
				break;
			case SceneType.BossRaid:
				{
					switch( SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType )
					{
						case BossRaidStateType.Start:
						case BossRaidStateType.Progress:
							isPossible = true;
							break;
					}
				}
				break;
		}

		if( isPossible == true )
		{
			float currentHp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentHp;
			float maxHp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp;
			float ratio = currentHp / maxHp;

			if( ratio < 0.3f )
			{
				UsePotion( 0 );
			}
		}
	}

	/// <summary>
	/// Uses the same scene gating and the same 30 percent threshold as UseHpPosion, applied to MP
	/// and slot 1.
	/// </summary>
	public void UseMpPosion()
	{
		bool isPossible = false;

		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
			case SceneType.ModeInfinity:
				{
					switch( SingletonGameObjectBase<ModeInfinityManager>.Instance._CurStateType )
					{
						case ModeInfinityStateType.Result:
						case ModeInfinityStateType.TimeOver:
						case ModeInfinityStateType.Death:
						case ModeInfinityStateType.GameOver:
							break;
						default:
							isPossible = true;
							break;
					}
				}
				break;
			case SceneType.ModeBossRelay:
				{
					if( SingletonGameObjectBase<ModeBossRelayManager>.Instance._State == ModeBossRelayManager.BossRelayState.Play )
					{
						isPossible = true;
					}
				}
				break;
			case SceneType.Field:
				{
					if( SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState != Constants.StageState.Complete )
					{
						isPossible = true;
					}
				}
				break;
			case SceneType.BossRaid:
				{
					switch( SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType )
					{
						case BossRaidStateType.Start:
						case BossRaidStateType.Progress:
							isPossible = true;
							break;
					}
				}
				break;
		}

		if( isPossible == true )
		{
			float currentMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentMp;
			float maxMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxMp;
			float ratio = currentMp / maxMp;

			if( ratio < 0.3f )
			{
				UsePotion( 1 );
			}
		}
	}

	/// <summary>
	/// _coolTime is the table cooldown in seconds and _calTime is the elapsed part of it.
	/// _potionCount is the shown count, and _maxCount is the VIP limit it was capped by.
	/// </summary>
	public class PotionSlot
	{
		public UIButton _btnPotion = null;
		public UIItem _uiItem = null;
		public UIProgressBar _barCoolTime = null;
		public UIParticleController _particle_glow = null;
		public float _coolTime = 0;
		public float _calTime = 0;
		public bool _isUsable = false;
		public int _potionCount = 0;
		public int _maxCount = 0;
	}
}
