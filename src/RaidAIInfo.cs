/*
 * Turns an eleven-element server array into AI character data. SetAICharInfo, which the
 * constructor also runs, reads fixed positions, builds a CharacterInfo and marks the record valid.
 * A null array or any other length only clears _IsValid and leaves the earlier fields as they
 * were.
 */
using System.Collections;

public class RaidAIInfo {

    public bool _IsValid;
    public int _UserSeq;
    public int _CharSeq;
    public int _Vip;              
    public CharacterInfo _AICharInfo;

    public RaidAIInfo(ArrayList aiCharInfoArray) {
        SetAICharInfo(aiCharInfoArray);
    }

    public void SetAICharInfo(ArrayList aiCharInfoArray) {
        if (null != aiCharInfoArray && aiCharInfoArray.Count == 11) {
            // Convert.ToInt32 throws on text it cannot parse, so bad content raises an exception
            // rather than clearing _IsValid.
            _UserSeq = System.Convert.ToInt32(aiCharInfoArray[0]);
            _CharSeq = System.Convert.ToInt32(aiCharInfoArray[1]);
            string nickname = System.Convert.ToString(aiCharInfoArray[2]);
            int lower = System.Convert.ToInt32(aiCharInfoArray[3]);
            int upper = System.Convert.ToInt32(aiCharInfoArray[4]);
            int upperLevel = System.Convert.ToInt32(aiCharInfoArray[5]);
            _Vip = System.Convert.ToInt32(aiCharInfoArray[7]);
            int charLevel = System.Convert.ToInt32(aiCharInfoArray[8]);
            _AICharInfo = new CharacterInfo(_CharSeq, lower, nickname, new int[] { upper, upperLevel }, new int[2], charLevel, 0, 0);
            _IsValid = true;
        } else {
            _IsValid = false;
        }
    }
}
