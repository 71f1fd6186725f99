/*
 * Holds the logged-in user's SDK fields and flattens them into a LitJson object. Some values are
 * written under two keys: app_channel also as channel_name, ip also as ip4, and sessionid also as
 * token. Keys with no source field get an empty string.
 */
using LitJson;
namespace NtUniSdk.Unity3d
{
    
    
    public class UserInfo
    {
        
        public string login_channel;
        
        public string app_channel;
        
        public string platform;
        
        public string ip;
        
        public string username;
        
        public string udid;
        
        public string sessionid;
        
        public string sdk_version;
        
        public string device_id;
        public UserInfo()
        {
        }
        
        public JsonData ToJsonData()
        {
            JsonData data = new JsonData();
            data[("login_channel")] = this.login_channel;
            data[("app_channel")] = this.app_channel;
            data[("channel_name")] = this.app_channel;
            data[("platform")] = this.platform;
            data[("ip")] = this.ip;
            data[("ip4")] = this.ip;
            data[("ip6")] = string.Empty;
            data[("token")] = this.sessionid;
            data[("channel_gameid")] = string.Empty;
            // userid is always the fixed literal text shown here, not a field value.
            data[("userid")] = "userId";
            data[("anoymous")] = string.Empty;
            data[("username")] = this.username;
            data[("udid")] = this.udid;
            data[("sessionid")] = this.sessionid;
            data[("sdk_version")] = this.sdk_version;
            // Read from the ClientInfo singleton when ToJsonData runs, so that instance must exist
            // by then.
            data[("client_version")] = SingletonGameObjectBase<ClientInfo>.Instance._Version;
            data[("device_id")] = this.device_id;
            data[("os_name")] = string.Empty;
            data[("os_ver")] = string.Empty;
            data[("mac_addr")] = string.Empty;
            data[("device_model")] = string.Empty;
            return data;
        }
    }
}
