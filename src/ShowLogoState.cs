/*
 * An intro state that loads each logo key in turn, keeps it for two seconds of frame time,
 * destroys it and loads the next, then switches the intro to ShowIntro. Enter must run first,
 * because it resets the index and loads the first logo that Update then times.
 */
using UnityEngine;

/// <summary>
/// Shows the company logos one after another, each for a fixed time, then the intro screen.
/// </summary>
public class ShowLogoState : IntroStateBase
{
    private static readonly int[] _logoPathKeys = { 351074, 351079 };
    private const float _showTime = 2f;

    private int _logoIndex;
    private float _elapsedTime;
    private GameObject _logo;

    public ShowLogoState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _logoIndex = 0;
        ShowLogo();
    }

    public override void Update()
    {
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime < _showTime)
        {
            return;
        }
        HideLogo();
        ++_logoIndex;
        if (_logoIndex < _logoPathKeys.Length)
        {
            ShowLogo();
        }
        else
        {
            _owner.ChangeState(IntroMain.IntroStep.ShowIntro);
        }
    }

    public override void Leave()
    {
        HideLogo();
    }

    private void ShowLogo()
    {
        // The timer restarts for each logo, so time past the limit is dropped; with two keys the
        // logos last about four seconds in all.
        _elapsedTime = 0f;
        _logo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_logoPathKeys[_logoIndex], null, true) as GameObject;
    }

    private void HideLogo()
    {
        // HideLogo clears _logo after destroying it, so a later Leave, when the last logo is
        // already gone, does nothing.
        if (_logo != null)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_logo);
            _logo = null;
        }
    }
}
