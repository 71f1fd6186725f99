using System.Collections.Generic;

namespace Constants.Networks
{
    public class ProtocolUtil
    {
        /// <summary>
        /// Returns the reply's data field, or null after logging errorLog when the reply has none.
        /// </summary>
        public static Dictionary<string, object> GetProtocolDataField(Dictionary<string, object> receivedData, string errorLog)
        {
            Dictionary<string, object> dataField = null;
            if (receivedData.ContainsKey(ProtocolKey.DataField))
            {
                dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            }
            if (dataField == null)
            {
                UnityEngine.Debug.LogError(errorLog);
            }
            return dataField;
        }
    }
}
