using System.Collections.Generic;

/// <summary>
/// Shows the hero's popups (level up, chapter reward, chapter intro) one at a time: the next waits
/// until the one shown reports its end, and the waiting ones come by kind in PopupType's order.
/// </summary>
public class PopupManager : SingletonGameObjectBase<PopupManager>
{
    private List<PopupInfo> _waitList = new List<PopupInfo>();

    public PopupState _State { get; private set; }

    public void AddPopupInfo(PopupInfo info)
    {
        if (info == null)
        {
            return;
        }

        int index = _waitList.Count;
        while (index > 0 && _waitList[index - 1]._Type > info._Type)
        {
            index--;
        }
        _waitList.Insert(index, info);
    }

    /// <summary>
    /// The popup shown is gone; the next may come.
    /// </summary>
    public void PopupShowEnd()
    {
        _State = PopupState.Wait;
    }

    /// <summary>
    /// Called by the hero each frame: shows the next popup when none is shown.
    /// </summary>
    public void Update()
    {
        if (_State != PopupState.Wait || _waitList.Count == 0)
        {
            return;
        }

        PopupInfo info = _waitList[0];
        // The level-up popup waits for a scene that shows it (not the field, not while loading).
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (info._Type == PopupType.Levelup && (hero == null || !hero.IsShowLevelUpPopup()))
        {
            return;
        }
        // The chapter popups wait for the world map (StageManager's own checks).
        StageManager stage = SingletonGameObjectBase<StageManager>.Instance;
        if ((info._Type == PopupType.ChapterReward && !stage.IsShowChapterRewardPopup()) || (info._Type == PopupType.ChapterIntro && !stage.IsShowChapterStartPopup()))
        {
            return;
        }
        _waitList.RemoveAt(0);
        _State = PopupState.Play;
        if (info._ShowAction != null)
        {
            info._ShowAction();
        }
    }
}
