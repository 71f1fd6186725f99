/*
 * Builds and drives a lower-right bar of touch slots: one basic-attack slot, five skill slots, two
 * pet slots and one fever (fury) slot, each found by child name under `_lowerRightContainer`.
 * SetChild builds the slot objects and Setup resets them, so SetChild has to have found the
 * container before Setup runs. After that, outside callers fill slots with skill codes through
 * SetSkillSlot. Every frame, Update polls skill cooldowns, pet gauges, the combo fever points and
 * the attack knock-back gauge. The nested slot classes are not components, so they call back into
 * this bar for tweens, sprite changes and coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class UISkillBar : UIContainerBase
{

	///////////////////////////////////////////////////////////////////////////////////////////////
	// member - const

	protected const int	_MaxSlotCount = 5;
	/// <summary>
	/// Sizes the pet array. The slots are named Slot_Pet0 and Slot_Pet1, and the same index is
	/// passed to PetManager for each pet.
	/// </summary>
	protected const int	_MaxPetSlotCount = 2;
	///////////////////////////////////////////////////////////////////////////////////////////////
	// member - transform

	protected Transform		_lowerRightContainer;	
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	// member ( UI object )

	protected AttackSlot	_attack;
	/// <summary>
	/// Allocated only in SetChild when `_lowerRightContainer` is found. Update checks for null, but
	/// GetSkillSlot, SetSkillColor, SetHighlight, PlayEquipEffect and RefreshSkillReference index
	/// it directly.
	/// </summary>
	protected SkillSlot[]	_skills;
	public PetSlot[]		_pet { get; protected set; }
	protected FurySlot		_fury;


	///////////////////////////////////////////////////////////////////////////////////////////////
	// member ( variable )

	public bool _IsFeverAble
	{ 
		get
		{
			// Mirrors the fury slot's ready flag. FeverReady sets it and the slot's ResetData
			// clears it. It reads false when no fury slot was built.
			if(null != _fury)
				return _fury._IsFury;
			return false;
		}
	}
	/// <summary>
	/// Triangle count of the full knock-back gauge. The AttackSlot gauge mesh must hold at least
	/// this many triangles and one more vertex than that.
	/// </summary>
	protected static readonly int _KnockBackTriangleCount = 32;

    ///////////////////////////////////////////////////////////////////////////////////////////////
    // default

    public static string GetDefaultName()
    {
        return "UISkillBar";
    }

    public static UISkillBar Create()
    {
        // Setup dereferences `_attack` and `_fury` without null checks, so the child lookup must
        // already have filled them when this line runs.
        UISkillBar ui = UIContainerBase.Create<UISkillBar>(GetDefaultName(), (int)UIConstants.UIContainerKey.UISkillBar);
        ui.Setup();

        return ui;
	}



    ///////////////////////////////////////////////////////////////////////////////////////////////
    // input delegate

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    ///////////////////////////////////////////////////////////////////////////////////////////////
    // slot action

    private void PlaySlotAction(Transform target, float scale = 1.05f)
	{
		// Killing any running tween and snapping back to unit scale first means rapid repeated
		// calls restart one pulse instead of stacking scales.
		Holoville.HOTween.HOTween.Kill(target);
		
		target.localScale = new Vector3(1f, 1f, 1f);
		// Two yoyo loops of 0.07 s each: the scale grows to `scale` (1.05 by default) and then
		// returns to 1, about 0.14 s in total. The false argument makes the target scale absolute
		// rather than relative.
		Holoville.HOTween.HOTween.To( 
			target, 
			.07f,
			new Holoville.HOTween.TweenParms().Prop("localScale", new Holoville.HOTween.Plugins.Core.PlugVector3(new Vector3(scale, scale, 1f), false))
				.Loops(2, Holoville.HOTween.LoopType.Yoyo) );
	}



    /// <summary>
    /// Per-frame polling. Skill slots with a code of 0 or less are locked or empty and are skipped.
    /// Only equipped pets have their gauge refreshed.
    /// </summary>
    private void Update()
	{
		if( null != _skills && _skills.Length > 0 )
		{
			for( int i = 0; i < _skills.Length; i++ )
			{
				if( 0 < _skills[i]._skillCode )
				{
					_skills[i].RefreshSkillAble();
				}
			}
		}
		
		if( null != _pet && _pet.Length > 0 )
		{
			for( int i = 0; i < _pet.Length; i++ )
			{
				if( true == _pet[i]._isEquipedPet )
				{
					_pet[i].SetPetGauge();
				}
			}
		}

		if( null != _fury && null != FieldPlayManager.Instance._ComboManager )
		{
			// Fever points above 99.999 count as full, which absorbs float rounding near 100.
			// FeverReady returns early once `_IsFury` is set, so calling it every frame while the
			// points stay full runs its effects only once.
			if(FieldPlayManager.Instance._ComboManager._TotalFeverPoint > 99.999f)
				_fury.FeverReady();
			_fury.Update();
		}
		// The knock-back gauge is advanced here because AttackSlot has no Update loop of its own.
		UpdateKnockBack ();
	}

    protected override void SetChild()
    {
		base.SetChild();

		_lowerRightContainer = transform.FindChild("_lowerRightContainer");

		if( null != _lowerRightContainer )
		{
			_attack = new AttackSlot(_lowerRightContainer, "Slot_Attack");

			StringBuilder sb = new StringBuilder();

			_skills = new SkillSlot[_MaxSlotCount];

			for( int i = 0; i < _skills.Length; i++ )
			{
				// Resetting the length reuses one buffer, giving the names Slot_0 through Slot_4.
				sb.Length = 0;
				sb.AppendFormat( "Slot_{0}", i );

				_skills[i] = new SkillSlot( _lowerRightContainer, sb.ToString() );
			}

			StringBuilder sb_pet = new StringBuilder();
			_pet = new PetSlot[_MaxPetSlotCount];
			
			for( int i = 0; i < _pet.Length; i++ )
			{
				sb_pet.Length = 0;
				// Gives the names Slot_Pet0 and Slot_Pet1, which must exist under the container.
				sb_pet.AppendFormat( "Slot_Pet{0}", i );
				
				_pet[i] = new PetSlot( _lowerRightContainer, sb_pet.ToString() );
			}

			// The fury slot keeps this bar so it can call PlaySlotAction on its own transforms.
			_fury = new FurySlot( this, _lowerRightContainer, "Slot_Fury" );
		}
	}

	public void Setup()
	{
		// Every skill slot starts with code -1, which Setup treats as a locked slot. The attack
		// slot keeps its default -1, which makes it ignore taps until SetSkillSlot gives it a
		// positive code. Each pet slot gets its array index, and the fury slot starts hidden.
		SetAnchorPosition(_lowerRightContainer, UIConstants.Anchor.Lower_Right);

		_attack.Setup();

		if( null != _skills && _skills.Length > 0 )
		{
			for( int i = 0; i < _skills.Length; i++ )
			{
				_skills[i].Setup( this, -1 );
			}
		}

		if( null != _pet && _pet.Length > 0 )
		{
			for( int i = 0; i < _pet.Length; i++ )
			{
				_pet[i].Setup(i, this);
			}
		}


		_fury.Setup();
	}
	/// <summary>
	/// Only asks the hero to enter the fury-start state, just as tapping the fury slot does. The
	/// slot's effects change in FeverStart.
	/// </summary>
	public void	AutoStartFever()
	{
		if(null != _fury)
			_fury.ChangeFuryState();
	}

	/// <summary>
	/// Plays the fever effects and starts the combo manager's fever. The fury slot ignores this
	/// unless FeverReady ran first.
	/// </summary>
	public void	FeverStart()
	{
		if(null != _fury)
			_fury.StartFever();
	}
	public void	EndFever()
	{
		if(null != _fury)
		{
			_fury.FeverEnd();
		}
	}

	/// <summary>
	/// Returns the first slot whose code matches, or null if none does. Right after Setup every
	/// slot holds -1, so a lookup with -1 returns the first locked slot.
	/// </summary>
	public SkillSlot GetSkillSlot( int skillCode )
	{
		for( int i = 0; i < _skills.Length; i++ )
		{
			if( _skills[i]._skillCode == skillCode )
			{
				return _skills[i];
			}
		}
		return null;
	}

	/// <summary>
	/// slotIndex is 1-based for skills: 1 through 5 map to `_skills[0]` through `_skills[4]`, so 3
	/// sets `_skills[2]`. Any index of 0 or below sets the attack slot, and indices above 5 are
	/// ignored.
	/// </summary>
	public void SetSkillSlot( int slotIndex, int skillCode )
	{
		if( 0 < slotIndex)
		{
			if( null != _skills && slotIndex - 1 < _skills.Length )
			{
				if( null != _skills[slotIndex - 1] )
				{
					_skills[slotIndex - 1].Setup( this, skillCode );
				}
			}
		}
		else
		{
			if( null != _attack )
			{
				_attack.Setup(skillCode);
			}
		}
	}

	/// <summary>
	/// Only the first matching slot is recolored. InvalidateColor also ignores the call while that
	/// skill is unusable.
	/// </summary>
	public void SetSkillColor( int skillCode, Color iconColor )
	{
		for( int i = 0; i < _skills.Length; i++ )
		{
			if( _skills[i]._skillCode == skillCode )
			{
				_skills[i].InvalidateColor( iconColor );
				break;
			}
		}
	}

	/// <summary>
	/// Only the first slot holding the code is affected, and highlight changes how that slot reacts
	/// when its usability flips.
	/// </summary>
	public void SetHighlight( int skillCode, bool isHighlight )
	{
		for( int i = 0; i < _skills.Length; i++ )
		{
			if( _skills[i]._skillCode == skillCode )
			{
				_skills[i].SetHighlight(isHighlight);
				break;
			}
		}
	}

	/// <summary>
	/// equipIndex is 1-based like SetSkillSlot, so 1 plays on `_skills[0]`. There is no range
	/// check.
	/// </summary>
	public void PlayEquipEffect(int equipIndex)
	{
		_skills[equipIndex - 1].PlayEquipEffect();
	}

	/// <summary>
	/// Unequipped pet slots are left alone; PetSlot.Setup already hid them.
	/// </summary>
	public void VisibleSummon( bool isVisible )
	{
		if( null == _pet || false == (_pet.Length > 0) )
			return;
		
		for( int i = 0; i < _pet.Length; i++ )
		{
			if( true == _pet[i]._isEquipedPet )
				_pet[i]._container.gameObject.SetActive(isVisible);
		}
	}

	/// <summary>
	/// Re-resolves each slot's Skill object from the hero for its current code. Slots whose lookup
	/// fails stop updating their cooldown in RefreshSkillAble.
	/// </summary>
	public void RefreshSkillReference()
	{
		for( int i = 0; i < _skills.Length; i++ )
		{
			_skills[i].RefreshSkillReference();
		}
	}

	/// <summary>
	/// Clears all cooldowns at once: each skill's remaining time is zeroed through SetFillCoolTime,
	/// and each pet's active-skill cooldown is cleared in PetManager.
	/// </summary>
	public void ReviveRaidRefresh()
	{
		if( null != _skills && _skills.Length > 0 )
		{
			int maxLoop = _skills.Length;
			for( int i = 0; i < maxLoop; i++ )
			{
				if( null != _skills[i] )
				{
					_skills[i].SetFillCoolTime();
				}
			}
		}

		if( null != _pet && _pet.Length > 0 )
		{
			for( int i = 0; i < _pet.Length; i++ )
			{
				if( null != _pet[i] )
				{
					// The cooldown must be cleared before SetPetGauge reads the ratio, so the
					// gauge switches to ready in this same call.
					PetManager.Instance.SetPetActiveSkillNoneCoolTime(i);
					_pet[i].SetPetGauge();
				}
			}
		}
	}



	///////////////////////////////////////////////////////////////////////////////////////////////
	// member class 


	/// 일반공격

	public void StartKnockBack(float fTime)
	{
		if(_attack != null)
			_attack.StartKnockBack(fTime);
	}
	public void ResetKnockBack()
	{
		if(_attack != null)
			_attack.ResetKnockBack();
	}
	/// <summary>
	/// Called from Update every frame; it is a no-op while no knock-back is running.
	/// </summary>
	public void UpdateKnockBack()
	{
		if(_attack != null)
			_attack.Update();
	}
	/// <summary>
	/// Basic-attack button with a knock-back gauge. The gauge mesh is rebuilt with fewer triangles
	/// as time passes, shrinking from 32 triangles down to none.
	/// </summary>
	public class AttackSlot
	{
		public	Transform			_container;

		private UIButton 			_btnAttackBg;
		private PackedSprite		_imgAttackCover;
		private PackedSprite		_imgAttackIcon;
		private ParticleSystem 		_particleNormal;

		private MeshFilter			_meshKnockBackGauge = null;
		/// <summary>
		/// The original gauge indices, vertices and UVs are captured once in SetChild, before
		/// Setup's ResetData clears the mesh. Every partial gauge is rebuilt from these arrays.
		/// </summary>
		private int[]				_meshKnockBackIndices;
		private Vector3[]			_meshKnockBackVertices;
		private Vector2[]			_meshKnockBackUV;
		private int 				_attackCode;

		/// <summary>
		/// These are the timing fields: `_totalFrameTime` is the full duration and `_curFrameTime`
		/// is the time elapsed. `_oneTriangleShowTime` is the share of time per triangle, and
		/// `_pastTime` is the next elapsed time at which the gauge is recomputed.
		/// </summary>
		private float				_totalFrameTime;
		private float				_curFrameTime;
		private float				_oneTriangleShowTime;
		private float				_pastTime;
		private bool				_bKnockBack = false;

		private int					_curTriangleCount;
		/// <summary>
		/// Set to 32 in Setup. Until Setup runs it is 0, which makes StartKnockBack divide by zero.
		/// </summary>
		private int					_MaxTriangleCount;

		public AttackSlot()
		{
			
		}

		public AttackSlot( Transform parent, string name)
		{
			SetChild(parent, name);
		}

		/// <summary>
		/// Each lookup runs only while its field is null, so a repeated call keeps earlier
		/// references. The mesh arrays require a `_gauge` child that has a MeshFilter.
		/// </summary>
		public void SetChild(Transform parent, string name)
		{
			_container = parent.FindChild(name);
			
			if( null != _container )
			{
				if(null == _btnAttackBg)
				{
					_btnAttackBg = UIContainerRoot.AddInputDelegate<UIButton> (_container, "_btnAttackBg", this.OnClickAttack );
				}
				
				if( null == _imgAttackCover )
				{
					_imgAttackCover = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgAttackCover" );
				}
				
				if( null == _imgAttackIcon )
				{
					_imgAttackIcon = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgAttackIcon" );
				}
				
				if( null == _particleNormal )
				{
					_particleNormal = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "Particle_button_glow_blue" );
				}

				if( null == _meshKnockBackGauge)
				{
					_meshKnockBackGauge = UIContainerRoot.FindChildComponent<MeshFilter>( _container, "_gauge" );
				}

				// Knock Back MeshData
				if( null == _meshKnockBackIndices )
				{
					_meshKnockBackIndices = _meshKnockBackGauge.mesh.triangles;
				}
				
				if( null == _meshKnockBackVertices )
				{
					_meshKnockBackVertices = _meshKnockBackGauge.mesh.vertices;
				}
				
				if( null == _meshKnockBackUV )
				{
					_meshKnockBackUV = _meshKnockBackGauge.mesh.uv;
				}
			}
		}

		public void Setup( int attackCode = -1 )
		{
			ResetData();

			_attackCode = attackCode;
			_MaxTriangleCount = _KnockBackTriangleCount;
			// The gauge stays hidden until StartKnockBack shows it.
			_meshKnockBackGauge.gameObject.SetActive(false);
		}


		private void ResetData()
		{
			_meshKnockBackGauge.mesh.Clear();
			_totalFrameTime = 0f;
			_curFrameTime = 0f;
			_pastTime = 0f;
		}

		/// <summary>
		/// The full gauge is drawn at once. With Time 1.6, each triangle lasts 1.6 / 32 = 0.05 s,
		/// and `_pastTime` = 0.05, so the first triangle disappears once 0.05 s has passed.
		/// </summary>
		public void StartKnockBack(float Time)
		{
			_totalFrameTime = Time;
			_curFrameTime = 0f;
			_curTriangleCount = _KnockBackTriangleCount;
			_oneTriangleShowTime = _totalFrameTime / _MaxTriangleCount;
			_pastTime = _oneTriangleShowTime;
			_bKnockBack = true;

			_meshKnockBackGauge.gameObject.SetActive (true);
			CalculateKnockBackGauge ();
		}

		public void ResetKnockBack()
		{
			_meshKnockBackGauge.gameObject.SetActive (false);
			_meshKnockBackGauge.mesh.Clear();
			_totalFrameTime = 0f;
			_curFrameTime = 0f;
			_pastTime = 0f;
			_bKnockBack = false;
		}

		/// <summary>
		/// With 0.05 s per triangle, at 0.12 s elapsed the count is (int)(0.12 / 0.05) = 2, so the
		/// gauge drops to 30 and the next check comes at 0.17 s. After it reaches 0 the gauge stays
		/// active and empty until ResetKnockBack.
		/// </summary>
		public void Update()
		{
			if(_bKnockBack == false)
				return;

			_curFrameTime += Time.deltaTime;

			if(_curFrameTime >= _pastTime)
			{
				int iTriangleCount = (int)(_curFrameTime / _oneTriangleShowTime);
				_pastTime = _curFrameTime + _oneTriangleShowTime;
				SetKnockBackGauge(_MaxTriangleCount - iTriangleCount);
			}
		}

		/// <summary>
		/// The value is clamped to the range 0 to `_MaxTriangleCount`. The mesh is rebuilt only
		/// when the count actually changes, so repeated frames with the same count cost nothing.
		/// </summary>
		public void SetKnockBackGauge(int ChangeCount)
		{
			if(ChangeCount <= 0)					ChangeCount = 0;
			else if(ChangeCount > _MaxTriangleCount)	ChangeCount = _MaxTriangleCount;

			if(_curTriangleCount != ChangeCount)
			{
				_curTriangleCount = ChangeCount;
				CalculateKnockBackGauge();
			}
		}

		/// <summary>
		/// Keeps the first n triangles of the source mesh and a prefix of its vertices: n+2
		/// vertices for a partial gauge, and 33 for the full 32. So 10 triangles copy 12 vertices
		/// and 30 indices, and 0 copies 2 vertices and no indices. The kept triangles must
		/// reference only vertices inside that prefix.
		/// </summary>
		private void CalculateKnockBackGauge()
		{
			int vertices_Length = 0;
			if(_curTriangleCount == _KnockBackTriangleCount)
			{
				vertices_Length = _curTriangleCount + 1;
			}
			else
			{
				vertices_Length = _curTriangleCount + 2;
			}
			Vector3[] newVertices = new Vector3[vertices_Length];
			Vector2[] newUV = new Vector2[vertices_Length];
			int[] newKnockBackIndices = new int[_curTriangleCount * 3];

			for(int i = 0 ; i < vertices_Length ; ++i)
			{
				newVertices[i] = _meshKnockBackVertices[i];
				newUV[i] = _meshKnockBackUV[i];
			}

			for(int i = 0 ; i < _curTriangleCount * 3 ; ++i)
			{
				newKnockBackIndices[i] = _meshKnockBackIndices[i];
			}

			// A fresh mesh replaces the filter's mesh each time. Because indices are taken as a
			// prefix, the triangles stored last in the source vanish first.
			Mesh mesh = new Mesh();
			mesh.vertices = newVertices;
			mesh.triangles = newKnockBackIndices;
			mesh.uv = newUV;
			_meshKnockBackGauge.mesh = mesh;
		}

		/// <summary>
		/// No event type is checked, so every delegate call that passes both collider checks fires
		/// the attack.
		/// </summary>
		protected void OnClickAttack(ref POINTER_INFO ptr)
		{
			if(ptr.targetObj == null)
				return;
			// ptr.hitInfo에는 터치된 오브젝트의 정보가 담겨있습니다.
			if(ptr.hitInfo.collider == null)
				return;

			// 대상 오브젝트가 맞는지 비교합니다.
			if(ptr.targetObj.gameObject != ptr.hitInfo.collider.gameObject)
				return;
			
			AttackInputAction();
		}

		/// <summary>
		/// A code of 0 or less, including the -1 default, ignores the tap. The glow particle is
		/// rewound so each tap replays it from the start.
		/// </summary>
		private void AttackInputAction()
		{
			if( 0 < _attackCode )
			{
				_particleNormal.time = 0;
				_particleNormal.Play();
				InputController.Instance.InputAction(_attackCode);
			}
		}
	}



	/// 일반스킬

	public class SkillSlot
	{
		/// <summary>
		/// Normal plays the active particle when the skill becomes usable. HighLight instead shows
		/// the table cooldown number when the skill becomes unusable.
		/// </summary>
		protected enum State
		{
			Normal = 0,
			HighLight,
		}

        public	Transform		_container;

		protected PackedSprite	_imgSlotBg;
        protected UIButton 		_btnSlotBg;

		protected UIProgressBar _barCooltime;
        protected SimpleSprite 	_imgSlotIcon;
        protected PackedSprite 	_imgSlotCover;

		protected PackedSprite 	_imgSlotLock;

        protected ParticleSystem _particleTouch;
        protected ParticleSystem _particleEffect;
		protected ParticleSystem _particleActiveEffect;

        protected UISkillBar _skillBar;

		protected UINumberImageFont _CooltimeFont;

		protected State			_state;
		protected Skill			_skill;
 
		/// <summary>
		/// A value below 1 marks a locked, empty slot, which UISkillBar.Update skips.
		/// </summary>
		public int _skillCode { get; protected set; }
		/// <summary>
		/// Tracks the last usability seen. RefreshSkillAble acts only when IsUseAble differs from
		/// it.
		/// </summary>
		public bool _isSkillAble { get; protected set; }

		public SkillSlot()
		{
			
		}

		public SkillSlot( Transform parent, string name )
		{
			SetChild(parent, name);
		}

		/// <summary>
		/// The slot button is looked up under the background sprite, not directly under the
		/// container. The cooldown number font is created once and parented to the cooldown bar.
		/// `_state` is reset to Normal even when the container is missing.
		/// </summary>
		public void SetChild(Transform parent, string name)
		{
			_container = parent.FindChild( name );

			if( null != _container )
			{
				_imgSlotBg = UIContainerRoot.FindChildComponent<PackedSprite> (_container, "_imgSlotBg");
				
				_btnSlotBg = UIContainerRoot.AddInputDelegate<UIButton> (_imgSlotBg.transform, "_btnSlotBg", this.OnClickSlot );

				_barCooltime = UIContainerRoot.FindChildComponent<UIProgressBar>( _container, "_barCooltime" );

				if( null == _CooltimeFont )
				{
					_CooltimeFont = new UINumberImageFont();
					_CooltimeFont.Create (_barCooltime.transform, (int)UIConstants.UIContainerKey.UINumberImageFont);
					_CooltimeFont.Reset();
				}
				
				_imgSlotIcon = UIContainerRoot.FindChildComponent<SimpleSprite>( _container, "_imgSlotIcon" );
				_imgSlotCover = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgSlotCover" );
				_imgSlotLock = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgSlotLock" );
				_particleTouch = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "Particle_button_glow_blue" );
				_particleEffect = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "skill_button_effect" );
				_particleActiveEffect = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "skill_button_active_effect" );

				ResetData();
			}

			_state = State.Normal;
		}

		/// <summary>
		/// Requires all three particle systems to have been found in SetChild.
		/// </summary>
		private void ResetData()
		{
			_particleTouch.time = 0;
			_particleTouch.Stop();
			_particleEffect.time = 0;
			_particleEffect.Stop();
			_particleActiveEffect.time = 0;
			_particleActiveEffect.Stop();
		}

		/// <summary>
		/// Codes below 1, such as the -1 passed at startup, lock the slot: the icon and cooldown
		/// bar are hidden, the lock is shown and the background plays "1". Otherwise the bar is
		/// full, the icon comes from the data table, the Skill is resolved, and the background
		/// plays the animation named after the skill's effect_level when one exists. For example,
		/// level 3 plays "3", and "1" is the fallback.
		/// </summary>
		public void Setup( UISkillBar skillBar, int skillCode )
		{
			ResetData();
			
			_skillBar = skillBar;

			_skillCode = skillCode;

			if( 1 > _skillCode )
			{
				_isSkillAble = false;
				
				_barCooltime.Value = 0;
				_barCooltime.gameObject.SetActive(false);
				_imgSlotLock.gameObject.SetActive(true);
				
				_imgSlotIcon.gameObject.SetActive(false);

				_imgSlotBg.PlayAnim("1");
			}
			else
			{
				_isSkillAble = true;

				_barCooltime.Value = 1;
				_barCooltime.gameObject.SetActive(true);
				_imgSlotLock.gameObject.SetActive(false);
				_imgSlotIcon.gameObject.SetActive(true);

				int iconImgKey = (int)OBTARIX.DataTable.Instance.GetData( _skillCode, "icon_img_key" );
                _skillBar.ChangeSimpleSprite( _imgSlotIcon, iconImgKey, 80, 80 );

				RefreshSkillReference();

				int skillLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>( _skillCode, Constants.SkillColum.effect_level );
				if( 0 < skillLevel && null != _imgSlotBg.GetAnim(skillLevel.ToString()) )
				{
					_imgSlotBg.PlayAnim(skillLevel.ToString());
				}
				else
				{
					_imgSlotBg.PlayAnim("1");
				}
			}

			ResetCooltimeFont();
		}

		/// <summary>
		/// Skipped while the skill is unusable, so it never overrides the 0.3 alpha that
		/// RefreshSkillAble applies.
		/// </summary>
		public void InvalidateColor( Color color )
		{
			if( null != _imgSlotIcon && null != _imgSlotIcon.renderer && null != _imgSlotIcon.renderer.material && _isSkillAble )
			{
				_imgSlotIcon.SetColor( color );
			}
		}

		/// <summary>
		/// Leaves the previous reference in place when there is no hero. A null result from
		/// GetSkill makes RefreshSkillAble return early.
		/// </summary>
		public void RefreshSkillReference()
		{
			if( null != CharacterManager.Instance._Hero && null != CharacterManager.Instance._Hero._ActorRoot )
			{
				_skill = CharacterManager.Instance._Hero._ActorRoot.GetSkill( _skillCode );
			}
		}

		/// <summary>
		/// The bar fills as the cooldown runs down: 1 - remaining / total. For example, 3 of 10
		/// seconds remaining gives 0.7. The number is shown only for skills with a table cooldown
		/// above 0. Icon colour and particles change only on a usability transition.
		/// </summary>
		public void RefreshSkillAble()
		{
			if( null == _skill )
			{
				return;
			}
			
			if( 0 < _skill._RemainCoolTime && 0 < _skill._TotalCoolTime )
			{
				_barCooltime.Value = 1 - (_skill._RemainCoolTime / _skill._TotalCoolTime);
				if(_skill._TableCoolTime > 0f)
				{
					SetCooltimeFont(_skill._RemainCoolTime);
				}
			}
			else
			{
				_barCooltime.Value = 1;
				ResetCooltimeFont ();
			}

			bool isSkillAble = _skill.IsUseAble();
			
			if( _isSkillAble != isSkillAble )
			{
				_isSkillAble = isSkillAble;

				if( null != _imgSlotIcon && null != _imgSlotIcon.renderer && null != _imgSlotIcon.renderer.material )
				{
					if( _isSkillAble )
					{
						if( _state == State.Normal )
						{
							_particleActiveEffect.time = 0;
							_particleActiveEffect.Play();

							ResetCooltimeFont ();
						}
						// On becoming usable the icon returns to full opacity. The active particle
						// plays only in Normal state.
						_imgSlotIcon.SetColor(new Color(1f, 1f, 1f, 1f));
					}
					else
					{
						// Unusable skills are drawn at 30% alpha. A highlighted slot also shows
						// its table cooldown number.
						_imgSlotIcon.SetColor(new Color(1f, 1f, 1f, .3f));

						if(_skill._TableCoolTime > 0f && _state != State.Normal)
						{
							SetCooltimeFont(_skill._TableCoolTime);
						}
					}
				}
			}
		}

		/// <summary>
		/// Highlighting loops the effect particle until it is switched off, and it changes how
		/// RefreshSkillAble reacts to transitions.
		/// </summary>
		public void SetHighlight( bool isHighlight )
		{
			if( isHighlight )
			{
				_state = State.HighLight;
				
				_particleEffect.time = 0;
				_particleEffect.Play();
			}
			else
			{
				_state = State.Normal;
				_particleEffect.Stop();
			}
		}

		/// <summary>
		/// SkillSlot is not a component, so the coroutine runs on the skill bar.
		/// </summary>
		public void PlayEquipEffect()
		{
			_skillBar.StopCoroutine("EquipEffectProcess");
			_skillBar.StartCoroutine(EquipEffectProcess());
		}

		/// <summary>
		/// The slot pops to 1.4 scale and springs back to 1 over 0.5 s, and the tween is registered
		/// in the bar's `_hotweenList`. After 0.2 s the effect particle plays once without looping.
		/// Looping is restored after it finishes, so SetHighlight's looping use still works.
		/// </summary>
		public IEnumerator EquipEffectProcess()
		{
			_container.localScale = new Vector3(1.4f, 1.4f, 1f);

			Holoville.HOTween.Tweener tween;
			tween = Holoville.HOTween.HOTween.To(_container, 
				0.5f, 
				new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutElastic));
			_skillBar._hotweenList.Add(tween);

			yield return new WaitForSeconds(0.2f);
			_particleEffect.time = 0f;
			_particleEffect.Play();
			_particleEffect.loop = false;
			while(_particleEffect.isPlaying)
				yield return null;
			_particleEffect.loop = true;
			_particleEffect.Stop();
		}


        /// <summary>
        /// Reacts on PRESS. While the bar is below 1, the "not available" notice appears only when
        /// another skill is in use or when more than 0.1 s of a table cooldown remains; otherwise
        /// the press is silent. A full bar on an unusable skill shows the mana notice. Otherwise
        /// the use is counted in infinity and boss-relay modes and the skill input is sent.
        /// </summary>
        protected void OnClickSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            {
                if (0 < _skillCode)
                {
                    _particleTouch.time = 0;
                    _particleTouch.Play();

					if( _barCooltime.Value < 1 )
					{
						bool isNotice = false;
						
						Skill curUsingSkill = CharacterManager.Instance._Hero._ActorRoot._CurUsingSkill;
						if( null != curUsingSkill && _skillCode != curUsingSkill._MyCode )
						{
							isNotice = true;
						}
						else if( 0 < _skill._TableCoolTime && 0.1f < _skill._RemainCoolTime )
						{
							isNotice = true;
						}

						if( isNotice )
						{
							UINotice noti = UINotice.Create();
							noti.ShowNotice(UINotice.NoticeMent.NotAvailable);
						}
					}
					else if( false == _isSkillAble )
					{
						UINotice noti = UINotice.Create();
						noti.ShowNotice(UINotice.NoticeMent.ManaLack);
					}
					else
					{
						switch(SceneManager.Instance._CurrentSceneType)
						{
						case SceneType.ModeInfinity:
							ModeInfinityManager.Instance._SkillCount++;
							break;
						case SceneType.ModeBossRelay:
							ModeBossRelayManager.Instance._ServerLog._UsedSkill++;
							break;
						}

						InputController.Instance.InputAction(_skillCode);
					}
                }
            }
        }
		/// <summary>
		/// Zeroing the remaining time makes RefreshSkillAble set the bar to 1 and re-check
		/// usability right away.
		/// </summary>
		public void SetFillCoolTime()
		{
			if(_skill != null)
			{
				_skill._RemainCoolTime = 0f;
				RefreshSkillAble();
				ResetCooltimeFont();
			}
		}
		/// <summary>
		/// The font is reset before each new number so the previous digits are cleared.
		/// </summary>
		public void SetCooltimeFont(float fNumber)
		{
			if( null == _CooltimeFont )
				return;

			_CooltimeFont.Reset();
			_CooltimeFont.SetNumber(fNumber);
		}
		public void ResetCooltimeFont()
		{
			if( null != _CooltimeFont )
			{
				_CooltimeFont.Reset();
			}
		}
    }



	/// 펫
	public class PetSlot
	{
		/// <summary>
		/// Pet summon button. It shows a cooldown gauge from PetManager and keeps PetManager's
		/// per-index summon flag in step with its own.
		/// </summary>
		public	UISkillBar		_uiSkillBar;
		public	Transform		_container;
		
		public	PetInfo 		_petInfo;
		protected int 			_nSlotIndex;

		protected UIButton 		_btnSlotBg;
        protected SimpleSprite 	_imgSlotIcon;

		protected UIProgressBar _barCooltime;
		protected PackedSprite 	_imgPetActive;
		protected PackedSprite 	_imgSlotCover;

		protected ParticleSystem _particleTouch;
		protected ParticleSystem _particleActiveEffect;

		protected UINumberImageFont _CooltimeFont;

		/// <summary>
		/// Local ready flag. SetPetGauge acts only when this flag flips, and it writes the same
		/// value into `PetManager.Instance._isEnableSummon` at this slot's index.
		/// </summary>
		public bool _isEnableSummon { get; protected set; }
		public bool _isEquipedPet { get; protected set; }

		public PetSlot()
		{
			
		}
		
		public PetSlot( Transform parent, string name )
		{
			SetChild(parent, name);
		}

		public void SetChild(Transform parent, string name)
		{
			_container = parent.FindChild( name );
			
			if( null != _container )
			{
				_btnSlotBg = UIContainerRoot.AddInputDelegate<UIButton> (_container, "_btnSlotBg", this.OnClickSlot );
				_imgSlotIcon = UIContainerRoot.FindChildComponent<SimpleSprite>( _container, "_imgSlotIcon" );

				_barCooltime = UIContainerRoot.FindChildComponent<UIProgressBar>( _container, "_barCooltime" );

				if( null == _CooltimeFont )
				{
					_CooltimeFont = new UINumberImageFont();
					_CooltimeFont.Create (_barCooltime.transform, (int)UIConstants.UIContainerKey.UINumberImageFont);
					_CooltimeFont.Reset();
				}
				_imgPetActive = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgPetActive" );
				_imgSlotCover = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgSlotCover" );
				_particleTouch = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "Particle_button_glow_blue" );
				_particleActiveEffect = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "skill_button_active_effect" );

				ResetData();
			}
		}

		private void ResetData()
		{
			_particleTouch.time = 0;
			_particleTouch.Stop();
			_particleActiveEffect.time = 0;
			_particleActiveEffect.Stop();

			_petInfo = null;
		}

		/// <summary>
		/// Clears the summon flag both here and in PetManager for this index. The whole slot is
		/// hidden when no pet is equipped in it. An equipped pet starts faded with a full bar until
		/// SetPetGauge runs.
		/// </summary>
		public void Setup( int nPetSlotIndex, UISkillBar skillBar )
		{
			ResetData();

			_uiSkillBar = skillBar;

			_isEnableSummon = false;
			_nSlotIndex = nPetSlotIndex;
			PetManager.Instance._isEnableSummon[_nSlotIndex] = false;

			_isEquipedPet = PetManager.Instance.IsEquipPetInSlot(_nSlotIndex);
			if( true == _isEquipedPet )
			{
				SetPetImage(false);
				_barCooltime.Value = 1;
			}
			ResetCooltimeFont ();
			_container.gameObject.SetActive(_isEquipedPet);
		}

		/// <summary>
		/// The ratio is 1 or more when the pet skill is ready. In non-cooldown play it is forced to
		/// 2 and the manager's cooldown is cleared. On the frame the slot turns ready the bar is
		/// written as 0; later frames write the ratio itself. The countdown number is refreshed
		/// every frame while the slot is not ready.
		/// </summary>
		public void SetPetGauge()
		{
			float petCoolTimeRatio = PetManager.Instance.GetPetActiveSKillCoolTimeRatio(_nSlotIndex);

			if(FieldPlayManager.Instance._IsNonCoolTime)
			{
				petCoolTimeRatio = 2f;
				PetManager.Instance.SetPetActiveSkillNoneCoolTime(_nSlotIndex);
			}

			if( 1 <= petCoolTimeRatio )
			{
				if( _isEnableSummon != true )
				{
					_isEnableSummon = true;
					petCoolTimeRatio = 0f;

					SetSummon(true);
					SetPetImage(true);
					_particleActiveEffect.time = 0;
					_particleActiveEffect.Play();
					ResetCooltimeFont ();
					_uiSkillBar.PlaySlotAction(_imgPetActive.transform);
					PetManager.Instance._isEnableSummon[ _nSlotIndex ] = true;
				}
			}
			else
			{
				if( _isEnableSummon != false )
				{
					_isEnableSummon = false;

					SetSummon(false);
					SetPetImage(false);
					_particleActiveEffect.Stop();
					PetManager.Instance._isEnableSummon[ _nSlotIndex ] = false;
					SetCooltimeFont(PetManager.Instance.GetPetActiveSkillRemainCoolTime( _nSlotIndex ));
				}
			}

			if( _isEnableSummon == false )
			{
				SetCooltimeFont(PetManager.Instance.GetPetActiveSkillRemainCoolTime( _nSlotIndex ));
			}
			
			_barCooltime.Value = petCoolTimeRatio;
		}

		private void SetSummon( bool isEnable )
		{
            _btnSlotBg.controlIsEnabled = isEnable;
		}

		/// <summary>
		/// Looks up the pet at this slot's index in the equipped list. When the index is past the
		/// list's end, `_petInfo` and the icon are left unchanged, but the active marker is still
		/// toggled. The icon is at full alpha when ready and 0.6 otherwise.
		/// </summary>
		private void SetPetImage( bool isEnable )
		{
			List<PetInfo> equipedPetList = PetManager.Instance.GetEquipedPets();
			if( _nSlotIndex < equipedPetList.Count )
			{
				PetInfo pet = equipedPetList[ _nSlotIndex ];

				if( null != pet )
				{
                    _petInfo = pet;

                    int iconEquipSlot = (int)OBTARIX.DataTable.Instance.GetData(pet._petCode, "icon_equipslot");
                    _uiSkillBar.ChangeSimpleSprite(_imgSlotIcon, iconEquipSlot, 90, 90);

					if( true == isEnable )
					{
						_imgSlotIcon.SetColor(new Color(1f, 1f, 1f, 1f));
					}
					else
					{
						_imgSlotIcon.SetColor(new Color(1f, 1f, 1f, .6f));
					}
				}
			}
			
			_imgPetActive.gameObject.SetActive(isEnable);
		}


        /// <summary>
        /// Acts on TAP only and needs `_petInfo`, which only SetPetImage fills. Slot effects run
        /// only when the spawn succeeds. In GuestField scenes the manager cooldown is reset after
        /// every such tap, whether or not the spawn succeeded.
        /// </summary>
        protected void OnClickSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                if (null == _petInfo)
                {
                    return;
                }

                if (InputController.Instance.SpawnPet(_petInfo._petSeq))
                {
                    SpawnPet();
                }

                if (SceneType.GuestField == SceneManager.Instance._CurrentSceneType)
                {
                    PetManager.Instance.ResetCoolTime();
                }
            }
        }

		/// <summary>
		/// Pulses the slot, plays the call sound and touch glow, and returns the slot to its
		/// not-ready state before activating the pet's buff skill.
		/// </summary>
		public void SpawnPet()
		{
            _uiSkillBar.PlaySlotAction(_container);
			
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_call);
			
			_particleTouch.time = 0;
			_particleTouch.Play();
			
			// Both flags drop here and the button is disabled, since SetPetGauge only acts on a
			// transition of the local flag.
			_isEnableSummon = false;
			SetSummon(false);
			_particleActiveEffect.Stop();
			PetManager.Instance._isEnableSummon[ _nSlotIndex ] = false;
			SetPetImage(false);
			PetManager.Instance.ActivateBuffSkill(_petInfo);
		}

		public void SetCooltimeFont(float fNumber)
		{
			if( null == _CooltimeFont )
				return;
			
			_CooltimeFont.Reset();
			_CooltimeFont.SetNumber(fNumber);
		}
		public void ResetCooltimeFont()
		{
			if( null != _CooltimeFont )
			{
				_CooltimeFont.Reset();
			}
		}
	}



	/// 피버

	public class FurySlot
	{
		/// <summary>
		/// None after a reset. Active while the ready particle plays, then HighLight once it ends.
		/// Activation after StartFever. UpdateEffect acts only in Active.
		/// </summary>
		public enum EffectState
		{
			None = 0,
			Active,
			HighLight,
			Activation,
		};

		public Transform			_container;

		protected UIButton 			_btnSlotBg;
		protected PackedSprite		_imgSlotCover;
		protected PackedSprite		_imgSlotIcon;

		protected PackedSprite 		_imgFuryActive;

		protected ParticleSystem	_particleTouch;
		protected ParticleSystem 	_particleEffect;
		protected ParticleSystem	_particleActiveEffect;

		protected Transform			_containerFuryEffect;
		protected ParticleSystem 	_particleFuryEffectFire;
		protected ParticleSystem 	_particleFuryEffectFireDot;
		protected ParticleSystem 	_particleFuryEffectFireRing;

		protected float				_activeTime;
		protected EffectState		_effectState;

		public bool _IsFury { get; protected set; }

		protected UISkillBar 		_uiSkillBar;

		public FurySlot()
		{
			
		}
		
		public FurySlot( UISkillBar uiSkillBar, Transform parent, string name )
		{
			SetChild(uiSkillBar, parent, name);
		}

		/// <summary>
		/// The three fire particles are looked up only when the effect child exists, but
		/// ResetEffect and StartFever use them unconditionally. The slot is hidden at the end
		/// through ResetData.
		/// </summary>
		public void SetChild(UISkillBar uiSkillBar, Transform parent, string name)
		{
			_uiSkillBar = uiSkillBar;
			_container = parent.FindChild(name);
			
			if( null != _container )
			{
				_btnSlotBg = UIContainerRoot.AddInputDelegate<UIButton> (_container, "_btnSlotBg", this.OnClickSlot );
				_imgSlotCover = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgSlotCover" );
				_imgSlotIcon = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgSlotIcon" );
				_imgFuryActive = UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgFuryActive" );

				_particleTouch = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "Particle_button_glow_red" );
				_particleEffect = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "fever_button_effect" );
				_particleActiveEffect = UIContainerRoot.FindChildComponent<ParticleSystem>( _container, "fever_button_active_effect" );

				_containerFuryEffect = _container.FindChild("cha_furybutton_effect");
				if( null != _containerFuryEffect )
				{
					_particleFuryEffectFire = UIContainerRoot.FindChildComponent<ParticleSystem>( _containerFuryEffect, "fire" );
					_particleFuryEffectFireDot = UIContainerRoot.FindChildComponent<ParticleSystem>( _containerFuryEffect, "fire_dot" );
					_particleFuryEffectFireRing = UIContainerRoot.FindChildComponent<ParticleSystem>( _containerFuryEffect, "fire_ring" );
				}

				ResetData();
			}
		}

		/// <summary>
		/// Hides the whole slot and clears `_IsFury`, so the slot is visible only from FeverReady
		/// until FeverEnd or Setup.
		/// </summary>
		private void ResetData()
		{
			ResetEffect();
			
			_particleTouch.time = 0;
			_particleTouch.Stop();
			
			_IsFury = false;
			_container.gameObject.SetActive(false);
		}

		private void ResetEffect()
		{
			_effectState = EffectState.None;
			_activeTime = 0f;

			_particleEffect.time = 0;
			_particleEffect.Stop();
			
			_particleActiveEffect.time = 0;
			_particleActiveEffect.Stop();

			_particleFuryEffectFire.time = 0;
			_particleFuryEffectFire.Stop();

			_particleFuryEffectFireDot.time = 0;
			_particleFuryEffectFireDot.Stop();

			_particleFuryEffectFireRing.time = 0;
			_particleFuryEffectFireRing.Stop();
		}


		public void Setup()
		{
			ResetData();
		}

		public void FeverEnd()
		{
			ResetData();
		}
		public void Update()
		{
			UpdateEffect();
		}
		/// <summary>
		/// Counts down the ready particle's lifetime, then swaps to the highlight particle. For
		/// example, a lifetime of 1.5 starts the highlight about 1.5 s after FeverReady.
		/// </summary>
		public void UpdateEffect()
		{
			if(_effectState != EffectState.Active)
				return;

			if(_activeTime > 0.0f)
				_activeTime -= Time.deltaTime;
			if(_activeTime <= 0.0f )
			{
				_activeTime = 0.0f;
				_effectState = EffectState.HighLight;
				
				_particleActiveEffect.Stop();
				_particleEffect.time = 0;
				_particleEffect.Play();

			}
		}
		/// <summary>
		/// Runs once per fever cycle, since `_IsFury` stays set until ResetData. That lets Update
		/// call it every frame while points are full.
		/// </summary>
		public void FeverReady()
		{
			if( _IsFury == true)
				return;

			_IsFury = true;
			_container.gameObject.SetActive(true);

			ResetEffect();
			_effectState = EffectState.Active;
			_activeTime = _particleActiveEffect.startLifetime;
			_particleActiveEffect.time = 0;
			_particleActiveEffect.Play();

			_uiSkillBar.PlaySlotAction(_container, 1.05f);
		}

		/// <summary>
		/// Does nothing unless FeverReady ran. It stops the ready effects, starts the combo
		/// manager's fever and plays the fire effects. `_IsFury` is not cleared here; FeverEnd
		/// clears it.
		/// </summary>
		public void StartFever()
		{
			if( _IsFury != true)
				return;
			
			_particleEffect.time = 0;
			_particleEffect.Stop();

			_particleActiveEffect.time = 0;
			_particleActiveEffect.Stop();

			_effectState = EffectState.Activation;

			_particleTouch.time = 0;
			_particleTouch.Play();

			if( null != FieldPlayManager.Instance._ComboManager )
			{
				FieldPlayManager.Instance._ComboManager.StartFever();
			}
			
			_particleFuryEffectFire.time = 0;
			_particleFuryEffectFire.Play();
			
			_particleFuryEffectFireDot.time = 0;
			_particleFuryEffectFireDot.Play();
			
			_particleFuryEffectFireRing.time = 0;
			_particleFuryEffectFireRing.Play();

			_uiSkillBar.PlaySlotAction(_imgFuryActive.transform);
		}

        protected void OnClickSlot(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				ChangeFuryState();
			}
		}
		/// <summary>
		/// Only requests the hero's fury-start state, and only when the hero's state check allows
		/// it and the hero is not already in fever. The slot's own visuals are left unchanged.
		/// </summary>
		public void ChangeFuryState()
		{
			if(false == CharacterManager.Instance._Hero._ActorRoot.CheckAbleOverlapState())
				return;

			if(CharacterManager.Instance._Hero._ActorRoot._Isfever == false)
			{
				CharacterManager.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorFuryStart, true);
			}
		}
	}
}
