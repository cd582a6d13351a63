namespace RalbeRex
{
    /// <summary>
    /// The numeric values are fixed, so stored or transmitted values keep their meaning.
    /// </summary>
    public enum AccountType
    {
        ACCOUNT_GOOGLE = 0,
        ACCOUNT_PERSONIFY = 1,
        ACCOUNT_AZURE = 2,
        /// <summary>
        /// Names used by the UI for the same account kinds.
        /// </summary>
        Google = ACCOUNT_GOOGLE,
        Milerel = ACCOUNT_PERSONIFY,
        Microsoft = ACCOUNT_AZURE
    }
}
