using System.Net.NetworkInformation;

namespace CameraUI {
    /// <summary>
    /// Counts a connection as available only when some interface is up and is not a loopback,
    /// tunnel, PPP or virtual adapter.
    /// </summary>
    public class NetworkHelper
    {
        public static bool IsNetworkAvailable()
        {
            // A minimum speed of 0 means any interface that passes the other filters is enough.
            return IsNetworkAvailable(0);
        }

        /// <summary>
        /// Determines if there is connect to a network with a certain minimum speed
        /// </summary>
        /// <param name="minimumSpeed">The speed the network connection must be atleast, in bits per second</param>
        /// <returns>True if a connection exists and its speed is at least the speed specified</returns>
        public static bool IsNetworkAvailable(long minimumSpeed)
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface ni in nics)
            {
                if ((ni.OperationalStatus == OperationalStatus.Up)
                    && (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    && (ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    && (ni.NetworkInterfaceType != NetworkInterfaceType.Ppp)
                    && (ni.Speed >= minimumSpeed)
                    && (ni.Description.IndexOf("virtual", System.StringComparison.OrdinalIgnoreCase) < 0)
                    && (ni.Name.IndexOf("virtual", System.StringComparison.OrdinalIgnoreCase) < 0)
                    && (!ni.Description.Equals("Microsoft Loopback Adapter", System.StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
