namespace RalbeRex
{
    /// <summary>
    /// The numeric values are fixed, so stored or transmitted values keep their meaning.
    /// </summary>
    public enum AccountType
    {
        ACCOUNT_GOOGLE = 0,
        ACCOUNT_PERSONIFY = 1,
        ACCOUNT_AZURE = 2
    }
}
