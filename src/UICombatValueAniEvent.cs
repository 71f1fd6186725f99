using UnityEngine;

/// <summary>
/// Sits on the animated part of a combat number and hands the clip's events to the number.
/// </summary>
public class UICombatValueAniEvent : MonoBehaviour
{
    private UICtnNormalAtkValue _owner;

    public void Init(UICtnNormalAtkValue owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// Animation event: the number starts fading out.
    /// </summary>
    public void StartAlphaFadeOut(string str)
    {
        if (_owner != null)
        {
            _owner.StartAlphaFadeOut(str);
        }
    }
}
