namespace RalbeRex
{
    /// <summary>
    /// Selects which login API version the client uses.
    /// </summary>
    public enum LoginApiVersion
    {
        LOGIN_API_V1 = 0,
        LOGIN_API_V2 = 1
    }
}
