/*
 * Gives a NetworkCommand's integer value through a plain cast, callable as an extension.
 */
namespace NetworkHandler.Common
{
    public static class NetworkCommandExtensionsClass
    {
        public static int ToInt(this NetworkCommand command)
        {
            return (int)command;
        }
    }
}
