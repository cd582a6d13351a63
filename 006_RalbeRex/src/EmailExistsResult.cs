/*
 * Answer to an email lookup: an exists flag plus an AccountType.
 */
namespace RalbeRex
{
    public struct EmailExistsResult
    {
        public bool exists;
        public AccountType accountType;
    }
}
