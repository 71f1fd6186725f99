/*
 * Draws an HP bar above a StageObjectBase and keeps it over the object on screen. Every frame,
 * LateUpdate converts the object's position, raised by the offset and the object's height, into UI
 * coordinates. Refresh sets the fill to CurrentHp / MaxHp when called, and the name label is
 * cleared and hidden.
 */
using UnityEngine;

public class UICtnHpBarDefenseObject : UIContainerBase
{
	private StageObjectBase _obj;

	private Vector3 _offSet;

	private UIProgressBar _uiProgressBar;

	private PackedSprite _uiPackedSpriteProgressBarBg;

	private SpriteText _uiTextName;

	public static string GetDefaultName()
	{
		return "UICtnHpBarDefenseObject";
	}

	/// <summary>
	/// Returns null for a missing object; the container name appends the object's unique code.
	/// </summary>
	public static UICtnHpBarDefenseObject Create(StageObjectBase obj, Vector3 offSet, float ratio)
	{
		if (null == obj)
		{
			return null;
		}
		string strName = GetDefaultName() + obj._UniqueCode;
		UICtnHpBarDefenseObject uICtnHpBarDefenseObject = UIContainerBase.Create<UICtnHpBarDefenseObject>(strName, 351090, false, null);
		uICtnHpBarDefenseObject.Setup(obj, offSet, ratio);
		return uICtnHpBarDefenseObject;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		_uiPackedSpriteProgressBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "UIPackedSpriteEnemyNotOutline");
		_uiTextName = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_uiTextName");
		_uiTextName.Text = string.Empty;
		_uiTextName.gameObject.SetActive(false);
		_uiProgressBar = UIContainerRoot.FindChildComponent<UIProgressBar>(_uiPackedSpriteProgressBarBg.transform, "UIProgressBarEnemyNotOutline");
	}

	/// <summary>
	/// ratio scales the bar background uniformly, along with the bar nested under it.
	/// </summary>
	public void Setup(StageObjectBase obj, Vector3 offSet, float ratio)
	{
		_obj = obj;
		_offSet = offSet;
		Refresh();
		UpdatePosition();
		_uiPackedSpriteProgressBarBg.transform.localScale = Vector3.one * ratio;
	}

	private void LateUpdate()
	{
		UpdatePosition();
	}

	/// <summary>
	/// Adds _obj._Height to the offset's y so the bar sits above the object; with a null object the
	/// bar stays where it is.
	/// </summary>
	private void UpdatePosition()
	{
		if (!(null == _obj))
		{
			Vector3 vector = _offSet;
			vector.y += _obj._Height;
			Vector3 position = UIControlManager.PositionToUICoordinate(_obj.transform.position + vector, _UIConainerInfo._UILayer);
			transform.position = position;
		}
	}

	public override void Refresh()
	{
		if (!(null == _obj))
		{
			if (!IsVisible)
			{
				IsVisible = true;
			}
			_uiProgressBar.Value = _obj._CurrentHp / _obj._MaxHp;
		}
	}
}
