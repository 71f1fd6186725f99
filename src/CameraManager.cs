using UnityEngine;

/// <summary>
/// 카메라 관련 매니저
/// </summary>
public class CameraManager : SingletonBase<CameraManager>
{
    #region 변수

    #region 카메라
    /// <summary>
    /// 메인 카메라
    /// </summary>
    public MainCameraController _mainCamera;
    /// <summary>
    /// UI 카메라
    /// </summary>
    public UICameraController _uiCamera;

    /// <summary>
    /// 카메라 컨트롤러
    /// </summary>
    protected GameObject _cameraController;
    #endregion

    #region 가상 해상도에 대한 변수
    /// <summary>
    /// 기준 해상도
    /// </summary>
    public Vector2 _StandardResolution { get; protected set; }
    /// <summary>
    /// 해상도에 대한 비율
    /// </summary>
    public Vector2 _ResolutionRatio { get; protected set; }
    #endregion

    #endregion

    #region 초기화 함수
    /// <summary>
    /// 생성자
    /// </summary>
    private CameraManager()
    {
        // Initialization runs when the singleton is constructed, so Camera.main and the resource
        // manager have to be usable by the time the instance is first accessed.
        Initialize();
    }
    /// <summary>
    /// 초기화 함수
    /// </summary>
    public void Initialize()
    {
        // Main Camera 초기화
        if (Camera.main != null)
        {
            // 이전 Camera Controller를 해제
            if (_cameraController != null)
            {
                // The previous controller object is destroyed before a new one is made, so
                // Initialize can be called again without leaving a stray MainCameraController in
                // the scene.
                UnityEngine.Object.Destroy(_cameraController);
                _cameraController = null;
            }

            // 새로 생성하고 초기화
            GameObject cameraController = new GameObject("MainCameraController");
            _mainCamera = cameraController.AddComponent<MainCameraController>();
            _cameraController = cameraController;

            // 기준 해상도 설정
            _StandardResolution = new Vector2(1280, 800);

            // 기준 해상도에 대한 비율을 계산
            _ResolutionRatio = new Vector2(
                _StandardResolution.x / SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth,
                _StandardResolution.y / SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight);
        }

        // UI Camera 초기화
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name == "UICamera")
            {
                _uiCamera = camera.GetComponent<UICameraController>();
                break;
            }
        }

        // 만약 없다면 생성해준다.
        if (_uiCamera == null)
        {
            // No camera named "UICamera" was found, so it is loaded from a resource. If loading
            // fails, _uiCamera stays null.
            GameObject uiCameraObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(350000, null, true) as GameObject;
            if (uiCameraObject == null)
            {
                return;
            }

            // The loaded object is renamed so that the name search above finds it on the next
            // Initialize call.
            uiCameraObject.name = "UICamera";
            _uiCamera = uiCameraObject.GetComponent<UICameraController>();
        }
    }
    /// <summary>
    /// 클리어
    /// 레퍼런스를 해제하고 null 상태로 만듬 다른 Scene에 이동할 때 호출 할 것.
    /// </summary>
    public void Clear()
    {
        // This only drops the references. The controller GameObject held in _cameraController is
        // kept, and the next Initialize destroys it.
        _mainCamera = null;
        _uiCamera = null;
    }
    #endregion
}
