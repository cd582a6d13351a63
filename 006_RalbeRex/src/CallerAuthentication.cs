/*
 * Caller credentials for a request, holding one string field, googleToken.
 */
namespace RalbeRex
{
    public struct CallerAuthentication
    {
        public string googleToken;
    }
}
