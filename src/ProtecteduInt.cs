namespace Constants
{
    /// <summary>
    /// Holds a uint value; it is a value type, so a field of it is usable without being made first.
    /// </summary>
    public struct ProtecteduInt
    {
        public uint _Value { get; set; }

        public ProtecteduInt(uint value)
        {
            _Value = value;
        }
    }
}
