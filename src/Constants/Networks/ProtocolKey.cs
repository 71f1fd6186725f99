namespace Constants.Networks
{
    /// <summary>
    /// The keys of the common values in a request or reply object.
    /// </summary>
    public class ProtocolKey
    {
        public const string Command = "Command";
        public const string ReturnCode = "ReturnCode";
        public const string DataField = "DataField";
        public const string UserSeq = "UserSeq";
        public const string CharacterSeq = "CharacterSeq";
        public const string ServerID = "ServerID";
        public const string ZenvalorID = "ZenvalorID";
    }
}
