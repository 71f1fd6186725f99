using UnityEngine;

/// <summary>
/// Base of the floating combat numbers (damage, healing). A number either follows an object at an
/// offset or stays where it appeared; a linear number rises _linearHeight units over its life and
/// is destroyed when the life ends. _CurShowCount counts the numbers on screen.
/// </summary>
public abstract class UICtnCombatValueBase : UIContainerBase
{
    #region member class

    public enum UIType
    {
        Damage,
        NormalAtk,
        CriticalAtk,
        SkillAtk,
        CriticalSkill,
        Recovery
    }

    public enum MoveType
    {
        Linear,
        Animation
    }

    public enum PositionType
    {
        ObjectTrace,
        SpawnPosition
    }

    #endregion

    #region member variable

    /// <summary>
    /// Numbers now on screen; each scene sets it back to zero when it starts.
    /// </summary>
    public static int _CurShowCount = 0;

    protected Transform _defaultTrans;
    protected Transform _moveTrans;
    protected Transform _animationTrans;
    protected Transform _numParentTrans;
    protected SpriteText _txtCount;

    protected MoveType _moveType;
    protected PositionType _positionType;
    protected ObjectBase _object;
    protected Vector3? _offset;
    protected Vector3? _spawnPosition;

    protected float _lifeTime;
    protected float _elapsedTime;
    protected float _linearHeight = 100f;

    private bool _isCounted;

    #endregion

    #region override

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _defaultTrans = transform.Find("DefaultRoot");
        _moveTrans = _defaultTrans != null ? _defaultTrans.Find("MoveRoot") : null;
        _txtCount = FindChildComponent<SpriteText>(transform, "DefaultRoot/MoveRoot/Plane001/TxtCount");
        _numParentTrans = _moveTrans;
        SetParameter();
        Init();
    }

    protected override void DestroyContainerProccess()
    {
        if (_isCounted)
        {
            _isCounted = false;
            --_CurShowCount;
        }
    }

    #endregion

    #region virtual

    /// <summary>
    /// Sets the kind's own values (rise height ...) before the first Init.
    /// </summary>
    protected virtual void SetParameter()
    {
    }

    /// <summary>
    /// Readies the number and counts it as shown until it is destroyed.
    /// </summary>
    protected virtual void Init()
    {
        if (!_isCounted)
        {
            _isCounted = true;
            ++_CurShowCount;
        }
        _elapsedTime = 0f;
        _positionType = PositionType.SpawnPosition;
        _object = null;
        _offset = null;
        _spawnPosition = null;
    }

    public virtual void Setup(float lifeTime, ObjectBase obj, Vector3? offSet, Vector3? spawnPosition, int value, MoveType moveType, float pixelDelta, bool scale, bool shake)
    {
        _lifeTime = lifeTime;
        _moveType = moveType;

        if (obj != null && offSet.HasValue)
        {
            _object = obj;
            _offset = offSet;
            _positionType = PositionType.ObjectTrace;
        }
        else if (spawnPosition.HasValue)
        {
            _spawnPosition = spawnPosition;
            _positionType = PositionType.SpawnPosition;
        }

        SetAlphas(1f);
        SetupProcess(value, moveType, scale, shake);
    }

    protected virtual void SetupProcess(int value, MoveType moveType, bool scale, bool shake)
    {
        UpdatePosition();
        Setting(GetViewCount(value));
        Open();
    }

    /// <summary>
    /// Puts the number over its object (or its spawn point) in UI coordinates.
    /// </summary>
    protected virtual void UpdatePosition()
    {
        Vector3 worldPosition;
        if (_positionType == PositionType.ObjectTrace)
        {
            if (_object == null)
            {
                return;
            }
            worldPosition = _object.transform.position + _offset.Value;
        }
        else if (_spawnPosition.HasValue)
        {
            worldPosition = _spawnPosition.Value;
        }
        else
        {
            return;
        }

        transform.position = UIControlManager.PositionToUICoordinate(worldPosition, _UIConainerInfo._UILayer);
    }

    protected virtual void Setting(string value)
    {
        _txtCount.Text = value;
    }

    /// <summary>
    /// Linear numbers rise by _linearHeight over their life and go when it ends.
    /// </summary>
    protected virtual void LateUpdate()
    {
        UpdatePosition();
        if (_moveType != MoveType.Linear)
        {
            return;
        }

        _elapsedTime += Time.deltaTime;
        float rate = _lifeTime > 0f ? Mathf.Clamp01(_elapsedTime / _lifeTime) : 1f;
        if (_moveTrans != null)
        {
            _moveTrans.localPosition = new Vector3(0f, _linearHeight * rate, 0f);
        }
        SetAlphas(1f - rate);

        if (_elapsedTime >= _lifeTime)
        {
            DestroyCombatValue();
        }
    }

    #endregion

    #region protected

    protected string GetViewCount(int value)
    {
        return value.ToString();
    }

    protected void SetAlphas(float alpha)
    {
        if (_txtCount == null)
        {
            return;
        }
        Color color = _txtCount.Color;
        color.a = alpha;
        _txtCount.SetColor(color);
    }

    protected void DestroyCombatValue()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    #endregion
}
