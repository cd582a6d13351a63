using RalbeRex;

namespace RalbeRexProxy
{
    /// <summary>
    /// Hands the UI its cloud client.
    /// </summary>
    public static class CloudProxy
    {
        public static IRalbeRex GetInterface()
        {
            return new CloudBridge();
        }
    }
}
