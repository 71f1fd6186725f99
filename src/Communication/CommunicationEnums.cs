/*
 * The ArrayIdx enums name slots in positional arrays for act data, model info and item data. Each
 * ends with end, which equals its slot count: 5, 8 and 4. CommunicationType and StampType are
 * plain codes.
 */
namespace Communication
{
    public enum ActArrayIdx
    {
        stamp = 0,
        characterSeq,
        positionData,
        lookData,
        state,
        end,
    }

    public enum ActModelInformArrayIdx
    {
        userSeq = 0,
        characterSeq,
        nick,
        classCode,
        level,
        vip,
        weaponForgeLevel,
        itemData,
        end,
    }

    public enum ActModelItemDataArrayIdx
    {
        body = 0,
        head,
        weapon,
        subweapon,
        end,
    }

    public enum CommunicationType
    {
        None = 0,
        Chat,
        Act,
        ChattingAndAct,
    }

    public enum StampType
    {
        Chat = 0,
        Act,
        End,
    }
}
