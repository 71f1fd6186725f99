namespace Constants
{
    /// <summary>
    /// Holds a float value; it is a value type, so a field of it is usable without being made first.
    /// </summary>
    public struct Protectedfloat
    {
        public float _Value { get; set; }

        public Protectedfloat(float value)
        {
            _Value = value;
        }
    }
}
