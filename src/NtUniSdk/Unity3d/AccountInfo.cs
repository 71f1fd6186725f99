using System.Collections.Generic;
using LitJson;

namespace NtUniSdk.Unity3d
{
    /// <summary>
    /// An SDK account (a friend, an invitee or the player's own) as the SDK reports it in JSON.
    /// </summary>
    public class AccountInfo
    {
        private JsonData _data;

        public static AccountInfo fromJsonData(JsonData data)
        {
            AccountInfo info = new AccountInfo();
            info._data = data;
            return info;
        }

        public static List<AccountInfo> ListFromJsonData(JsonData data)
        {
            List<AccountInfo> list = new List<AccountInfo>();
            if (data != null && data.IsArray)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(fromJsonData(data[i]));
                }
            }
            return list;
        }

        public JsonData toJsonData()
        {
            return _data ?? new JsonData();
        }
    }
}
