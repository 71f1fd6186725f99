using UnityEngine;

/// <summary>
/// The hero's controls: which inputs are allowed now (move, skills, pet), the move stick and the
/// movement it gives in the camera's ground plane, the skill bar and the interaction button, taps
/// and swipes on the screen, the attack and skill buttons, and the window in which an attack
/// input continues the combo.
/// </summary>
public class InputController : SingletonGameObjectBase<InputController>
{
    public AllowInputType _allowInputType = AllowInputType.All;

    public UISkillBar SkillBar;

    /// <summary>
    /// Set by a swipe; the skill it started clears it when it ends.
    /// </summary>
    public bool _IsSwipeInput = false;

    /// <summary>
    /// True while an attack input now continues the combo.
    /// </summary>
    public bool _IsInputAllow { get; private set; }

    /// <summary>
    /// True while the combo window is being timed.
    /// </summary>
    public bool _IsInputAllowCheckOn { get; private set; }

    private Player _player;
    private UICtnMoveController _moveController;
    private UIInterectionObject _uiInterection;

    private Vector3 _spaceForward = Vector3.forward;
    private Vector3 _spaceRight = Vector3.right;

    private float _checkElapsed;
    private float _allowStartTime;
    private float _allowEndTime;
    private bool _isCheckPaused;

    private bool IsAllowed(AllowInputType type)
    {
        return ((int)_allowInputType & (int)type) != 0;
    }

    public void SetAllowedInput(AllowInputType allowInputType)
    {
        _allowInputType = allowInputType;
    }

    public void SetPlayer(Player player)
    {
        _player = player;
    }

    #region Move
    public void CreateMoveController()
    {
        if (_moveController == null)
        {
            _moveController = UICtnMoveController.Create();
        }
    }

    public void DestroyMoveController()
    {
        if (_moveController != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UICtnMoveController.GetDefaultName());
            _moveController = null;
        }
    }

    /// <summary>
    /// Takes the main camera's facing, flattened onto the ground, as the forward of the stick.
    /// </summary>
    public void SetMovementSpace()
    {
        Camera camera = CameraCamera();
        if (camera == null)
        {
            return;
        }

        Vector3 forward = camera.transform.forward;
        forward.y = 0f;
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = camera.transform.up;
            forward.y = 0f;
        }
        _spaceForward = forward.normalized;
        _spaceRight = Vector3.Cross(Vector3.up, _spaceForward).normalized;
    }

    /// <summary>
    /// The stick's push as a direction on the ground (zero while moving is not allowed); its
    /// length is how far the stick is pushed, up to 1.
    /// </summary>
    public Vector3 GetMovementDirection()
    {
        if (_moveController == null || !IsAllowed(AllowInputType.Move))
        {
            return Vector3.zero;
        }

        Vector2 delta = _moveController._JoystickMoveDelta;
        Vector3 direction = _spaceRight * delta.x + _spaceForward * delta.y;
        return direction.sqrMagnitude > 1f ? direction.normalized : direction;
    }

    private static Camera CameraCamera()
    {
        CameraManager cameraManager = SingletonBase<CameraManager>.Instance;
        if (cameraManager._mainCamera != null && cameraManager._mainCamera._camera != null)
        {
            return cameraManager._mainCamera._camera;
        }
        return Camera.main;
    }

    /// <summary>
    /// The ground point under a screen point: where the camera's ray meets the hero's height.
    /// </summary>
    private bool ScreenToGround(Vector2 screenPoint, out Vector3 point)
    {
        point = Vector3.zero;
        Camera camera = CameraCamera();
        if (camera == null || _player == null)
        {
            return false;
        }

        Ray ray = camera.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));
        Plane ground = new Plane(Vector3.up, _player.transform.position);
        float distance;
        if (!ground.Raycast(ray, out distance))
        {
            return false;
        }
        point = ray.GetPoint(distance);
        return true;
    }

    /// <summary>
    /// A tap on the ground sends the hero walking there.
    /// </summary>
    public void UpdateScreenTouchMove(TouchInfo touch)
    {
        if (!IsAllowed(AllowInputType.Move) || _player == null)
        {
            return;
        }

        Vector3 point;
        if (ScreenToGround(touch._currentPosition, out point))
        {
            _player.OnMessage(this, new TouchMoveEvent(point, TouchMoveType.Position));
        }
    }

    /// <summary>
    /// A swipe turns the hero towards where the finger went.
    /// </summary>
    public void UpdateScreenTouchSwipe(TouchInfo touch)
    {
        if (!IsAllowed(AllowInputType.Move) || _player == null)
        {
            return;
        }

        Vector2 moved = touch._movedPosition;
        Vector3 direction = _spaceRight * moved.x + _spaceForward * moved.y;
        if (direction.sqrMagnitude < 0.0001f)
        {
            return;
        }

        _IsSwipeInput = true;
        _player.transform.LookAt(_player.transform.position + direction.normalized * 0.01f);
    }
    #endregion

    #region Buttons
    /// <summary>
    /// Makes the skill bar: the attack button and the hero's equipped skills in their slots.
    /// </summary>
    public void CreateInputButtons()
    {
        if (SkillBar == null)
        {
            SkillBar = UISkillBar.Create();
        }
        if (SkillBar == null)
        {
            return;
        }

        SkillBar.Setup();
        SkillBar.SetSkillSlot(0, Constants.IMKeyDefaultAction.punch);
        System.Collections.Generic.List<int> skillCodes = SingletonBase<CharacterSkillManager>.Instance.GetEquipSkillCodeList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        for (int i = 0; i < skillCodes.Count; i++)
        {
            SkillBar.SetSkillSlot(i + 1, skillCodes[i]);
        }
    }

    public void DestroySkillBar()
    {
        if (SkillBar != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISkillBar.GetDefaultName());
            SkillBar = null;
        }
    }

    /// <summary>
    /// An attack or skill button: the hero gets the action when skills are allowed.
    /// </summary>
    public void InputAction(int actionCode)
    {
        if (!IsAllowed(AllowInputType.Skill) || _player == null)
        {
            return;
        }
        _player.OnMessage(this, new InputActionEvnet(actionCode));
    }

    /// <summary>
    /// True when the pet may be called now.
    /// </summary>
    public bool SpawnPet(int petSeq)
    {
        return IsAllowed(AllowInputType.Pet) && _player != null && !_player._IsDie;
    }

    public void CreateUIInterection()
    {
        if (_uiInterection == null)
        {
            _uiInterection = UIInterectionObject.Create();
        }
    }

    public void DestroyUIInterection()
    {
        if (_uiInterection != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIInterectionObject.GetDefaultName());
            _uiInterection = null;
        }
    }

    /// <summary>
    /// Turns the interaction button off (nothing to deal with).
    /// </summary>
    public void DisableUIInterectionObject()
    {
        if (_uiInterection != null)
        {
            _uiInterection.DisableActionButton();
        }
    }
    #endregion

    #region Combo window
    /// <summary>
    /// Times the combo window: attack input continues the combo from startTime to endTime seconds
    /// after this call.
    /// </summary>
    public void StartInputAllowCheck(float startTime, float endTime)
    {
        _checkElapsed = 0f;
        _allowStartTime = startTime;
        _allowEndTime = endTime;
        _isCheckPaused = false;
        _IsInputAllowCheckOn = true;
        _IsInputAllow = startTime <= 0f && endTime > 0f;
    }

    /// <summary>
    /// Holds the window's clock while the attack animation stands still (a hit freeze).
    /// </summary>
    public void StopInputCheck()
    {
        _isCheckPaused = true;
    }

    public void ResumeInputCheck()
    {
        _isCheckPaused = false;
    }

    private void Update()
    {
        if (!_IsInputAllowCheckOn || _isCheckPaused)
        {
            return;
        }

        _checkElapsed += Time.deltaTime;
        _IsInputAllow = _checkElapsed >= _allowStartTime && _checkElapsed <= _allowEndTime;
        if (_checkElapsed > _allowEndTime)
        {
            _IsInputAllowCheckOn = false;
        }
    }
    #endregion
}
