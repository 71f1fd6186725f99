/*
 * Builds one selectable row of a UIMoveDungeon dungeon list. Create loads the prefab and calls
 * Setup. Setup uses the child references cached in Awake, places the row by index, and fills its
 * texts, area icon, colours and lock overlay from data-table lookups on the move code. On release
 * the row plays a sound and passes its index to the parent's SetSelectImage, which decides the
 * highlight; the row's own SetSelectImage only toggles its highlight sprite.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class UIBtnMoveDungeon : UIContainerRoot
{
    protected UIButton _btnDungeon = null;

    protected SimpleSprite _imgArea = null;
    protected PackedSprite _imgSelect = null;
    protected PackedSprite _imgDisable = null;
    protected SpriteText _txtArea = null;
    protected SpriteText _txtName = null;

    /// <summary>
    /// Rows are stacked downward from this Y: local Y = _startPosY - index * _deltaPosY, so index 0
    /// sits at 95 and index 2 at 95 - 130 = -35.
    /// </summary>
    protected float _startPosY = 95;
    protected float _deltaPosY = 65;

    /// <summary>
    /// Starts as the move code, but for the codes listed in Setup's switch it is replaced by a
    /// mapped code, so it can differ from the code passed to Setup.
    /// </summary>
    public int _areaCode = 0;
    public bool _isSelected = false;
    public bool _isLocked = false;

    protected int _index = 0;

    protected UIMoveDungeon _parent;

    public static string GetDefaultName()
    {
        return "UIBtnMoveDungeon";
    }

	public static UIBtnMoveDungeon Create(int index, int moveCode, bool isLocked, UIMoveDungeon parent, Transform target)
	{
		GameObject _result = (SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351023) as GameObject);
		UIBtnMoveDungeon _res = _result.GetComponent<UIBtnMoveDungeon>();
		_res.Setup(index, moveCode, isLocked, parent, target);
		
		return _res;
	}
	
	// Unity Event
	void Awake()
	{
		SetChild();
	}
	
	protected void SetChild()
	{
		_btnDungeon = AddInputDelegate<UIButton>(transform, "_btnDungeon", OnClickDungeon);
		_imgArea = FindChildComponent<SimpleSprite>(_btnDungeon.transform, "_imgArea");
		_imgSelect = FindChildComponent<PackedSprite>(_btnDungeon.transform, "_imgSelect");
		_imgDisable = FindChildComponent<PackedSprite>(_btnDungeon.transform, "_imgDisable");
		_txtArea = FindChildComponent<SpriteText>(_btnDungeon.transform, "_txtArea");
		_txtName = FindChildComponent<SpriteText>(_btnDungeon.transform, "_txtName");
	}
	
	// Public
	public void Setup(int index, int moveCode, bool isLocked, UIMoveDungeon parent, Transform target)
	{
		_index = index;
		_parent = parent;
		
		// set transform
		transform.parent = target;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition = new Vector3(0f, _startPosY - index * _deltaPosY, -10f);
		
		_areaCode = moveCode;
		_isLocked = isLocked;		
		_imgDisable.gameObject.SetActive(isLocked);		
		SetSelectImage(false);

		bool hasImage = false;
		// Codes inside 830110001..830110059 skip every lookup, so their texts stay as the prefab
		// left them and the area image is hidden at the end.
		if (moveCode < 830110001 || moveCode > 830110059)
		{
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(moveCode, "area_code") == true)
			{
				int nextAreaCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(moveCode, "area_code");
				if (nextAreaCode > 0)
				{
					_txtArea.Text = LocalizationUtil.FindDescription(moveCode);
					_txtName.Text = LocalizationUtil.FindName(moveCode);				
					hasImage = true;
					_imgArea.gameObject.SetActive(true);

					int moveAreaIcon = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(nextAreaCode, "direct_move_icon_key");
					if (moveAreaIcon > 0)
					{
						ChangeSimpleSprite(_imgArea, moveAreaIcon, 279, 56);
					}
					else
					{
						ClearSimpleSprite(_imgArea);
					}
					
					if (_isLocked)
					{
						_txtArea.SetColor(new Color((float)0xFF / 0xFF, (float)0x4A / 0xFF, (float)0x4A / 0xFF));
						_txtName.SetColor(new Color((float)0xFF / 0xFF, (float)0x4A / 0xFF, (float)0x4A / 0xFF));
					}
					else
					{
						String zoneCode = nextAreaCode.ToString();
						// Picks the area text colour by the fourth decimal digit of the area code,
						// e.g. 1231 gives "1" and the first colour, 1232 gives "2" and the second;
						// codes shorter than four digits make Substring throw.
						if (zoneCode.Substring(3, 1) == "1")
						{
							_txtArea.SetColor(new Color((float)0xFF / 0xFF, (float)0xEC / 0xFF, (float)0x4A / 0xFF));
						}
						else
						{
							_txtArea.SetColor(new Color((float)0xFF / 0xFF, (float)0x81 / 0xFF, (float)0x4A / 0xFF));
						}
						
						_txtName.SetColor(new Color((float)0xFF / 0xFF, (float)0xFF / 0xFF, (float)0xFF / 0xFF));
					}
				}
			}
			else
			{
				// Without an area_code entry the row becomes a plain text entry: the name is
				// hidden and the row is forced unlocked whatever the caller passed.
				_txtArea.Text = LocalizationUtil.GetMent(moveCode);
				_txtName.gameObject.SetActive( false );
				_isLocked = false;		
				_imgDisable.gameObject.SetActive(_isLocked);		
								
	
				switch (moveCode)
				{
				case 920206005: { _areaCode = 830110021; } break;
				case 920206006: { _areaCode = 830110059; } break;
				case 920206007: { _areaCode = 830110046; } break;
				case 920206008: { _areaCode = 830110022; } break;
				case 920206009: { _areaCode = 830110037; } break;
				}
			}
		}

		if (hasImage == false)
		{
			_imgArea.gameObject.SetActive(false);
		}
	}
	
	public void SetSelectImage(bool isSelected)
	{
		_isSelected = isSelected;
		_imgSelect.gameObject.SetActive(isSelected);
	}
	
	// Input Ev
	protected void OnClickDungeon(ref POINTER_INFO ptr)
	{
		// up
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			PlayUISound (UIConstants.UISound.select_basic);
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			_parent.SetSelectImage(_index);
		}
	}
}
