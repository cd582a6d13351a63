namespace RalbeRex
{
    /// <summary>
    /// Only records whether registration succeeded; error text comes back separately.
    /// </summary>
    public struct RegisterResult
    {
        public RegisterStatus registerStatus;
    }

    public enum RegisterStatus
    {
        REGISTER_SUCCESS = 0,
        REGISTER_FAILURE = 1,
        Ok = REGISTER_SUCCESS
    }
}
