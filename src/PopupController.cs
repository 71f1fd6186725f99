/*
 * Popup play states and popup kinds, each numbered from 0.
 */
using UnityEngine;
using UnityEngine.UI;


public enum PopupState
{
    Wait,
    Play,
}

public enum PopupType
{
    Levelup,
    ChapterReward,
    ChapterIntro,
}
