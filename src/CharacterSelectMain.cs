/*
 * Loads the character select scene in three empty frame waits, each reporting progress, and
 * releases the CharacterSelector on cleanup.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelectMain : SceneMainBase
{
    protected override IEnumerator StartSceneLoading()
    {
        int totalStep = 3;
        int currentStep = 0;

        // Each step only waits for the end of a frame, so progress goes 1 of 3, 2 of 3, then 3 of
        // 3.
        yield return new WaitForEndOfFrame();
        LoadingProgress(totalStep, ++currentStep);

        yield return new WaitForEndOfFrame();
        LoadingProgress(totalStep, ++currentStep);

        yield return new WaitForEndOfFrame();
        LoadingProgress(totalStep, ++currentStep);

    }

    public override void Cleans()
    {
        SingletonGameObjectBase<CharacterSelector>.Instance.Release();
    }
}
