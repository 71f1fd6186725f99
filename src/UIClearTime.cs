using UnityEngine;

/// <summary>
/// The stage's play time on the HUD, counted up from when it is created.
/// </summary>
public class UIClearTime : UIContainerBase
{
    protected SpriteText _txtTime;

    public float _elapsedTime;

    public static string GetDefaultName()
    {
        return "UIClearTime";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtTime = FindChildComponent<SpriteText>(transform, "_txtTime");
    }

    void Update()
    {
        _elapsedTime += Time.deltaTime;
        int seconds = (int)_elapsedTime;
        _txtTime.Text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
