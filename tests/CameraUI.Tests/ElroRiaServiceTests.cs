/*
 * Runs the program's generated service client against its generated processor over a loopback TCP
 * socket, with a RealProxy acting as the service implementation. The constructor starts a
 * background thread that accepts one connection and processes messages on it. It then opens the
 * client with the same framed binary stack. Each test calls the client and then takes the recorded
 * call from Handler.Calls to see what the service received.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using ElroRia;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;

namespace CameraUI.Tests
{
    /// <summary>
    /// The program's ElroRiaService.Client against its own ElroRiaService.Processor over a framed
    /// binary loopback connection, as the UI talks to the camera service.
    /// </summary>
    public class ElroRiaServiceTests : IDisposable
    {
        // Test handler: records every call and answers from Answers by method name.
        private class Handler : RealProxy
        {
            /// <summary>
            /// A BlockingCollection lets the test thread wait for a call that is recorded on the
            /// server thread.
            /// </summary>
            public readonly BlockingCollection<Tuple<string, object[]>> Calls = new BlockingCollection<Tuple<string, object[]>>();
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

            public Handler() : base(typeof(ElroRiaService.Iface)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(Tuple.Create(call.MethodName, call.Args));
                object answer;
                // A method with no entry in Answers gets null as its return value, which suits
                // void methods.
                Answers.TryGetValue(call.MethodName, out answer);
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }
        }

        private readonly Handler handler = new Handler();
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly TTransport transport;
        private readonly TProtocol protocol;
        private readonly ElroRiaService.Client client;

        public ElroRiaServiceTests()
        {
            listener.Start();
            var processor = new ElroRiaService.Processor((ElroRiaService.Iface)handler.GetTransparentProxy());
            var server = new Thread(() =>
            {
                try
                {
                    // Only one client connection is accepted. The loop runs until Process returns
                    // false or throws, and any exception simply ends the thread.
                    var serverProtocol = new TBinaryProtocol(new TFramedTransport(new TSocket(listener.AcceptTcpClient())));
                    while (processor.Process(serverProtocol, serverProtocol)) { }
                }
                catch (Exception) { }
            });
            // A background thread does not keep the test process alive once the tests finish.
            server.IsBackground = true;
            server.Start();
            // The client must use framed transport and the binary protocol to match the server;
            // 5000 is the socket timeout in milliseconds.
            transport = new TFramedTransport(new TSocket("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 5000));
            protocol = new TBinaryProtocol(transport);
            transport.Open();
            client = new ElroRiaService.Client(protocol);
        }

        public void Dispose()
        {
            transport.Close();
            listener.Stop();
        }

        [Fact]
        public void TwoWayCallReturnsTheHandlersValue()
        {
            handler.Answers["EnumerateCameras"] = new List<string> { "Cam A", "Cam B" };
            handler.Answers["GetTierFeatures"] = new Dictionary<PremiumFeatures, bool> { { PremiumFeatures.CUSTOM_AVATAR, true }, { PremiumFeatures.ENTIRE_VIDEO, false } };

            Assert.Equal(new[] { "Cam A", "Cam B" }, client.EnumerateCameras("Cam A", 1));
            // Take blocks until the handler has recorded the call. For a two-way call, the record
            // already exists by the time the reply arrives.
            Assert.Equal(new object[] { "Cam A", 1 }, handler.Calls.Take().Item2);
            var features = client.GetTierFeatures();
            Assert.True(features[PremiumFeatures.CUSTOM_AVATAR]);
            Assert.False(features[PremiumFeatures.ENTIRE_VIDEO]);
        }

        [Fact]
        public void StructArgumentReachesTheHandler()
        {
            client.AddEffectName("!wave", new EffectInfo { Url = "effects/wave", Msg = "hello" });

            var call = handler.Calls.Take();
            var info = (EffectInfo)call.Item2[1];
            Assert.Equal("AddEffectName", call.Item1);
            Assert.Equal("!wave", call.Item2[0]);
            Assert.Equal("effects/wave", info.Url);
            Assert.Equal("hello", info.Msg);
        }

        [Fact]
        public void OneWayCallReachesTheHandler()
        {
            // A one-way call can return before the server has handled it, so the test waits for
            // the record for up to 5 seconds with TryTake.
            client.SetWindEffect(true, WindDirection.LEFT, WindFrequency.HIGH, 2.5);

            Tuple<string, object[]> call;
            Assert.True(handler.Calls.TryTake(out call, 5000));
            Assert.Equal("SetWindEffect", call.Item1);
            Assert.Equal(new object[] { true, WindDirection.LEFT, WindFrequency.HIGH, 2.5 }, call.Item2);
        }

        [Fact]
        public void AvatarPathAndModeReachTheHandler()
        {
            // Two-way: returns once the service has handled the path.
            client.SetCustomAvatarPath("avatars/custom.vrm");
            var call = handler.Calls.Take();
            Assert.Equal("SetCustomAvatarPath", call.Item1);
            Assert.Equal(new object[] { "avatars/custom.vrm" }, call.Item2);

            client.SetAvatarMode(2);
            // The 5-second limit on TryTake makes a call that never arrives fail the assert
            // instead of hanging the test.
            Assert.True(handler.Calls.TryTake(out call, 5000));
            Assert.Equal("SetAvatarMode", call.Item1);
            Assert.Equal(new object[] { 2 }, call.Item2);
        }

        [Fact]
        public void UnknownMethodComesBackAsTApplicationException()
        {
            // Writes by hand a call to a method the service does not have, using FinishAddEffect's
            // empty argument struct as the body. It then reads the reply through
            // recv_FinishAddEffect, which throws the exception message that the processor sends
            // back.
            protocol.WriteMessageBegin(new TMessage("NoSuchMethod", TMessageType.Call, 0));
            new ElroRiaService.FinishAddEffect_args().Write(protocol);
            protocol.WriteMessageEnd();
            transport.Flush();

            var x = Assert.Throws<TApplicationException>(() => client.recv_FinishAddEffect());
            Assert.Equal(TApplicationException.ExceptionType.UnknownMethod, x.Type);
            // The connection stays usable for the next call.
            handler.Answers["GetImgStatus"] = true;
            Assert.True(client.GetImgStatus("config.json"));
        }
    }
}
