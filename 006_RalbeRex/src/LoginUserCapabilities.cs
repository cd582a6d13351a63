namespace RalbeRex
{
    /// <summary>
    /// Feature flags granted to the signed-in user.
    /// </summary>
    public struct LoginUserCapabilities
    {
        public bool recordEnabled;
        public bool recordSaveEnabled;
        public bool streamingEnabled;
        public bool remoteEnabled;
        public bool updateEnabled;
        public bool ueGlassEnabled;
    }
}
