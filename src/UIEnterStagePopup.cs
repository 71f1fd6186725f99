/*
 * An upper-center popup that shows a stage name over a fixed background image. Init reads the name
 * from an EnterStagePopupInfo and destroys the popup when the info is missing or of another type.
 */
using Constants;
public class UIEnterStagePopup : UIUppercenterPopupBase
{
    private SpriteText _uiSpriteStageName;
    private SimpleSprite _uiSimpleSpriteBg;
    
    protected override void SetChild()
    {
        _container = transform.Find("Container");
        _uiSpriteStageName = UIContainerRoot.FindChildComponent<SpriteText>(_container, "UISpriteTextStageName");
        _uiSimpleSpriteBg = UIContainerRoot.FindChildComponent<SimpleSprite>(_container, "UISimpleSpriteBg");
    }

    protected override void _Start()
    {
        // The background sprite key and its 818 by 177 size are fixed here, not taken from the
        // popup info.
        ChangeSimpleSprite(_uiSimpleSpriteBg, 150051, 818, 177); 
    }

    protected override void Init()
    {
        // A null info or another info type makes this cast null, so the container is destroyed
        // before any text is set.
        EnterStagePopupInfo popupInfo = _popupInfo as EnterStagePopupInfo;

        if (popupInfo == null)
        {
            SingletonGameObjectBase<global::UIControlManager>.Instance.DestroyUIContainer(_name, null);
            return;
        }
        
        _uiSpriteStageName.Text = popupInfo._StageName;
    }
}
