/*
 * Shows an edge-of-screen arrow for one monster while that monster is near the player but outside
 * the visible UI area. Create gives each marker a unique container name and calls Setup, which
 * caches screen half-extents and starts a looping bob tween on the arrow. The caller calls
 * UpdatePosition to show or hide the arrow and to rotate and clamp it toward the target;
 * CheckUpdate reports whether either position moved since then. LateUpdate drops the target once
 * the hero's enemy tracker no longer holds it.
 */
using UnityEngine;
using System.IO;

///<summary>
/// Does floating characters taget
///</summary>
public class UIOffscreenEnemyMarker : UIContainerBase
{
	protected PackedSprite _imgArrow;

	protected string _markerName = string.Empty;
	protected MonsterRootBase _target = null;
	protected Transform _player = null;
	protected float _halfWidth = 0;
	protected float _halfHeight = 0;
	protected float _bottomOffset = 0;

	/// <summary>
	/// Frame of the last tracker check in LateUpdate; Setup resets it to 0 so the first LateUpdate
	/// after Setup checks at once.
	/// </summary>
	protected int _lastCheckFrameCount = 0;
	/// <summary>
	/// Positions cached by UpdatePosition and compared by CheckUpdate.
	/// </summary>
	protected Vector3 _lastTargetPosition = Vector3.zero;
	protected Vector3 _lastPlayerPosition = Vector3.zero;

	public UIOffscreenEnemyMarker() {}

	static public string GetDefaultName()
	{
		return "UIOffscreenEnemyMarker";
	}

	static public UIOffscreenEnemyMarker Create(MonsterRootBase target, Transform player)
	{
		// The random suffix gives each marker its own container name, so several markers can exist
		// at once and Destroy removes only this one.
		string name = GetDefaultName() + "_" + Path.GetRandomFileName();

		UIOffscreenEnemyMarker ret = UIContainerBase.Create<UIOffscreenEnemyMarker>(name, UIConstants.UIID.UIOffscreenEnemyMarker);

		ret.Setup(name, target, player);

		return ret;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	void LateUpdate()
	{
		// Checks at most once every 11 frames. With _lastCheckFrameCount 100, the next check runs
		// at frame 111.
		if (_target != null && ((Time.frameCount - _lastCheckFrameCount) > 10))
		{	// prevent zombies exist
			_lastCheckFrameCount = Time.frameCount;
			// If the hero has no tracker, the target is kept as is.
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker != null
				&& SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker.IsTargetExist(_target) == false)
			{
				SetVisible(false);
				// With _target cleared, UpdatePosition does nothing and the arrow stays hidden.
				_target = null;
			}
		}
	}

	protected override void SetChild()
	{
		base.SetChild();
		_imgArrow = FindChildComponent<PackedSprite>(transform, "_imgArrow");
	}

	public void Setup(string name, MonsterRootBase target, Transform player)
	{
		_markerName = name;
		_target = target;
		_player = player;
		_lastCheckFrameCount = 0;

		// Half-extents are used because UI coordinates here are centred: the visible range is
		// -_halfWidth..+_halfWidth.
		_halfWidth = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth * 0.5f;
		_halfHeight = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
		// Scales a 20-unit margin by screen height. If the screen is twice _standardScreenHeight,
		// the bottom margin becomes 40.
		_bottomOffset = 20f * (SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / _standardScreenHeight);

		SetVisible(false);

		// Moves the arrow's local Y to -15 and back over 0.3 s, looping forever in yoyo mode. It
		// is kept in _hotweenList with the container's other tweens.
		var hotween = Holoville.HOTween.HOTween.To(_imgArrow.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition",
				new Holoville.HOTween.Plugins.PlugVector3Y(-15f, false)).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
		_hotweenList.Add(hotween);
	}

	public void Destroy()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_markerName);
	}

	public bool IsVisible()
	{
		if (_imgArrow != null)
		{
			return _imgArrow.gameObject.activeInHierarchy;
		}
		return false;
	}

	public void SetVisible(bool isVisible)
	{
		if (_imgArrow != null)
		{
			_imgArrow.gameObject.SetActive(isVisible);
		}
	}

	public bool CheckUpdate()
	{
		// Dereferences _target and _player, so call it only while a target is set.
		return ((_lastTargetPosition != _target.transform.position) || (_lastPlayerPosition != _player.position));
	}

	public void UpdatePosition()
	{
		if (_target != null)
		{	// nullcheck for delayed update
			_lastTargetPosition = _target.transform.position;
			_lastPlayerPosition = _player.position;
			var sqrDistance = (_lastTargetPosition - _lastPlayerPosition).sqrMagnitude;
			// Squared distance limits correspond to a distance of about 0.077 to 0.4 world units.
			// Targets closer or farther than that hide the marker.
			if (sqrDistance > 0.006f && sqrDistance < 0.16f)
			{
				var screenPos = UIControlManager.PositionToUICoordinate(_lastTargetPosition, _UIConainerInfo._UILayer);
				// The arrow shows only when the converted point lies outside the centred screen
				// rectangle.
				if (screenPos.x < -_halfWidth || screenPos.x > _halfWidth || screenPos.y < -_halfHeight || screenPos.y > _halfHeight)
				{
					CalculatePosition(screenPos);
					SetVisible(true);
				}
				else
				{
					SetVisible(false);
				}
			}
			else
			{
				SetVisible(false);
			}
		}
	}

	void CalculatePosition(Vector3 screenPosition)
	{
		var angle = 0f;
		// Subtracting 90° turns the +Y axis toward the target. A target straight to the right (y
		// 0, x > 0) gives 0° − 90° = −90°.
		angle = Mathf.Atan2(screenPosition.y, screenPosition.x) * Mathf.Rad2Deg - 90f;
		transform.eulerAngles = new Vector3(0f, 0f, angle);

		screenPosition.x = Mathf.Clamp(screenPosition.x, -_halfWidth, _halfWidth);
		// The lower bound is raised by _bottomOffset, so the arrow never sits flush on the bottom
		// edge.
		screenPosition.y = Mathf.Clamp(screenPosition.y, -_halfHeight + _bottomOffset , _halfHeight);

		transform.position = screenPosition;
	}
}
