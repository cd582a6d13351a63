namespace NetworkHandler.SettingHandler
{
    /// <summary>
    /// Provides extension methods for enums.
    /// </summary>
    public static class EnumExtensionsClass
    {
        /// <summary>
        /// Converts a SettingType enum to its underlying integer representation.
        /// </summary>
        /// <param name="type">The SettingType enum value.</param>
        /// <returns>The integer representation of the SettingType enum.</returns>
        public static int ToInt(this SettingType type)
        {
            // The cast yields the enum's declared numeric value, so renumbering SettingType
            // members changes what this returns.
            return (int)type;
        }
    }
}
