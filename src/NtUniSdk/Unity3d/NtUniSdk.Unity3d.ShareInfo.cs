/*
 * Describes a share request and converts it to a LitJson object in ToJsonData. Recipient, title,
 * description, image, text, link and recipient list are written on every platform. The Android
 * player also gets thumbnail, bitmap, scope, type and channel, and the iPhone player gets local
 * image, scope, type and community. On any other platform only the common fields appear.
 */
namespace NtUniSdk.Unity3d
{
    using System.Collections.Generic;
    using LitJson;
    
    
    public class ShareInfo
    {
        
        /// <summary>
        /// Each scope and type constant holds its own name as text; shareScope and shareType are
        /// plain strings that may carry these values.
        /// </summary>
        public const string SCOPE_TOUSER = "SCOPE_TOUSER";
        
        public const string SCOPE_MULTIUSER = "SCOPE_MULTIUSER";
        
        public const string SCOPE_CIRCLE = "SCOPE_CIRCLE";
        
        public const string TYPE_INVITE = "TYPE_INVITE";
        
        public const string TYPE_IMAGE = "TYPE_IMAGE";
        
        public const string TYPE_LINK = "TYPE_LINK";
        
        public const string TYPE_VIDEO = "TYPE_VIDEO";
        
        public string shareScope;
        
        public string shareType;
        
        public string toUser;
        
        public string title;
        
        public string desc;
        
        public string image;
        
        public string text;
        
        public string link;
        
        public string u3dshareThumb;
        
        public string u3dShareBitmap;
        
        /// <summary>
        /// Starts empty, so ToJsonData writes "[]" when no recipients were added.
        /// </summary>
        public System.Collections.Generic.IList<string> toUserList = new List<string>();
        
        public int shareChannel;
        
        public string shareCommunity;
        
        public string localImage;
        public ShareInfo()
        {
        }
        
        public JsonData ToJsonData()
        {
            JsonData data = new JsonData();
            data[("toUser")] = this.toUser;
            data[("title")] = this.title;
            data[("desc")] = this.desc;
            data[("image")] = this.image;
            data[("text")] = this.text;
            data[("link")] = this.link;
            // The list is stored as JSON text inside the object, not as a nested array, so a
            // reader has to parse it a second time.
            data[("toUserList")] = JsonMapper.ToJson(this.toUserList);
            if ((UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android))
            {
                data[("u3dshareThumb")] = this.u3dshareThumb;
                data[("u3dShareBitmap")] = this.u3dShareBitmap;
                // Android gets scope and type under the keys scope and type, while the iPhone
                // branch uses the keys shareScope and shareType.
                data[("scope")] = this.shareScope;
                data[("type")] = this.shareType;
                data[("shareChannel")] = this.shareChannel;
            }
            if ((UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer))
            {
                data[("localImage")] = this.localImage;
                data[("shareScope")] = this.shareScope;
                data[("shareType")] = this.shareType;
                data[("shareCommunity")] = this.shareCommunity;
            }
            return data;
        }
    }
}
