using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The boss entrance banner: Show slides it in, ShowName / ShowPropName show the boss's (or the
/// prop's) name, Hide takes it away. Each step plays for a while (IsPlay is true meanwhile) and then
/// runs its callback; the directions wait on IsPlay between steps.
/// </summary>
public class UIBossDirection : UIContainerBase
{
    private const float _showTime = 1f;
    private const float _nameTime = 2f;
    private const float _hideTime = 0.5f;

    protected SpriteText _txtName;

    /// <summary>
    /// The boss the banner is built around; null for a banner without one.
    /// </summary>
    public ObjectBase _target;

    /// <summary>
    /// Camera prefab of the boss raid entrance; empty outside boss raids.
    /// </summary>
    public string _cameraPrefabName = string.Empty;

    private bool _isPlay;

    public bool IsPlay
    {
        get
        {
            return _isPlay;
        }
    }

    public static string GetDefaultName()
    {
        return "UIBossDirection";
    }

    public static UIBossDirection Create(ObjectBase target = null)
    {
        UIBossDirection ui = Create<UIBossDirection>(GetDefaultName(), 351060, false);
        ui._target = target;
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtName = FindChildComponent<SpriteText>(transform, "_txtName");
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Show(Action complete)
    {
        Open();
        _txtName.Text = string.Empty;
        Play(_showTime, complete);
    }

    public void ShowName(int objectCode, Action complete)
    {
        _txtName.Text = LocalizationUtil.GetName(objectCode);
        Play(_nameTime, complete);
    }

    public void ShowPropName(int objectCode, Action complete)
    {
        ShowName(objectCode, complete);
    }

    public void Hide(Action complete)
    {
        Play(_hideTime, () =>
        {
            Close();
            if (complete != null)
            {
                complete();
            }
        });
    }

    /// <summary>
    /// The boss raid entrance: the banner comes up with the boss's name at once.
    /// </summary>
    public void BossRaidShow(string cameraPrefabName)
    {
        _cameraPrefabName = cameraPrefabName;
        Open();
        _txtName.Text = _target != null ? LocalizationUtil.GetName(_target._ObjectCode) : string.Empty;
        Play(_showTime + _nameTime, null);
    }

    public void BossRaidHide(Action complete)
    {
        Hide(complete);
    }

    private void Play(float seconds, Action complete)
    {
        _isPlay = true;
        StartCoroutine(PlayFor(seconds, complete));
    }

    private IEnumerator PlayFor(float seconds, Action complete)
    {
        yield return new WaitForSeconds(seconds);
        _isPlay = false;
        if (complete != null)
        {
            complete();
        }
    }
}
