/// <summary>
/// A scene of the SceneManager: entering it builds its loading steps (InitSteps) and each Update
/// runs them, moving the loading screen along. When the last step has finished, the loading screen
/// is filled and the SceneManager is told that the scene has loaded.
/// </summary>
public abstract class SceneStateBase : State<UnityEngine.Object>
{
    public StepController _stepController;
    protected UICtnLoadingScene3 _uiCtnLoadingScene;
    private bool _isLoadComplete;

    public abstract void InitSteps();

    public override void Enter()
    {
        _isLoadComplete = false;
        // A fresh controller until InitSteps builds the scene's own: what InitSteps loads (the
        // loading screen's picture) may ask SceneManager whether the scene has loaded.
        _stepController = new StepController();
        InitSteps();
    }

    public override void Update()
    {
        if (_isLoadComplete || _stepController == null)
        {
            return;
        }
        _stepController.Update();
        if (_uiCtnLoadingScene != null && 0 < _stepController._StepCount)
        {
            _uiCtnLoadingScene.SetProgress((float)_stepController._CurrentStep / _stepController._StepCount);
        }
        if (_stepController._IsComplete)
        {
            _isLoadComplete = true;
            // A step may itself have moved on to another scene; that scene reports its own load.
            SceneManager sceneManager = SingletonGameObjectBase<SceneManager>.Instance;
            if (sceneManager._CurrentScene == this)
            {
                sceneManager.SceneLoadComplete(sceneManager._CurrentSceneType);
            }
        }
    }
}
