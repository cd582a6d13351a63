/*
 * Integration tests that start real RemoteController instances on loopback ports and check
 * pairing, setting updates in both directions, refusal of a version mismatch and pairing over TLS,
 * plus a direct check of the ServerHost message queue. Each network test picks ports with FreePort
 * and starts the server before the client, whose address names the server's port. Every awaited
 * step goes through WithTimeout, so a hang fails the test instead of blocking it. The finally
 * block stops both controllers through Stop.
 */
using NetworkHandler.Common;
using NetworkHandler.RemoteHandler;
using NetworkHandler.SettingHandler;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

// The tests share ConstantValue.LocalHost and pick free ports, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetworkHandler.Tests
{
    public class RemoteControllerTests
    {
        /// <summary>
        /// Every awaited step is bounded by this 20-second limit, after which WithTimeout throws
        /// TimeoutException.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        /// <summary>
        /// The server is given Accept(ClientApp) and the client Accept(ServerApp), so each side
        /// accepts exactly the other's identity.
        /// </summary>
        private static readonly LocalAppInfo ServerApp = new LocalAppInfo { AppType = "App", AppVersion = "1.0", Culture = "en-US" };
        private static readonly LocalAppInfo ClientApp = new LocalAppInfo { AppType = "Remote", AppVersion = "1.0", Culture = "en-US" };

        public RemoteControllerTests()
        {
            // xUnit builds a new instance for each test, so this static is reset to loopback
            // before every test.
            ConstantValue.LocalHost = "127.0.0.1";
        }

        private static int FreePort()
        {
            // Port 0 makes the OS choose an unused port. The listener is stopped at once so the
            // controller can bind that number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static async Task<T> WithTimeout<T>(Task<T> task)
        {
            // WhenAny completes with whichever task finishes first. If the delay wins, the
            // original task keeps running but the test fails.
            if (await Task.WhenAny(task, Task.Delay(Timeout)) != task)
            {
                throw new TimeoutException();
            }
            // Awaiting the already finished task returns its result or rethrows its exception.
            return await task;
        }

        private static Task WithTimeout(Task task)
        {
            // Adapts a plain Task to Task<bool>. GetResult rethrows the original exception rather
            // than an AggregateException, so ThrowsAsync<ArgumentException> still matches.
            return WithTimeout(task.ContinueWith(t => { t.GetAwaiter().GetResult(); return true; }));
        }

        /// <summary>
        /// Applies received settings the way the control panel does.
        /// </summary>
        private static EventHandler<NetworkEventArgs> ApplySettings(Func<RemoteController> controller)
        {
            // The controller is looked up through the Func when an event arrives, not when the
            // handler is built.
            return (sender, args) =>
            {
                // Other commands are ignored. If RealData is not SettingData, the cast yields
                // null.
                if (args.ReceiveValue.Command == NetworkCommand.UpdateSetting)
                {
                    controller().UpdateSettings(args.ReceiveValue.RealData as SettingData);
                }
            };
        }

        private static List<RemoteCheckCriteria> Accept(LocalAppInfo app)
        {
            // Only AppType and AppVersion are copied; Culture plays no part in the criteria.
            return new List<RemoteCheckCriteria> { new RemoteCheckCriteria { AppType = app.AppType, AppVersion = app.AppVersion } };
        }

        private static async Task Stop(params RemoteController[] controllers)
        {
            foreach (var controller in controllers)
            {
                // Every exception, including a timeout, is swallowed. This lets later controllers
                // still be stopped and keeps cleanup from hiding the test's own failure.
                try { await WithTimeout(controller.StopHost()); } catch { }
            }
        }

        [Fact]
        public async Task ServerAndClientPairAndSyncSettingsBothWays()
        {
            int port = FreePort();
            RemoteController server = null, client = null;
            server = new RemoteController(HostType.Server);
            client = new RemoteController(HostType.Client);
            var blurOnServer = new TaskCompletionSource<object>();
            var fpsOnClient = new TaskCompletionSource<object>();
            // TrySetResult is used so a repeated update does not throw once the task has already
            // completed.
            server.InitUpdateAction(SettingType.EnableBlur, data => blurOnServer.TrySetResult(data), false);
            client.InitUpdateAction(SettingType.FPSValue, data => fpsOnClient.TrySetResult(data), false);
            try
            {
                // The server is given only a port, an empty certificate path and a null password,
                // so it runs without TLS.
                await WithTimeout(server.InitializeHost(port.ToString(), string.Empty, null, ApplySettings(() => server), ServerApp, Accept(ClientApp)));
                await WithTimeout(client.InitializeHost($"127.0.0.1:{port}", string.Empty, null, ApplySettings(() => client), ClientApp, Accept(ServerApp)));
                Assert.True(client.IsConnectionAlive);
                Assert.True(server.IsConnectionAlive);

                // Stopping another server in the process leaves this pair connected.
                var other = new RemoteController(HostType.Server);
                // This second server has no event handler and its own port. The sends that follow
                // show the first pair still works after it stops.
                await WithTimeout(other.InitializeHost(FreePort().ToString(), string.Empty, null, null, ServerApp, Accept(ClientApp)));
                await WithTimeout(other.StopHost());

                // The update travels from client to server, and the server's EnableBlur callback
                // must receive a SettingBooleanData holding true.
                client.SendUpdateSettingMessage(SettingType.EnableBlur, true);
                var blur = Assert.IsType<SettingBooleanData>(await WithTimeout(blurOnServer.Task));
                Assert.True(blur.Value);

                // The same path in the other direction: the client's FPSValue callback must see
                // 30.
                server.SendUpdateSettingMessage(SettingType.FPSValue, 30);
                var fps = Assert.IsType<SettingIntegerData>(await WithTimeout(fpsOnClient.Task));
                Assert.Equal(30, fps.Value);
            }
            finally
            {
                await Stop(client, server);
            }
        }

        [Fact]
        public async Task QueuedMessageReachesABlockingTake()
        {
            // The host is exercised without any network traffic, only through its in-memory queue.
            var host = new NetworkHandler.GrpcHandler.Host.ServerHost(0);
            var message = new NetworkEventArgs(null);
            host.ProcessEventArgs(message);
            Assert.Equal(1, host.RemainingMessageCount);
            // The take runs on the thread pool, so if it blocks the test times out instead of
            // hanging.
            Assert.Same(message, await WithTimeout(Task.Run(() => host.TakeMessageBlocking())));
        }

        [Fact]
        public async Task VersionMismatchIsRefusedAndUnrecoverable()
        {
            int port = FreePort();
            var server = new RemoteController(HostType.Server);
            var client = new RemoteController(HostType.Client);
            // Same app type as the accepted client but version 2.0, while the server accepts only
            // 1.0.
            var newerClient = new LocalAppInfo { AppType = ClientApp.AppType, AppVersion = "2.0" };
            try
            {
                await WithTimeout(server.InitializeHost(port.ToString(), string.Empty, null, null, ServerApp, Accept(ClientApp)));
                var ex = await Assert.ThrowsAsync<ArgumentException>(() => WithTimeout(
                    client.InitializeHost($"127.0.0.1:{port}", string.Empty, null, null, newerClient, Accept(ServerApp))));
                // The message names the local version first, then the remote one.
                Assert.Contains("local 2.0, remote 1.0", ex.Message);
                Assert.True(client.InitializeHostUnrecoverableError);
                Assert.False(client.IsConnectionAlive);
            }
            finally
            {
                await Stop(client, server);
            }
        }

        [Fact]
        public async Task PairOverTls()
        {
            // The certificate file is written to the test output directory, and both sides load
            // the same file.
            string pfx = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "remote-test.pfx");
            WriteSelfSignedPfx(pfx, "localhost", "secret");
            int port = FreePort();
            var server = new RemoteController(HostType.Server);
            var client = new RemoteController(HostType.Client);
            try
            {
                // The server loads the PFX with its password to serve TLS.
                await WithTimeout(server.InitializeHost(port.ToString(), pfx, "secret", null, ServerApp, Accept(ClientApp)));
                // The client loads the same PFX and password.
                await WithTimeout(client.InitializeHost($"127.0.0.1:{port}", pfx, "secret", null, ClientApp, Accept(ServerApp)));
                Assert.True(client.IsConnectionAlive);
                Assert.True(server.IsConnectionAlive);
            }
            finally
            {
                await Stop(client, server);
            }
        }

        private static void WriteSelfSignedPfx(string path, string hostName, string password)
        {
            var random = new SecureRandom();
            var keyGenerator = new RsaKeyPairGenerator();
            // A 2048-bit RSA key pair is generated as the certificate's key.
            keyGenerator.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair keys = keyGenerator.GenerateKeyPair();

            var name = new X509Name("CN=" + hostName);
            var generator = new X509V3CertificateGenerator();
            // The serial is a random 64-bit probable prime.
            generator.SetSerialNumber(BigInteger.ProbablePrime(64, random));
            // Issuer and subject are the same name, so the certificate is self-signed.
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            // The certificate is valid from one day before now to one day after.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            generator.SetPublicKey(keys.Public);
            // A DNS subject alternative name carries the host name alongside the CN.
            generator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new GeneralName(GeneralName.DnsName, hostName)));
            X509Certificate cert = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));

            var store = new Pkcs12StoreBuilder().Build();
            var certEntry = new X509CertificateEntry(cert);
            store.SetCertificateEntry(hostName, certEntry);
            // The private key is stored under the host-name alias with a chain of just this
            // certificate.
            store.SetKeyEntry(hostName, new AsymmetricKeyEntry(keys.Private), new[] { certEntry });
            // File.Create overwrites any file left by an earlier run.
            using (var stream = File.Create(path))
            {
                store.Save(stream, password.ToCharArray(), random);
            }
        }
    }
}
