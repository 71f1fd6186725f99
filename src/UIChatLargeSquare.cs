using UnityEngine;

/// <summary>
/// The square tab of the large chat window: a line goes out on the square's channel, and comes
/// back to every client in it (the sender too) through the channel chat notice.
/// </summary>
public class UIChatLargeSquare : UIChatLargeBase
{
    public static string GetDefaultName()
    {
        return "UIChatLargeSquare";
    }

    public static UIChatLargeSquare Create(Transform parent)
    {
        UIChatLargeSquare ptr = Create<UIChatLargeSquare>(GetDefaultName(), 351072, false, null);

        ptr.Setup(parent);

        return ptr;
    }

    protected override void OnClickEnter()
    {
        if (false == string.IsNullOrEmpty(_txtFieldInput.Text) && _txtFieldInput.Text != _emptyMessage)
        {
            Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
            string heroName = hero == null ? string.Empty : hero._Info._Name;
            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestChannelChat(heroName, WordFilterManager.Instance.Replace(_txtFieldInput.Text));
        }

        base.OnClickEnter();
    }
}
