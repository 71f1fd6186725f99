using System.Collections;
using UnityEngine;

/// <summary>
/// Main component of a level: on Start it runs the level's StartSceneLoading. The level counts as
/// loaded (_loadingComplete) once it reports its last loading step through LoadingProgress.
/// </summary>
public abstract class SceneMainBase : MonoBehaviour
{
    public bool _loadingComplete { get; protected set; }

    protected abstract IEnumerator StartSceneLoading();

    protected void Start()
    {
        _loadingComplete = false;
        StartCoroutine(StartSceneLoading());
    }

    protected void LoadingProgress(int totalStep, int currentStep)
    {
        _loadingComplete = (totalStep <= currentStep);
    }

    /// <summary>
    /// Frees what the level made; called by its scene state when the scene is left.
    /// </summary>
    public virtual void Cleans()
    {
    }
}
