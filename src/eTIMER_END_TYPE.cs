using UnityEngine;

public enum eTIMER_END_TYPE
{
    /// <summary>
    /// Nothing is 0 and is the default end behaviour.
    /// </summary>
    Nothing,        //Timer만 사라짐 (기획변경으로 인한 닉네임 색만 Red->White)
    Stage_Fail,
    Link_Achieve,   //협동 보너스 배율(기획변경으로 인한 배율 존재 No, 버프 증발만 처리)
}
