namespace Constants
{
    /// <summary>
    /// Values of the knight's default attack.
    /// </summary>
    public static class KnightDefaultAttack
    {
        /// <summary>
        /// Seconds the knight's attack stands still when it shatters an object.
        /// </summary>
        public const float ObjectSpasticityTime = 0.1f;
    }
}
