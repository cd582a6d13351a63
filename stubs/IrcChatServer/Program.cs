// Stands in for the Twitch IRC chat server (irc.chat.twitch.tv:6667): plain IRC over TCP on
// 127.0.0.1 with PASS, NICK, USER, JOIN, PRIVMSG and PING. Usage: IrcChatServer.exe <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IrcChatServer
{
    internal class Member
    {
        public string Nick = "anonymous";
        public StreamWriter Writer;
        public readonly HashSet<string> Channels = new HashSet<string>();
    }

    internal class Program
    {
        private static readonly List<Member> _members = new List<Member>();

        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: IrcChatServer.exe <port>");
                return 1;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("IRC chat server on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            Member member = new Member();
            try
            {
                using (client)
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    member.Writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                    lock (_members)
                    {
                        _members.Add(member);
                    }
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Console.WriteLine(member.Nick + " > " + line);
                        Handle(member, line);
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (_members)
            {
                _members.Remove(member);
            }
            Console.WriteLine(member.Nick + " left");
        }

        private static void Handle(Member member, string line)
        {
            // A client may send its own ":prefix " first; the server uses the nick it registered.
            if (line.StartsWith(":"))
            {
                int space = line.IndexOf(' ');
                line = space < 0 ? "" : line.Substring(space + 1);
            }
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1] : "";
            string prefix = ":" + member.Nick + "!" + member.Nick + "@" + member.Nick + ".tmi.twitch.tv ";
            lock (_members)
            {
                switch (parts[0].ToUpperInvariant())
                {
                    // PASS is accepted and ignored, so any token logs in. Twitch checks the OAuth
                    // token and answers a bad one with a NOTICE.
                    case "PASS":
                    case "USER":
                        break;
                    case "NICK":
                        member.Nick = rest.Trim();
                        Send(member, ":tmi.twitch.tv 001 " + member.Nick + " :Welcome, GLHF!");
                        break;
                    case "JOIN":
                        string channel = rest.Trim().ToLowerInvariant();
                        member.Channels.Add(channel);
                        // Only the JOIN echo is sent, where Twitch follows it with the NAMES
                        // replies 353 and 366.
                        Send(member, prefix + "JOIN " + channel);
                        break;
                    case "PRIVMSG":
                        int colon = rest.IndexOf(" :");
                        if (colon < 0)
                        {
                            break;
                        }
                        string target = rest.Substring(0, colon).Trim().ToLowerInvariant();
                        foreach (Member other in _members)
                        {
                            if (other != member && other.Channels.Contains(target))
                            {
                                Send(other, prefix + "PRIVMSG " + target + rest.Substring(colon));
                            }
                        }
                        break;
                    case "PING":
                        Send(member, "PONG " + rest);
                        break;
                }
            }
        }

        private static void Send(Member member, string line)
        {
            try
            {
                member.Writer.WriteLine(line);
            }
            catch (Exception)
            {
            }
        }
    }
}
