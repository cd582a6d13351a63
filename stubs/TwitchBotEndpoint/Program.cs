// Stands in for the camera service's TwitchBotService endpoint (normally served by the camera
// service on port 9090): serves the project's own TwitchBotService.Processor on 127.0.0.1.
// Usage: TwitchBotEndpoint.exe <port> <channel> <password> [--chatbot-off]
using System;
using System.Collections.Generic;
using Thrift.Server;
using Thrift.Transport;
using TwitchBot;

namespace TwitchBotEndpoint
{
    internal class Handler : TwitchBotService.Iface
    {
        private readonly string _channel;
        private readonly string _password;
        private readonly bool _chatBotEnabled;
        private readonly List<string> _queue = new List<string>();

        public Handler(string channel, string password, bool chatBotEnabled)
        {
            _channel = channel;
            _password = password;
            _chatBotEnabled = chatBotEnabled;
        }

        public string GetPass()
        {
            Console.WriteLine("GetPass");
            return _password;
        }

        public string GetUserUri()
        {
            Console.WriteLine("GetUserUri");
            return "https://www.twitch.tv/" + _channel;
        }

        public string GetChan()
        {
            Console.WriteLine("GetChan");
            return _channel;
        }

        public EffectResponse SetActiveEffect(string effect, string channel)
        {
            lock (_queue)
            {
                _queue.Add(effect);
                Console.WriteLine("SetActiveEffect(" + effect + ", " + channel + "): queued at " + _queue.Count + ", queue: " + string.Join(", ", _queue));
                return new EffectResponse { QPosition = _queue.Count, Msg = "Effect " + effect + " queued." };
            }
        }

        public bool IsChatBotEnabled()
        {
            Console.WriteLine("IsChatBotEnabled: " + _chatBotEnabled);
            return _chatBotEnabled;
        }

        public bool IsRunning()
        {
            Console.WriteLine("IsRunning");
            return true;
        }
    }

    internal class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: TwitchBotEndpoint.exe <port> <channel> <password> [--chatbot-off]");
                return 1;
            }
            Handler handler = new Handler(args[1], args[2], !(args.Length > 3 && args[3] == "--chatbot-off"));
            TServer server = new TThreadPoolServer(new TwitchBotService.Processor(handler), new TServerSocket(int.Parse(args[0]), 0, true));
            Console.WriteLine("TwitchBotService on 127.0.0.1:" + args[0]);
            server.Serve();
            return 0;
        }
    }
}
