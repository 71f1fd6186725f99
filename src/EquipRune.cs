/*
 * Places a rune shape on the socket grid, where socket indices divided by 3 give their line. Each
 * EquipRune copies the source rune's fields and adds a center socket, and its socket lists are the
 * shape's base layout shifted onto that center.
 */
using System.Collections.Generic;
public class EquipRune : Rune
{
    public EquipRune(Rune rune,int centerSocketIndex)
    {
        _Sequence = rune._Sequence;
        _Code = rune._Code;
        _Rank = rune._Rank;
        _OptionCode = rune._OptionCode;
        _ShapeType = rune._ShapeType;
        _Equip = rune._Equip;
        _Pos = rune._Pos;
        _CenterSocketIndex = centerSocketIndex;
    }

    public int _CenterSocketIndex { get; protected set; }

    new public List<int> GetSocketIndexList()
    {
       return base.GetSocketIndexList(_CenterSocketIndex / 3);
    }

    public List<int>  GetEquipSocketIndexList()
    {
        return GetEquipSocketIndexList(_CenterSocketIndex / 3);
    }

    public List<int> GetEquipSocketIndexList(int line)
    {
        int index = GetShapeCenterIndex();
        List<int> indexList = base.GetSocketIndexList(0);
        int centerLine = indexList[index] / 3;
        // Lines of the other parity use the alternative layout from GetSocketIndexList(1), so the
        // choice depends only on whether the center line and the requested line are both even or
        // both odd.
        List<int> equipSocketIndexList = (centerLine % 2 == line % 2) ? indexList : base.GetSocketIndexList(1);

        // The shift moves the shape's center entry onto _CenterSocketIndex. With a base list of 0,
        // 1, 3 whose center is entry 1, and a center socket of 7, the difference is 6 and the
        // result is 6, 7, 9.
        int moveIndexDif = _CenterSocketIndex - equipSocketIndexList[index];
        List<int> newIndexList = new List<int>();
        for (int i = 0; i < equipSocketIndexList.Count; i++)
        {
            newIndexList.Add(equipSocketIndexList[i] + moveIndexDif);
        }

        return newIndexList;
    }

    public List<int> GetEquipSocketIndexLineList()
    {
        List<int> lineList = new List<int>();
        List<int> indexList = GetEquipSocketIndexList();
        for (int i = 0; i < indexList.Count; i++)
        {
            lineList.Add(indexList[i] / 3);
        }
        return lineList;
    }
}
