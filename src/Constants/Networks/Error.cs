namespace Constants.Networks
{
    /// <summary>
    /// Error numbers the client reports to the server itself.
    /// </summary>
    public enum Error
    {
        InvalidField = 1,
    }
}
