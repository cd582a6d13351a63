/*
 * Owns the connection to the Thrift service. Connect builds a socket with a 3-second timeout, a
 * buffered transport and a binary protocol, opens the transport, and wraps it in the service
 * client that GetClient returns. CleanUp closes the transport and drops the references, after
 * which GetClient returns null until Connect succeeds again.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;
using TwitchBot;

namespace TwitchBotClient
{
    class ThriftManager
    {
        private const int THRIFT_CLIENT_TIMEOUT_MS = 3000;
        private string _ip;
        private int _port;
        private TSocket _socket = null;
        private TBufferedTransport _transport = null;
        private TBinaryProtocol _protocol = null;
        private TwitchBotService.Client _client = null;

        public ThriftManager(string ip, int port)
        {
            _ip = ip;
            _port = port;
        }

        public bool Connect()
        {
            try
            {
                _socket = new TSocket(_ip, _port, THRIFT_CLIENT_TIMEOUT_MS);
                _transport = new TBufferedTransport(_socket);
                _protocol = new TBinaryProtocol(_transport);
                _transport.Open();
                _client = new TwitchBotService.Client(_protocol);
            }
            catch (Exception x)
            {
                Console.Out.WriteLine("Connect failed: " + x.Message);
                // Releases whatever was built before the failure, so a later Connect starts from
                // nothing.
                CleanUp();
                return false;
            }

            return true;
        }

        public TwitchBotService.Client GetClient()
        {
            return _client;
        }

        public void CleanUp()
        {
            _client = null;
            _protocol = null;

            if (_transport != null)
            {
                _transport.Close();
                _transport.Dispose();
                _transport = null;
            }
        }
    }
}
