/*
 * Drives one area tile on the world map: it binds the tile's sprites under a named child, keeps
 * the area code and unlock state, and shows, hides or fades the name label and lock overlay as the
 * map zooms in or out. The constructor or SetChild must run first, then Setup, since later calls
 * use _map, _areaCode and the bound sprites. Check decides the unlock state and creates the tile's
 * UIArea stage panel once; SetZoomState, SelectArea and ZoomOut only switch visuals. Hard-mode
 * lookups use the area code plus 100000, and taps are forwarded to the map's Zoom with this tile's
 * index.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class AreaContainer
{
	public SimpleSprite _imgBg;
	public Transform[] _subPoints;
	public UIButton _btnArea;
	
	protected PackedSprite _imgAreaTxtBg;
	protected PackedSprite _imgAreaSelect;
	protected SpriteText _txtAreaLv;
	protected SpriteText _txtAreaName;
	
	protected PackedSprite _imgLock;
	protected SimpleSprite _imgLockBg;
	
	private int _index;
	private int _areaCode;
	private UIWorldmap _map;
	public UIArea _area;
	private bool _isUnlocked = false;
	private bool _isZoomed = false;

	private int _normalPathKey = 0;
	private int _harPathKey = 0;
	private int _lockPathKey = 0;
	
	public AreaContainer(){}
	
	public AreaContainer(Transform parent,string name)
	{
		SetChild(parent,name);
	}
	
	/// <summary>
	/// Kills any running tween on the sprite first so a new fade never competes with an old one,
	/// then snaps to the start alpha and activates it. On completion a fade ending near zero alpha
	/// deactivates the object, and afterAction runs at most once. The tween joins the map's tween
	/// list only when a map is set.
	/// </summary>
	private void Fade(SpriteRoot spriteRoot,float duration,float start,float end,float delay = 0.0f, Action afterAction = null)
	{
		HOTween.Kill(spriteRoot);
		spriteRoot.SetColor(new Color(1.0f,1.0f,1.0f,start));
		spriteRoot.gameObject.SetActive(true);
		Tweener color = HOTween.To(spriteRoot, duration, (new TweenParms()).Prop("Color",new Color(1.0f,1.0f,1.0f,end))
		                 .Delay(delay).OnComplete((TweenDelegate.TweenCallback)delegate{ if(end < 0.01f){spriteRoot.gameObject.SetActive(false);} if(afterAction != null){afterAction();afterAction = null;}}));
		if(_map != null)
		{
			_map._hotweenList.Add(color);
		}
	}
	
	public void SetChild(Transform parent, string name)
	{
		// If the named child is missing, _imgBg keeps its current value and nothing else is bound.
		// The text and lock children are searched under _imgAreaTxtBg and _imgLockBg, so those two
		// must exist first.
		Transform trans = parent.FindChild(name);
		if(trans != null)
		{
			_imgBg = trans.GetComponent<SimpleSprite>();
		}
		if(_imgBg != null)
		{
			_subPoints = new Transform[2];
			_subPoints[0] = _imgBg.transform.FindChild(name+"-1");
			_subPoints[1] = _imgBg.transform.FindChild(name+"-2");
			
			_btnArea = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnArea", OnClickArea);
			
			_imgAreaTxtBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform,"_imgAreaTxtBg");
			_imgAreaSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_imgAreaTxtBg.transform,"_imgAreaSelect");
			_txtAreaLv = UIContainerRoot.FindChildComponent<SpriteText>(_imgAreaTxtBg.transform,"_txtAreaLv");
			_txtAreaName = UIContainerRoot.FindChildComponent<SpriteText>(_imgAreaTxtBg.transform,"_txtAreaName");
			_imgLockBg = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform,"_imgLockBg");
			_imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(_imgLockBg.transform,"_imgLock");
		}
	}
	
	public void Setup(int index, UIWorldmap map)
	{
		_index = index;
		// Area codes are consecutive from FirstAreaCode, so index 2 gives 600100003; the index
		// must also stay inside the nine-entry size arrays in Util.
		_areaCode = WorldMap.Util.FirstAreaCode + _index;
		_map = map;
		_area = null;

		_isUnlocked = false;
		_isZoomed = false;

		_imgAreaSelect.gameObject.SetActive(false);

		_lockPathKey = Constants.AreaTable.GetItconLockPathKey(_areaCode);

		_map.ChangeSimpleSprite(_imgLockBg, _lockPathKey, WorldMap.Util.AreaImgWidth[_index], WorldMap.Util.AreaImgHeight[_index], false , null, true);
	}
	
	private void SetLockImg(bool bActive)
	{
		_imgLock.gameObject.SetActive(bActive);
		_imgLockBg.gameObject.SetActive(bActive);
	}
	
	/// <summary>
	/// The button is disabled whenever the label is hidden, so a tile with no label takes no taps;
	/// showing it also refreshes the text.
	/// </summary>
	private void SetShowText(bool bActive)
	{
		_btnArea.controlIsEnabled = bActive;
		_imgAreaTxtBg.gameObject.SetActive(bActive);

		if(bActive){SetAreaTxt();};
	}
	
	public void SetArea(bool bActive = true)
	{
		if(_area != null)
		{
			_area.gameObject.SetActive(bActive);
		}
	}
	
	public void Refresh()
	{
		if(_area != null)
		{
			_area.Refresh();
		}
	}
	
	protected void OnClickArea(ref POINTER_INFO ptr)
    {
		// Only a tap zooms; other pointers are detargeted first, and the map is told which tile by
		// index.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound (UIConstants.UISound.button_basic, 1.0f, false);
			_map.Zoom(_index);
		}
	}
	
	public int GetAreaCode()
	{
		return _areaCode;
	}

	public void SetZoomState(bool isZoomed, bool isHardMode)
	{
		_isZoomed = isZoomed;
		_imgAreaSelect.gameObject.SetActive(false);
		SetArea(false);

		bool bShowTxt = false;
		bool isLock = false;
		// While zoomed, alphas are reset to full so that after SelectArea faded them to zero, the
		// next ZoomOut fade starts from a known colour; text and lock stay hidden here.
		if(_isZoomed)
		{
			_imgAreaTxtBg.SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
			
			_imgLock.SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
			_imgLockBg.SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
		}
		else
		{
			// Outside zoom the label shows only if the map enables the area's code, and the lock
			// shows only for an enabled but not unlocked area; a disabled area shows neither.
			int areaCode = _areaCode + (_map._isHardMode?100000:0);
			if(_map.GetEnableArea(areaCode) == true)
			{
				bShowTxt = true;
				
				isLock = _isUnlocked == true? false : true;
			}
		}
		SetShowText(bShowTxt);
		SetLockImg(isLock);
	}
	
	public void SetAreaTxt()
	{
		int nextAreaCode = _areaCode + (_map._isHardMode ? 100000:0);
		int m_level = Constants.AreaTable.GetCharacterLevelMin(nextAreaCode);
		
		StringBuilder builder = new StringBuilder();
		builder.Append("Lv. ");
		builder.Append(m_level);
		builder.Append(" ~ ");
		builder.Append(Constants.AreaTable.GetCharacterLevelMax(nextAreaCode));
		
		_txtAreaLv.Text = builder.ToString();
		_txtAreaName.Text = LocalizationUtil.FindName( nextAreaCode );
		
		// The level range turns red when the hero's first level is below the minimum, e.g. minimum
		// 20 and hero level 15.
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null
		   && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < m_level)
		{			
			_txtAreaLv.SetColor(new Color(0.9f, 0.05f, 0.05f));
		}
		else
		{
			_txtAreaLv.SetColor(new Color(1.0f, 1.0f, 1.0f));
		}
	}
	
	public void SelectArea(bool isMovement)
	{
		if(_map != null)
		{
			if(isMovement)
			{
				// Fades run 0.8 × 0.55 = 0.44 s after a 0.11 s delay; the lock overlay fades only
				// when the area is locked.
				Fade(_imgAreaSelect, WorldMap.Util.ZoomDuration*0.8f,1.0f,0.0f,WorldMap.Util.ZoomDuration*0.8f*0.25f);
				Fade(_imgAreaTxtBg, WorldMap.Util.ZoomDuration*0.8f,1.0f,0.0f,WorldMap.Util.ZoomDuration*0.8f*0.25f);
				if(!_isUnlocked)
				{
					Fade(_imgLock,WorldMap.Util.ZoomDuration*0.8f,1.0f,0.0f,WorldMap.Util.ZoomDuration*0.8f*0.25f);
					Fade(_imgLockBg,WorldMap.Util.ZoomDuration*0.8f,1.0f,0.0f,WorldMap.Util.ZoomDuration*0.8f*0.25f);
				}
			}
			else
			{
				SetLockImg(false);
				SetShowText(false);
			}
		}
	}
	
	public void SetModeArea(bool isHardMode, int maxArea)
	{
		Check(isHardMode, maxArea);
		if(_area != null)
		{
			// The area panel is activated just for SetMode and hidden again afterwards.
			SetArea();
			_area.SetMode(isHardMode);
			SetArea(false);
		}
	}
	
	public void Check(bool isHardMode, int maxArea)
	{
		// An area counts as unlocked only if its mode-adjusted code is in the data table and not
		// above maxArea; the UIArea is created once, scaled like the stage container and kept
		// hidden, and the lock image follows the result in both branches.
		if(_areaCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_areaCode + (isHardMode?100000:0)))
		{
			int areaCode = _areaCode + (isHardMode? 100000 : 0 );
			_isUnlocked = areaCode <= maxArea ? true : false;
			if(_area == null && _map != null)
			{
				Transform trans = _map.GetStageContainer();
				_area = UIArea.Create(trans, _areaCode);
				_area.transform.localScale = trans.localScale;
				SetArea(false);
			}
		}
		else
		{
			_isUnlocked = false;
		}
		SetLockImg(!_isUnlocked);
	}
	
	public void MovePrevious()
	{
		if(_area != null)
		{
			// Only x changes: 0 for the previous slot, the area's width for the next one; y and z
			// are kept.
			_area.transform.localPosition = new Vector3(0, _area.transform.localPosition.y, _area.transform.localPosition.z);
		}
	}
	
	public void MoveNext()
	{
		if(_area != null)
		{
			_area.transform.localPosition = new Vector3(_area.GetAreaWidth(), _area.transform.localPosition.y, _area.transform.localPosition.z);
		}
	}
	
	public void ZoomOut(bool isHardMode)
	{
		SetZoomState(false, isHardMode);
		// The map's ChangeAreaMode runs only when the label fade-in finishes.
		Fade(_imgAreaTxtBg, WorldMap.Util.ZoomDuration*0.8f,0.0f,1.0f,WorldMap.Util.ZoomDuration*0.8f*0.25f, 
		     delegate{_map.ChangeAreaMode();});
		if(!_isUnlocked)
		{
			Fade(_imgLock, WorldMap.Util.ZoomDuration*0.8f,0.0f,1.0f,WorldMap.Util.ZoomDuration*0.8f*0.25f);
			Fade(_imgLockBg, WorldMap.Util.ZoomDuration*0.8f,0.0f,1.0f,WorldMap.Util.ZoomDuration*0.8f*0.25f);
		}
	}

	public void ChangeAreaImage(bool isHardMode)
	{
		// Path keys are looked up once and cached, with zero meaning not yet looked up, so a key
		// of zero is looked up again on every call.
		if(_normalPathKey == 0)
		{
			_normalPathKey = Constants.AreaTable.GetIconPathKey(_areaCode);
		}

		if(_harPathKey == 0)
		{
			_harPathKey = Constants.AreaTable.GetIconPathKey(_areaCode + 100000);
		}
	
		_map.ChangeSimpleSprite(_imgBg, isHardMode? _harPathKey:_normalPathKey, WorldMap.Util.AreaImgWidth[_index],WorldMap.Util.AreaImgHeight[_index], false, null, true);
	}
}
