/*
 * Name tag variant that also shows a bracketed guild name and a guild emblem under the player's
 * nickname. Create returns null when there is no parent. Otherwise it builds a container named
 * after the nickname and runs the guild Setup, which fills in the base tag, opens it and adds it
 * to the shared sort list. Finally Create registers the tag by nickname with the village
 * controller, but only when that controller is a MyVillageController.
 */
using UnityEngine;

public class UISquareGuildPlayerName : UISquarePlayerNameBase
{
    public static string GetDefaultName()
    {
        return "UISquareGuildPlayerName";
    }

    public static UISquareGuildPlayerName Create(string nick, int[] level, Color color, Transform parent, string guildName, int emblemCode)
    {
        if (parent == null)
        {
            return null;
        }

        UISquareGuildPlayerName instance = Create<UISquareGuildPlayerName>(GetDefaultName() + nick, 351249);
        instance.Setup(nick, level, color, parent, guildName, emblemCode);

        // With any other controller type the tag is still created and sorted, but it is not
        // registered by nickname.
        VillageManager.MyVillageController controller = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
        if (controller != null)
        {
            controller.AddNick(nick, instance);
        }

        return instance;
    }

    //=========================================================================

    protected SimpleSprite _imgEmblem;
    protected SpriteText _txtGuildName;

    private string _guildName;
    private int _emblemCode;

    protected override void SetChild()
    {
        base.SetChild();

        _imgEmblem = FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgEmblem");
        _txtGuildName = FindChildComponent<SpriteText>(_imgBg.transform, "_txtGuildName");
    }

    /// <summary>
    /// The guild fields are stored before the base Setup, and the guild label is filled after it;
    /// the container is opened before it is added to the sort list.
    /// </summary>
    public void Setup(string nick, int[] level, Color color, Transform parent, string guildName, int emblemCode)
    {
        _guildName = guildName;
        _emblemCode = emblemCode;
        Setup(nick, level, color, parent);

        // A guild name G is shown as [G].
        _txtGuildName.Text = '[' + _guildName + ']';

        // The emblem sprite is replaced only when the emblem code exists in the data table.
        // Otherwise it keeps its current image.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(emblemCode))
        {
            int imageKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(emblemCode, "icon_img_key");
            // The emblem icon is drawn at 50 by 50.
            ChangeSimpleSprite(_imgEmblem, imageKey, 50, 50);
        }

        Open();

        AddSortUIOrController();
    }
}
