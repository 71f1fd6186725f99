	/// <summary>
	/// 어떤 소유자에 속해 있는가?
	/// </summary>
    public enum OwnerType
    {
        /// <summary>
        /// UserOwner is 0 and CharacterOwner is 1. Keep this order if the value is sent as a
        /// number.
        /// </summary>
        UserOwner,
        CharacterOwner,
    }
