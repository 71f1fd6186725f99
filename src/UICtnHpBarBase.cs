using UnityEngine;

/// <summary>
/// Health bar over an actor: follows the actor on screen each frame and fills by current over
/// max hp. A bar that is not fixed-visible starts hidden, shows again when Refresh reads a new hp
/// and hides when the actor dies.
/// </summary>
public abstract class UICtnHpBarBase : UIContainerBase
{
    protected Actor _actor;
    protected UIProgressBar _uiProgressBar;
    protected PackedSprite _uiPackedSpriteProgressBarBg;
    protected Vector3 _offSet;
    /// <summary>
    /// Set by SetFixedVisible: the bar stays shown whatever the actor's hp.
    /// </summary>
    protected bool _isFixedVisible = false;

    protected override void _Awake()
    {
        _UIConainerInfo._UILayer = UIConstants.UILayer.HUD;
        SetFixedVisible();
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected virtual void SetFixedVisible()
    {
    }

    /// <summary>
    /// Shows a fixed-visible bar, hides the others until the actor is hurt.
    /// </summary>
    protected void SetVisibleOption()
    {
        IsVisible = _isFixedVisible;
    }

    public virtual void Setup(Actor actor, Vector3 offSet)
    {
        _actor = actor;
        _offSet = offSet;
        SetVisibleOption();
        Refresh();
        UpdatePosition();
    }

    public virtual void Setup(Actor actor, Vector3 offSet, float ratio)
    {
        Setup(actor, offSet);
    }

    public void Hide()
    {
        IsVisible = false;
    }

    public override void Refresh()
    {
        if (null == _actor || _uiProgressBar == null)
        {
            return;
        }

        // A change of hp shows a hidden bar again, unless the HUD is hidden.
        if (!IsVisible && SingletonGameObjectBase<UIControlManager>.Instance._IsVisibleHUD)
        {
            IsVisible = true;
        }
        _uiProgressBar.Value = _actor._CurrentHp / _actor._MaxHp;
    }

    protected virtual void LateUpdate()
    {
        if (null == _actor)
        {
            return;
        }

        if (!_isFixedVisible && _actor._IsDie)
        {
            Hide();
            return;
        }

        UpdatePosition();
    }

    /// <summary>
    /// Puts the bar over the actor: the world point at offset above it, in this bar's UI layer.
    /// </summary>
    protected void UpdatePosition()
    {
        if (null == _actor)
        {
            return;
        }

        Vector3 offSet = _offSet;
        offSet.y += _actor._Height;
        transform.position = UIControlManager.PositionToUICoordinate(_actor.transform.position + offSet, _UIConainerInfo._UILayer);
    }
}
