namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Mail commands (group 8, the login address range 80000 to 89999).
    /// </summary>
    public enum Post
    {
        InformPosts = 80001,
        UnReadPost = 80002,
        AcceptPost = 80003,
        AcceptAllPosts = 80004,
    }
}
