/*
 * Plain player name tag with no guild details. Create returns null when there is no parent, builds
 * a container named after the nickname, fills in the tag, opens it, adds it to the shared sort
 * list, and registers it by nickname when the village controller is a MyVillageController.
 */
using UnityEngine;

public class UISquarePlayerName : UISquarePlayerNameBase
{
    public static string GetDefaultName()
    {
        return "UISquarePlayerName";
    }

    public static UISquarePlayerName Create(string nick, int[] level, Color color, Transform parent)
    {
        if (parent == null)
        {
            return null;
        }

        // The literal prefix matches GetDefaultName, so each nickname maps to its own container
        // name.
        UISquarePlayerName instance = Create<UISquarePlayerName>("UISquarePlayerName" + nick, 351182);
        instance.Setup(nick, level, color, parent);

        VillageManager.MyVillageController controller = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
        if (controller != null)
        {
            controller.AddNick(nick, instance);
        }

        return instance;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public void Setup(string nick, int[] level, Color color, Transform parent)
    {
        base.Setup(nick, level, color, parent);

        Open();

        // AddSortUIOrController runs after Open, so the tag is already open when the sort list
        // first receives it.
        AddSortUIOrController();
    }

    public void RefreshLevel(int[] level)
    {
        // Public entry point for other classes; the protected base method rebuilds both the name
        // label and the level label.
        base.RefreshLevel(level);
    }
}
