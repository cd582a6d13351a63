/*
 * Checks that CloudController publishes this PC's connect info to a CloudServer on a free loopback
 * port, reads it back, sees it in a heartbeat, and loses it on delete. A new account is registered
 * and signed in first.
 */
using CloudService;
using NetworkHandler.RemoteHandler;
using RalbeRex;
using RalbeRexProxy;
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace NetworkHandler.Tests
{
    public class CloudControllerTests
    {
        /// <summary>
        /// Port 0 makes the OS choose a free port, which is released again so the server can use
        /// it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void PublishedConnectInfoIsReadBackAndDeleted()
        {
            using (var server = new CloudServer(FreePort()))
            {
                server.Start();
                IRalbeRex cloud = CloudProxy.GetInterface();
                cloud.SetProductName("ChromaCam");
                cloud.SetApiPrefix(server.BaseUrl);
                string email = Guid.NewGuid().ToString("N") + "@example.com";
                Assert.True(cloud.Register("uuid", "Ann", "Lee", email, "token", "token", AccountType.Google, out RegisterResult reg, out string regError));
                Assert.True(cloud.Login("uuid", email, "token", out LoginResult login, out string errMsg, out string accountErrorDesc));

                var controller = new CloudController(cloud, 60000, null);
                // Publishes a pc id, one address and a port. Get then returns the same values, and
                // the heartbeat echoes the addresses.
                Assert.NotNull(controller.SetRemoteConnectInfo("pc", new[] { "127.0.0.1:5000" }, 5000, out string result));
                ConnectInfo info = controller.GetRemoteConnectInfo(out result);
                Assert.Equal("pc", info.pc_id);
                Assert.Equal(new[] { "127.0.0.1:5000" }, info.ips);
                Assert.Equal(5000, info.port);
                Assert.Equal(info.ips, controller.HeartBeatRemoteConnectInfo(out result).connect_info_ips);

                Assert.True(controller.DeleteRemoteConnectInfo(out result));
                // After deletion the heartbeat carries no addresses and Get returns null.
                Assert.Null(controller.HeartBeatRemoteConnectInfo(out result).connect_info_ips);
                Assert.Null(controller.GetRemoteConnectInfo(out result));
            }
        }
    }
}
