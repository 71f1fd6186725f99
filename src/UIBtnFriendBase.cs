/*
 * Provides a base container for friend list panels. SetChild caches the shared child widgets by
 * name: background, scroll list with empty-list text, friend count box, page arrows with page
 * text, divider line and tip. The page arrow handlers and Refresh are empty here; subclasses can
 * override them, using _pageNum and _maxPage as shared paging state. Setting _isRefresh defers a
 * Refresh until the next time the object is enabled.
 */
using UnityEngine;

public class UIBtnFriendBase : UIContainerRoot {

    //===================================================================
    //      <<                  UIHierarchy                  >>      |
    // Root                                                           |
    // - _btnBg         (/FriendFollow 참조)                               |
    // -- _btnFriendCountBg         (/FriendFollow 참조)                   |
    //===================================================================
    protected BTButton _btnBg;                                  // UIHierarchy | Root->_btnBg
    protected UIScrollList _scrList;                            // UIHierarchy | Root->_btnBg->_scrList
    protected SpriteText _txtEmptyList;                         // UIHierarchy | Root->_btnBg->_scrList->_txtEmptyList

    protected BTButton _btnFriendCountBg;                       // UIHierarchy | Root->_btnBg->_btnFriendCountBg
    protected SpriteText _txtFriend;                            // UIHierarchy | Root->_btnBg->_btnFriendCountBg->_txtFriend
    protected SpriteText _txtFriendValue;                       // UIHierarchy | Root->_btnBg->_btnFriendCountBg->_txtFriendValue

    protected PackedSprite _imgPageBg;                          // UIHierarchy | Root->_btnBg->_imgPageBg
    protected UIButton _btnLeft;                                // UIHierarchy | Root->_btnBg->_imgPageBg->_btnLeft
    protected UIButton _btnRight;                               // UIHierarchy | Root->_btnBg->_imgPageBg->_btnRight
    protected SpriteText _txtPage;                              // UIHierarchy | Root->_btnBg->_imgPageBg->_txtPage

    protected PackedSprite _imgLine;                            // UIHierarchy | Root->_btnBg->_imgLine
    protected SpriteText _txtTip;                               // UIHierarchy | Root->_btnBg->_txtTip

    /// <summary>
    /// Pages count from 1.
    /// </summary>
    protected int _pageNum = 1;
    protected int _maxPage;
    protected Transform _target;
    protected UIFriend _parent;
    protected int _remainCount;
    public bool _isRefresh = false;

    /// <summary>
    /// Virtual, so subclasses can extend it; an override of SetChild still runs from here.
    /// </summary>
    protected virtual void Awake()
    {
        SetChild();
    }

    protected virtual void SetChild()
    {
        _btnBg = FindChildComponent<BTButton>(this.transform, "_btnBg");
        _scrList = FindChildComponent<UIScrollList>(_btnBg.transform, "_scrList");
        _txtEmptyList = FindChildComponent<SpriteText>(_scrList.transform, "_txtEmptyList");

        _btnFriendCountBg = FindChildComponent<BTButton>(_btnBg.transform, "_btnFriendCountBg");
        _txtFriend = FindChildComponent<SpriteText>(_btnFriendCountBg.transform, "_txtFriend");
        _txtFriendValue = FindChildComponent<SpriteText>(_btnFriendCountBg.transform, "_txtFriendValue");

        _imgPageBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgPageBg");
        // Arrow taps go to the virtual handlers, so a subclass override receives them without
        // registering again.
        _btnLeft = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickLeft);
        _btnRight = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickRight);
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");

        _imgLine = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgLine");
        _txtTip = FindChildComponent<SpriteText>(_btnBg.transform, "_txtTip");
    }

    protected virtual void OnClickLeft(ref POINTER_INFO ptr)
    {
    }

    protected virtual void OnClickRight(ref POINTER_INFO ptr)
    {
    }

    public override void Refresh()
    {
        
    }

    /// <summary>
    /// Runs the deferred refresh once when the object becomes active. The flag is then cleared, so
    /// a later enable refreshes only if the flag is set again.
    /// </summary>
    protected void OnEnable()
    {
        if( _isRefresh )
        {
            Refresh();
            _isRefresh = false;
        }
    }
}
