/*
 * Connects to a Thrift service on localhost port 9090 and asks it for the IRC password and
 * channel, then joins that channel over IRC. Every chat command starting with "!" is forwarded to
 * the service, and the queue position it returns is posted back into chat. A one-second timer
 * pings the service from a thread-pool thread, so every call on the shared Thrift client is made
 * under clientLock. The exit code is -1 for a failed service setup, -2 for a failed first IRC
 * login, and -3 for an error while handling a command.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;

namespace TwitchBotClient
{
    internal class Program
    {
        private static TwitchBot.TwitchBotService.Client client = null;

        private static ThriftManager thriftManager = null;

        private static readonly object clientLock = new object();

        private static void Main(string[] args)
        {
            Regex chatPatternChecker = new Regex(@"^:\w+!\w+@\w+\.tmi\.twitch\.tv PRIVMSG #\w+ :", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            Regex matchUserNameRegex = new Regex(@"\w+");

            bool exitProgram = false;
            int exitcode = -1;
            string password = "";

            thriftManager = new ThriftManager("localhost", 9090);

            string channel;
            System.Timers.Timer aTimer = new System.Timers.Timer();
            // Every path through the body ends in break, so this runs at most once; if Connect
            // fails, the loop is skipped and the exit code stays -1.
            while (thriftManager.Connect())
            {
                client = thriftManager.GetClient();

                exitProgram = false;
                IrcClient irc;
                try
                {
                    password = client.GetPass();
                    client.GetUserUri();
                    channel = client.GetChan();
                    if (string.IsNullOrEmpty(channel))
                    {
                        exitcode = -1;
                        break;
                    }
                    aTimer.Interval = 1000; //1 sec
                    aTimer.AutoReset = true;
                    aTimer.Elapsed += tryPing;
                    aTimer.Start();
                }
                catch (Exception x)
                {
                    //Typically end up here because you can't connect to the server server.
                    Console.Out.WriteLine(x.Message);
                    exitcode = -1;
                    break;
                }

                //lets start the twitch irc connection stuff, as soon as the thrift server said,
                //the previous stuff worked correctly
                irc = new IrcClient(System.Configuration.ConfigurationManager.AppSettings["IrcHost"], int.Parse(System.Configuration.ConfigurationManager.AppSettings["IrcPort"]), channel, password);
                if (!irc.Initialize())
                {
                    exitcode = -2;
                    break;
                }

                irc.JoinRoom(channel);

                while (!exitProgram)
                {
                    string message = irc.ReadMessage();
                    if (!string.IsNullOrEmpty(message) && chatPatternChecker.IsMatch(message) && client != null)
                    {
                        try
                        {
                            string[] parms = message.Split(new char[] { ':' });
                            foreach (string current in parms)
                            {
                                if (current.StartsWith("!"))
                                {
                                    // The first run of word characters is the nick right after the
                                    // leading colon, which is "viewer" in the example above.
                                    string userName = matchUserNameRegex.Match(message).Value;
                                    //notify the bot about the user entering a command.
                                    //this will send the respone to irc, which is then displayed in twitch chat
                                    TwitchBot.EffectResponse setEffectResponse;
                                    bool chatBotEnabled;
                                    // Both calls share one lock, so the timer's ping cannot slip
                                    // between them on the same connection.
                                    lock (clientLock)
                                    {
                                        setEffectResponse = client.SetActiveEffect(current.Substring(1), channel);
                                        chatBotEnabled = setEffectResponse != null && client.IsChatBotEnabled();
                                    }
                                    if (chatBotEnabled)
                                    {
                                        irc.SendChatMessage($"{userName} {setEffectResponse.Msg} Your effect has been added to the queue in position {setEffectResponse.QPosition}");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A service error ends the read loop and the program instead of being
                            // retried.
                            exitProgram = true;
                            exitcode = -3;
                            Console.Out.WriteLine(e.Message);
                            break;
                        }
                    }

                    //the message is null, the server is shutting down the connection
                    if (string.IsNullOrEmpty(message))
                    {
                        // An empty or null read means the connection dropped, so the client is
                        // replaced after a 500 ms pause. If the new login fails, the next read
                        // fails too, so reconnection is retried about every half second.
                        irc.Release();
                        Thread.Sleep(500);
                        irc = new IrcClient(System.Configuration.ConfigurationManager.AppSettings["IrcHost"], int.Parse(System.Configuration.ConfigurationManager.AppSettings["IrcPort"]), channel, password);
                        if (irc.Initialize())
                            irc.JoinRoom(channel);
                        Console.Out.WriteLine("IRC need to connect again");
                    }
                }

                irc.Release();

                break;
            }

            aTimer.Elapsed -= tryPing;
            aTimer.Stop();
            thriftManager.CleanUp();

            Environment.ExitCode = exitcode;
        }
        /// <summary>
        /// Runs on each timer tick; a failed ping is only logged and does not stop the program.
        /// </summary>
        private static void tryPing(object sender, ElapsedEventArgs e)
        {
            if (client != null)
            {
                try
                {
                    lock (clientLock)
                    {
                        client.IsRunning();
                    }
                }
                catch (Exception x)
                {
                    //Typically end up here because you can't connect to the server server.
                    Console.Out.WriteLine(x.Message);
                }
            }
        }
    }
}
