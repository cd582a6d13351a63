namespace RalbeRex
{
    /// <summary>
    /// Says whether the user may create live events, with or without a limit.
    /// </summary>
    public enum LiveStatus
    {
        CREATE_UNLIMITED = 0,
        CREATE_LIMITED = 1,
        CREATE_DENY = 2
    }

    /// <summary>
    /// eventsLeft is relevant only when liveStatus is CREATE_LIMITED.
    /// </summary>
    public struct LiveResult
    {
        public LiveStatus liveStatus;
        public int eventsLeft;
    }
}
