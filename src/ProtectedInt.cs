namespace Constants
{
    /// <summary>
    /// Holds a int value; it is a value type, so a field of it is usable without being made first.
    /// </summary>
    public struct ProtectedInt
    {
        public int _Value { get; set; }

        public ProtectedInt(int value)
        {
            _Value = value;
        }
    }
}
