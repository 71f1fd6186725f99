/*
 * Builds a popup where the player types a name for a new hero of a given class code. Create first
 * destroys any popup already registered under the fixed name, then builds a new one, stores the
 * class code and opens it. SetChild clears the text field and wires both buttons. OK trims the
 * text and sends the creation request with the stored class code; cancel closes the popup, and
 * closing destroys the container.
 */
using UnityEngine;

/// <summary>
/// Name entry for a new hero: OK sends the creation request for the chosen class; the reply
/// (CharacterProtocol.ReceiveCreateCharacter) closes this popup.
/// </summary>
public class UICharacterNameCheck : UIContainerBase
{
    private UITextField _txtName;
    private UIButton _btnOk;
    private UIButton _btnCancel;

    private int _classCode;

    public static string GetDefaultName()
    {
        return "UICharacterNameCheck";
    }

    public static UICharacterNameCheck Create(int classCode)
    {
        // The earlier copy is destroyed first, so the new popup never exists alongside an older
        // one under the same fixed name.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
        }

        UICharacterNameCheck ui = UIContainerBase.Create<UICharacterNameCheck>(GetDefaultName(), 351065, false, null);
        // The class code is stored after creation and before Open; OnClickOk reads it when it
        // sends the request.
        ui._classCode = classCode;
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // Closing also destroys the container by name, so the next Create always builds a fresh
        // popup instead of reopening this one.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        base.SetChild();
        _txtName = FindChildComponent<UITextField>(transform, "_txtName");
        _txtName.Text = string.Empty;
        _btnOk = AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
        _btnCancel = AddInputDelegate<UIButton>(transform, "_btnCancel", OnClickCancel);
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            // Whitespace is trimmed first, so an entry of only spaces becomes empty and the tap
            // only plays the click action and sound. A real name is sent trimmed: "  Hero " goes
            // out as "Hero".
            string nickName = _txtName.Text.Trim();
            if (nickName.Length == 0)
            {
                return;
            }
            // The popup stays open after the request; this handler does not close it.
            ProtocolManager.Instance.characterProtocol.RequestCreateCharacter(_classCode, nickName);
        }
    }

    private void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_return);
            Close();
        }
    }
}
