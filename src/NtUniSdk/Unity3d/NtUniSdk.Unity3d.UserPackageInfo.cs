/*
 * Message envelope holding a length, a message type and a user info string, converted into a
 * three-key LitJson object.
 */
using LitJson;
namespace NtUniSdk.Unity3d
{
    
    
    public class UserPackageInfo
    {
        
        public int len;
        
        public ushort msg_type;
        
        public string uinfo;
        public UserPackageInfo()
        {
        }
        
        public JsonData ToJsonData()
        {
            JsonData data = new JsonData();
            data[("len")] = this.len;
            // The unsigned 16-bit type is written as an int number.
            data[("msg_type")] = ((int)(this.msg_type));
            data[("uinfo")] = this.uinfo;
            return data;
        }
    }
}
