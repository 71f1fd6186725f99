/*
 * Builds an order record from a LitJson object by reading each field by key. Missing keys are
 * tolerated: an absent string becomes null and an absent number becomes 0.
 */
using LitJson;

namespace NtUniSdk.Unity3d
{
    /// <summary>
    /// An order as the SDK reports it in OnOrderCheck, read from its JSON form.
    /// </summary>
    public class NtOrderInfo
    {
        public string orderId;

        public OrderStatus orderStatus;

        public string orderDesc;

        public string productId;

        public int productCount;

        public float productCurrentPrice;

        public string transactionReceipt;

        public static NtOrderInfo FromJsonData(JsonData data)
        {
            NtOrderInfo order = new NtOrderInfo();
            order.orderId = ReadString(data, "orderId");
            order.orderStatus = (OrderStatus)ReadInt(data, "orderStatus");
            order.orderDesc = ReadString(data, "orderDesc");
            order.productId = ReadString(data, "productId");
            order.productCount = ReadInt(data, "productCount");
            // Parsed with the invariant culture, so a '.' decimal point reads the same on every
            // device locale. A missing price becomes 0.
            order.productCurrentPrice = float.Parse(ReadString(data, "productCurrentPrice") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
            order.transactionReceipt = ReadString(data, "transactionReceipt");
            return order;
        }

        private static string ReadString(JsonData data, string key)
        {
            if (data == null || !data.IsObject || !data.ContainsKey(key) || data[key] == null)
            {
                return null;
            }
            // Non-string values are turned back into JSON text, so a number 2 arrives as "2" for
            // ReadInt to parse.
            return data[key].IsString ? (string)data[key] : data[key].ToJson();
        }

        private static int ReadInt(JsonData data, string key)
        {
            string value = ReadString(data, key);
            // A missing key gives 0. A present value that is not an integer literal makes
            // int.Parse throw.
            return value == null ? 0 : int.Parse(value);
        }
    }
}
