namespace Constants.Networks
{
    /// <summary>
    /// The address of the game server. It comes from the environment variable GAME_SERVER
    /// (host:port, 127.0.0.1:18080 when unset); every other address the client builds starts from it.
    /// </summary>
    public class WebConstant
    {
        public static readonly string ServiceAddress = "http://" + (string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("GAME_SERVER")) ? "127.0.0.1:18080" : System.Environment.GetEnvironmentVariable("GAME_SERVER"));

        /// <summary>
        /// The form field that carries a request.
        /// </summary>
        public const string dataField = "data";
    }
}
