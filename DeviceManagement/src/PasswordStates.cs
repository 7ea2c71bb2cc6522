namespace DeviceManagement
{
    /// <summary>
    /// Different types of password that can exist
    /// </summary>
    public enum PasswordStates
    {
        /// <summary>
        /// Values follow declaration order from zero.
        /// </summary>
        UNDEFINED,
        STANDARD,
        SAVE,
        VALID = SAVE
    };
}
