/*
 * Drives the heads-up display of an asynchronous PvP match: two player panels at the top left and
 * top right, and a three-digit timer at the top center. SetChild looks up every widget by child
 * name and stores one InfoContainer per panel in _infoContainerArray. Every other method indexes
 * that array, so SetChild must have run first. Create builds the container and then calls Setup,
 * which anchors the panels and draws the starting time. After that, callers push data in: static
 * player info, HP/MP/fury ratios, buff slots and the time.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class UIAsyncPvpHud : UIContainerBase
{
	// 영웅, 원격영웅
	public enum InfoConatinerIdx
	{
		Hero	= 0, 
		AsyncHero		= 1,

		/// <summary>
		/// Not a panel: its value is the panel count, used to size both per-panel arrays in
		/// SetChild, so new panel kinds must be added before it.
		/// </summary>
		End,
	}
	/// <summary>
	/// Holds the widget references for one player panel, filled by name lookup in SetChild.
	/// _particleGlow stays null until DisplayGlowEffect first shows it.
	/// </summary>
	private class InfoContainer
	{
		public UnityEngine.Transform _container;

		// 상단 왼쪽
		public UIButton	_btnStateBg;
		public SimpleSprite _imgPlayer;
		public PackedSprite _imgLevelBg;
		public SpriteText _txtLevel;
		public UIScrollList	_scrListBuff;
		public PackedSprite _imgHpBg;
		public UIProgressBar _barHp;
		public UIProgressBar _barEffect;
		public PackedSprite _imgMpBg;
		public UIProgressBar _barMp;
		public PackedSprite _imgFuryBg;
		public UIProgressBar _barFury;
		public PackedSprite _imgGsBg;
		public SpriteText _txtGs;
		public PackedSprite _imgVIPBg;
		public SpriteText _txtVIP;
		public PackedSprite _imgNickBg;
		public SpriteText _txtNick;
		public UIParticleController	_particleGlow;		// 파티클 글로우 효과
	}
	private InfoContainer[]			_infoContainerArray;
	
	// 상단 가운데
	protected UnityEngine.Transform _upperCenterContainer;
	private PackedSprite _imgTimeBg;
	private PackedSprite _imgSecond1;
	private PackedSprite _imgSecond2;
	private PackedSprite _imgSecond3;
	
	private ShakeSupporter _shakeSupporter;
	
	private float	_curTime;

	protected UIParticleController	_particleGlow;		// 파티클 글로우 효과
	/// <summary>
	/// Applied to each panel's trailing HP effect bar in SetFromCharacterInfo.
	/// </summary>
	public Color _effectColor = new Color(245.0f/255.0f, 1.0f, 65.0f/255.0f);
	/// <summary>
	/// Duration in seconds of the tween that slides the HP effect bar to the new HP ratio.
	/// </summary>
	public float _gaugeDelay = 1.3f;
	/// <summary>
	/// Last HP values drawn. RefreshHeroHP compares against them and skips redraws when nothing
	/// changed. Starting at 0 means the first nonzero report always redraws.
	/// </summary>
	public float _heroCurHp = 0;
	public float _heroMaxHP = 0;

	public float _asyncCurHp = 0;
	public float _asyncMaxHp = 0;

	public UIButton _btnPause;

	/// <summary>
	/// Setup draws the timer from this value, so a fresh HUD shows "000" unless it is changed
	/// before Setup runs.
	/// </summary>
	protected float _PVPTime = 0.0f;

	// ------------------------------------------------------------------------------------
	public static string GetDefaultName() {	return "UIAsyncPvpHud"; }
	// ------------------------------------------------------------------------------------
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	public override void OnInputBack()
	{
		Debug.LogError("edit function!");
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();		
		// Runs after the base close so the manager removes the container registered under this
		// instance's name.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIAsyncPvpHud Create()
	{
		UIAsyncPvpHud inst = UIContainerBase.Create<UIAsyncPvpHud>(
			GetDefaultName(),
			4683,
			false
			);

		// Setup reads the panel containers filled by SetChild, so it runs only after the base
		// Create has built the instance.
		inst.Setup();

		return inst;
	}

	protected override void SetChild()
	{
		base.SetChild();
		
		// ------------------------------------------------------
		_infoContainerArray = new InfoContainer[(int)InfoConatinerIdx.End];
		// The array index matches the enum value, so Hero is the left panel and AsyncHero the
		// right one.
		UnityEngine.Transform[] containerArray = new UnityEngine.Transform[(int)InfoConatinerIdx.End];
		containerArray[(int)InfoConatinerIdx.Hero] = transform.FindChild("_upperLeftContainer");
		SetAnchorPosition(containerArray[(int)InfoConatinerIdx.Hero], UIConstants.Anchor.Upper_Left);// 시점 재조정.
		containerArray[(int)InfoConatinerIdx.AsyncHero] = transform.FindChild("_upperRightContainer");
		SetAnchorPosition(containerArray[(int)InfoConatinerIdx.AsyncHero], UIConstants.Anchor.Upper_Right);// 시점 재조정.
		
		// ------------------------------------------------------
		for ( int idx = 0; idx < (int)InfoConatinerIdx.End; ++idx ) 
		{
			_infoContainerArray[idx] = new InfoContainer();
			
			_infoContainerArray[idx]._container = containerArray[idx];
			// Each lookup below searches under a component found earlier, so the child hierarchy
			// order matters. If _btnStateBg or a background sprite is missing, the dependent
			// lookups fail on a null transform.
			_infoContainerArray[idx]._btnStateBg = FindChildComponent<UIButton>(_infoContainerArray[idx]._container, "_btnStateBg");
			_infoContainerArray[idx]._imgPlayer = FindChildComponent<SimpleSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgPlayer");
			_infoContainerArray[idx]._imgLevelBg = FindChildComponent<PackedSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgLevelBg");
			_infoContainerArray[idx]._txtLevel = FindChildComponent<SpriteText>(_infoContainerArray[idx]._imgLevelBg.transform, "_txtLevel");
			_infoContainerArray[idx]._scrListBuff = FindChildComponent<UIScrollList>(_infoContainerArray[idx]._btnStateBg.transform, "_scrListBuff");
			_infoContainerArray[idx]._imgHpBg = FindChildComponent<PackedSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgHpBg");
			_infoContainerArray[idx]._barHp = FindChildComponent<UIProgressBar>(_infoContainerArray[idx]._imgHpBg.transform, "_barHp");
			_infoContainerArray[idx]._barEffect = FindChildComponent<UIProgressBar>(_infoContainerArray[idx]._imgHpBg.transform, "_barEffect");
			_infoContainerArray[idx]._imgMpBg = FindChildComponent<PackedSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgMpBg");
			_infoContainerArray[idx]._barMp = FindChildComponent<UIProgressBar>(_infoContainerArray[idx]._imgMpBg.transform, "_barMp");
			_infoContainerArray[idx]._imgFuryBg = FindChildComponent<PackedSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgFuryBg");
			_infoContainerArray[idx]._barFury = FindChildComponent<UIProgressBar>(_infoContainerArray[idx]._imgFuryBg.transform, "_barFury");
			_infoContainerArray[idx]._imgGsBg = FindChildComponent<PackedSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgGsBg");
			_infoContainerArray[idx]._txtGs = FindChildComponent<SpriteText>(_infoContainerArray[idx]._imgGsBg.transform, "_txtGs");
			_infoContainerArray[idx]._imgVIPBg = FindChildComponent<PackedSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgVIPBg");
			_infoContainerArray[idx]._txtVIP = FindChildComponent<SpriteText>(_infoContainerArray[idx]._imgVIPBg.transform, "_txtVIP");
			
			_infoContainerArray[idx]._imgNickBg = FindChildComponent<PackedSprite>(_infoContainerArray[idx]._btnStateBg.transform, "_imgNickBg");
			_infoContainerArray[idx]._txtNick = FindChildComponent<SpriteText>(_infoContainerArray[idx]._imgNickBg.transform, "_txtNick");
		}
		
		// ------------------------------------------------------
		_upperCenterContainer = transform.FindChild("_upperCenterContainer");
		_imgTimeBg = FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgTimeBg");
		_imgSecond1 = FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgSecond1");
		_imgSecond2 = FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgSecond2");
		_imgSecond3 = FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgSecond3");

		// The pause button is a child of the right-hand (remote) panel rather than the center
		// container. Only taps pass through the handler's filter.
		_btnPause = SetInputDelegate<UIButton>(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._container, "_btnPause", new EZInputDelegate(OnClickPause));
	}

	public void Setup()
	{
		// The containers were already anchored in SetChild, and this anchors them again together
		// with the center timer.
		SetAnchorPosition(_infoContainerArray[(int)InfoConatinerIdx.Hero]._container, UIConstants.Anchor.Upper_Left);
		SetAnchorPosition(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._container, UIConstants.Anchor.Upper_Right);
		
		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);

		SetTime(_PVPTime);
	}


	public void SetFromCharacterInfo(InfoConatinerIdx idx, CharacterInfo charInfo, int vipLevel)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		// Level threshold read from the data table. At or above it, the secondary level is shown
		// too.
		int bonusLimit = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));
		
		InfoContainer infoContainer = _infoContainerArray[(int)idx];
		infoContainer._txtNick.Text = charInfo._Name;
		// Example: with a threshold of 80, level 85 and secondary level 12, the text becomes
		// "[#FFFFFF]Lv. 85[#DE62F4](12)" and the level background plays animation "1". Below the
		// threshold it reads "[#FFFFFF]Lv. 70" with animation "0". "N0" inserts the culture's
		// digit grouping, so 1234 becomes "1,234" in en-US.
		sb.Append("[#FFFFFF]Lv. ");
		sb.Append(charInfo._Levels[0]._Value.ToString("N0"));
		if(charInfo._Levels[0]._Value >= bonusLimit )
		{
			sb.Append("[#DE62F4](");
			sb.Append(charInfo._Levels[1]._Value.ToString("N0"));
			sb.Append(")");
			infoContainer._imgLevelBg.PlayAnim("1");
		}
		else
		{
			infoContainer._imgLevelBg.PlayAnim("0");
		}
		infoContainer._txtLevel.Text = sb.ToString();
		sb.Length = 0;

		// The VIP label shows the VIP level the caller gives for this panel's player.
		infoContainer._txtVIP.Text = vipLevel.ToString();
		// The class's "prefab_key" selects the portrait. A value of zero or less clears the sprite
		// instead of loading one at 82x97.
		int iconIndex = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(charInfo._CharacterClassCode, "prefab_key");
		if(iconIndex > 0)
		{
			ChangeSimpleSprite(infoContainer._imgPlayer, iconIndex, 82,97);
		}
		else
		{
			ClearSimpleSprite(infoContainer._imgPlayer);	
		}
		infoContainer._txtGs.Text = charInfo._Gs._Value.ToString("N0");

		SetHSText(infoContainer._txtGs);

		_infoContainerArray[(int)idx]._barEffect.SetColor(_effectColor);
		// Resetting the glow here hides any glow left over from earlier HP changes when a panel is
		// reassigned.
		DisplayGlowEffect((int)idx, false);
	}

	/// <summary>
	/// Shrinks the text from size 24 to 20 once it is longer than 8 characters. For example,
	/// "1,234,567" has 9 characters, so it gets size 20. A null target is ignored.
	/// </summary>
	public void SetHSText(SpriteText target)
	{
		if(target == null) return;

		if(target.Text.Length > 8)
		{
			target.SetCharacterSize(20f);
		}
		else
		{
			target.SetCharacterSize(24f);	
		}
	}

	/// <summary>
	/// Showing creates the particle the first time, then activates and plays it. Hiding only
	/// deactivates an existing particle and never destroys it, so later shows reuse the same
	/// object.
	/// </summary>
	protected void DisplayGlowEffect(int index, bool isShow)
	{
		if(isShow == true)
		{
			if(_infoContainerArray[index]._particleGlow == null)
			{
				CreateGlowEffect(index);	
			}
			
			_infoContainerArray[index]._particleGlow.gameObject.SetActive(true);
			_infoContainerArray[index]._particleGlow.Play();
		}
		else
		{
			if(_infoContainerArray[index]._particleGlow != null)
			{
				_infoContainerArray[index]._particleGlow.gameObject.SetActive(false);
			}
		}
	}
	protected void CreateGlowEffect(int index)
	{
		if(_infoContainerArray[index]._particleGlow == null)
		{
			// Mirrors the panels. Index 0 offsets the particle to x = -4.1 and flips its x scale.
			// Index 1 offsets it to x = +4.1 and turns it 180° about y. Both sit at z = -40 under
			// the HP background.
			float xValue = (index == 0) ? 1f : -1f;
			_infoContainerArray[index]._particleGlow = UIContainerRoot.CreateChild<UIParticleController>(_infoContainerArray[index]._imgHpBg.transform, 567726, "UIModePVPHUDEffectGlow", new Vector3(xValue*-4.1f,0,-40));
			// Records the particle with the same resource key it was created from, in the base
			// class's particle map.
			_UnloadPathKeyParticle.Add(_infoContainerArray[index]._particleGlow, 567726);
			
			switch(index)
			{
			case 0:
				_infoContainerArray[index]._particleGlow.transform.localScale = new Vector3(-1,1,1);
				_infoContainerArray[index]._particleGlow.transform.localEulerAngles = new Vector3(0,0,0);
				break;
			case 1:
				_infoContainerArray[index]._particleGlow.transform.localScale = new Vector3(1,1,1);
				_infoContainerArray[index]._particleGlow.transform.localEulerAngles = new Vector3(0,-180, 0);
				break;
			}
		}
	}

	/// <summary>
	/// Splits the rounded time into hundreds, tens and units and plays each digit as an animation
	/// name. For example, 127.6 rounds to 128 and shows "1", "2", "8". Convert.ToInt32 rounds
	/// halves to even, so 2.5 shows "002". Above 999, the first sprite receives "10" or more.
	/// </summary>
	public void SetTime( float fTime )
	{
		_imgSecond1.PlayAnim((Convert.ToInt32(fTime)/100).ToString());
		_imgSecond2.PlayAnim(((Convert.ToInt32(fTime)/10)%10).ToString());
		_imgSecond3.PlayAnim((Convert.ToInt32(fTime)%10).ToString());

		_curTime = fTime;
	}

	public void RefreshHeroHP(float curHP, float maxHP)
	{
		// Redraws only when either value changed, so repeated identical reports do not restart the
		// trailing tween or the glow.
		if(_heroCurHp != curHP || _heroMaxHP != maxHP)
		{
			_heroCurHp = curHP;
			_heroMaxHP = maxHP;
			// The main bar jumps to the new ratio at once (if active). The effect bar then tweens
			// to the same ratio over _gaugeDelay, for example from 0.8 to 0.5 over 1.3 s, so the
			// lost portion is briefly visible.
			RefreshProgress(curHP, maxHP, _infoContainerArray[(int)InfoConatinerIdx.Hero]._barHp);
			
			// Killing the running tween first keeps two tweens from fighting over the effect bar's
			// Value when hits arrive quickly.
			HOTween.Kill(_infoContainerArray[(int)InfoConatinerIdx.Hero]._barEffect);
			Tweener tw = HOTween.To(_infoContainerArray[(int)InfoConatinerIdx.Hero]._barEffect, _gaugeDelay, new TweenParms().Prop("Value", curHP/maxHP));
			// The tween is stored in the base class's list, alongside the other tweens that class
			// tracks.
			_hotweenList.Add(tw);			
			// The glow is shown on every HP change, heals included, and stays on until
			// SetFromCharacterInfo hides it.
			DisplayGlowEffect((int)InfoConatinerIdx.Hero, true);
		}
	}
	
	public void RefreshRemoteHP(float curHP, float maxHP)
	{
		if(_asyncCurHp != curHP || _asyncMaxHp != maxHP)
		{
			_asyncCurHp = curHP;
			_asyncMaxHp = maxHP;
			RefreshProgress(curHP, maxHP, _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barHp);
			
			HOTween.Kill(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barEffect);
			Tweener tw = HOTween.To(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barEffect, _gaugeDelay, new TweenParms().Prop("Value", curHP/maxHP));
			_hotweenList.Add(tw);
			DisplayGlowEffect((int)InfoConatinerIdx.AsyncHero, true);
		}
	}
	
	/// <summary>
	/// Sets the MP bar directly, without change detection, a trailing bar or a glow.
	/// </summary>
	public void RefreshHeroMP(float curMP, float maxMP)
	{
		RefreshProgress(curMP, maxMP, _infoContainerArray[(int)InfoConatinerIdx.Hero]._barMp);
	}
	
	public void RefreshRemoteMP(float curMP, float maxMP)
	{
		RefreshProgress(curMP, maxMP, _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barMp);
	}

	/// <summary>
	/// Writes cur/max to the bar only when it exists and is active in the hierarchy. Otherwise the
	/// update is dropped, not deferred.
	/// </summary>
	private void RefreshProgress(float cur, float max, UIProgressBar progressBar)
	{
		if(progressBar != null && progressBar.gameObject.activeInHierarchy)
		{
			progressBar.Value = cur/max;
		}
	}
	
	/// <summary>
	/// If a slot with this buff code already exists, its count is refreshed and no duplicate is
	/// added. Otherwise a new slot is created in the hero list and filled.
	/// </summary>
	public void AddHeroBuff(int skillCode, int count)
	{
		for(int i = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.Count - 1; i >= 0; --i)
		{
			UIBuffSlotRoot slotRoot = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if(slotRoot != null && slotRoot._itemSlot._BuffCode == skillCode)
			{
				slotRoot._itemSlot.RefreshPassive(count);
				
				return;
			}
		}
		
		
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
		UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
		
		if(buffSlotRoot == null)
		{
			buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
			buffSlot = buffSlotRoot._itemSlot;
		}
		
		buffSlot.InsertItem(skillCode, count);
	}
	
	/// <summary>
	/// Same behavior as AddHeroBuff(skillCode, count), but applied to the remote panel's buff list.
	/// </summary>
	public void AddRemoteBuff(int skillCode, int count)
	{
		for(int i = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.Count - 1; i >= 0; --i)
		{
			UIBuffSlotRoot slotRoot = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if(slotRoot != null && slotRoot._itemSlot._BuffCode == skillCode)
			{
				slotRoot._itemSlot.RefreshPassive(count);
				
				return;
			}
		}
		
		
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff);
		UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
		
		if(buffSlotRoot == null)
		{
			buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff);
			buffSlot = buffSlotRoot._itemSlot;
		}
		
		buffSlot.InsertItem(skillCode, count);
	}
	
	/// <summary>
	/// Scans from the end and removes only the first matching slot it meets, so a duplicated code
	/// leaves its earlier copies in place.
	/// </summary>
	public void RemoveHeroBuff(int skillCode)
	{
		for(int i = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.Count - 1; i >= 0; --i)
		{
			UIBuffSlotRoot slotRoot = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if(slotRoot != null && slotRoot._itemSlot._BuffCode == skillCode)
			{
				_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.RemoveItem(i, true);
				
				return;
			}
		}
	}
	
	/// <summary>
	/// Same behavior as RemoveHeroBuff, for the remote panel: only the last matching slot is
	/// removed.
	/// </summary>
	public void RemoveRemoteBuff(int skillCode)
	{
		for(int i = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.Count - 1; i >= 0; --i)
		{
			UIBuffSlotRoot slotRoot = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if(slotRoot != null && slotRoot._itemSlot._BuffCode == skillCode)
			{
				_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.RemoveItem(i, true);
				
				return;
			}
		}
	}
	
	/// <summary>
	/// Unlike the count overload, this adds a new slot without checking for an existing one. The
	/// duration comes from the buff's "buff1_time" entry in the data table.
	/// </summary>
	public void AddHeroBuff(int buffCode)
	{
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
		UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
		
		if(buffSlotRoot == null)
		{
			buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
			buffSlot = buffSlotRoot._itemSlot;
		}
		
		buffSlot.InsertItem(buffCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "buff1_time"));
	}
	
	public void AddRemoteBuff(int buffCode)
	{
		// Unlike the hero timed overload, which uses Create, this inserts the new slot at position
		// 0 of the remote list.
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Insert(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff, 0);
		UIBuffSlotBase buffSlot = buffSlotRoot._itemSlot;
		
		if(buffSlotRoot == null)
		{
			buffSlotRoot = UIBuffSlotRoot.Insert(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff, 0);
			buffSlot = buffSlotRoot._itemSlot;
		}
		
		buffSlot.InsertItem(buffCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "buff1_time"));
	}
	
	/// <summary>
	/// Static entry point for code without a HUD reference. It does nothing when no container with
	/// the default name exists or when the container is a different type.
	/// </summary>
	public static void CallRefreshBuffSlot()
	{
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			UIAsyncPvpHud hud =	SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAsyncPvpHud;
			if(hud != null)
			{
				hud.RefreshBuffSlot(InfoConatinerIdx.Hero);
				hud.RefreshBuffSlot(InfoConatinerIdx.AsyncHero);
			}
		}
	}

	public void RefreshBuffSlot(InfoConatinerIdx index)
	{
		// Iterating from the last index down means that removing slot i does not shift the slots
		// still to be visited.
		for(int i = _infoContainerArray[(int)index]._scrListBuff.Count - 1; i >= 0; --i)
		{
			UIBuffSlotRoot slotRoot = _infoContainerArray[(int)index]._scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			// Removes every slot whose remaining-time flag is false.
			if(slotRoot != null && slotRoot._itemSlot._isRemainTime == false)
			{
				_infoContainerArray[(int)index]._scrListBuff.RemoveItem(i, true);
			}
		}
		
		// Repositions once after all removals so the remaining slots close the gaps.
		_infoContainerArray[(int)index]._scrListBuff.RepositionItems();
	}

	public void UpdateFever( float furyVal )
	{
		// Clamps the fury value to 0–100 and scales it to a bar ratio. For example, 42 gives 0.42,
		// while 150 and -5 give 1 and 0.
		_infoContainerArray[(int)InfoConatinerIdx.Hero]._barFury.Value = Mathf.Clamp( furyVal, 0, 100) / 100f;
	}

	public void UpdateRemoteFever( float furyVal )
	{
		_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barFury.Value = Mathf.Clamp( furyVal, 0, 100) / 100f;
	}

	protected void OnClickPause(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		// Drops every other pointer's target except this tap's before the pause request is sent.
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.select_basic);
		// The call passes false to the manager's pause check. Its handling is up to the manager.
		SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckPause(false);
	}
}
