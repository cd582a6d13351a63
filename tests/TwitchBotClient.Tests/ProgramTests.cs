/*
 * Runs the built TwitchBotClient as a child process under mono, from a fresh temporary directory
 * whose config points its chat connection at a local port. The first test stands in for both sides
 * of the program. It hosts the Thrift service on port 9090 with a recording Handler and accepts
 * the program's chat connection on a local listener. It then waits for the channel join, sends a
 * viewer command and checks both the chat reply and what reached the service. The second test
 * starts no service and expects the process to exit on its own with code -1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Thrift.Server;
using Thrift.Transport;
using TwitchBot;
using Xunit;

namespace TwitchBotClient.Tests
{
    // Both tests use the program's fixed service port 9090, so they stay in one class and run one after the other.
    public class ProgramTests
    {
        /// <summary>
        /// Returns fixed answers; the channel name "streamer" is the one the first test waits to
        /// see joined and answered in.
        /// </summary>
        private class Handler : TwitchBotService.Iface
        {
            /// <summary>
            /// Set on the Thrift server thread by SetActiveEffect and read by the test once the
            /// chat reply has arrived.
            /// </summary>
            public string Effect;
            public string Channel;

            public string GetPass() { return "oauth:secret"; }
            public string GetUserUri() { return "https://www.twitch.tv/streamer"; }
            public string GetChan() { return "streamer"; }
            public bool IsChatBotEnabled() { return true; }
            public bool IsRunning() { return true; }

            public EffectResponse SetActiveEffect(string effect, string channel)
            {
                Effect = effect;
                Channel = channel;
                // QPosition 3 and this Msg both appear in the chat reply the first test expects.
                return new EffectResponse { QPosition = 3, Msg = "Rain is coming." };
            }
        }

        // Copies the built program next to a config that points its chat server at 127.0.0.1:ircPort, and starts it under mono.
        private static Process StartProgram(int ircPort)
        {
            // A GUID-named directory per run means each started program reads only the config
            // written here.
            string dir = Path.Combine(Path.GetTempPath(), "twitchbot-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string name in new[] { "TwitchBotClient.exe", "Thrift.dll" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(dir, name));
            }
            // Named after the executable, so the runtime loads it as that program's application
            // config.
            File.WriteAllText(Path.Combine(dir, "TwitchBotClient.exe.config"),
                "<configuration><appSettings><add key=\"IrcHost\" value=\"127.0.0.1\" /><add key=\"IrcPort\" value=\"" + ircPort + "\" /></appSettings></configuration>");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "TwitchBotClient.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = dir
            };
            Process process = Process.Start(info);
            // The redirected output is drained and discarded so that a full pipe buffer cannot
            // stall the child.
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            return process;
        }

        [Fact]
        public void ViewerCommandQueuesTheEffectAndTheBotAnswersWithThePosition()
        {
            Handler handler = new Handler();
            // Bound to the fixed port before the program starts, so its service connection has a
            // listener waiting.
            TcpListener serviceListener = new TcpListener(IPAddress.Loopback, 9090);
            serviceListener.Start();
            TServer server = new TSimpleServer(new TwitchBotService.Processor(handler), new TServerSocket(serviceListener));
            // Serve blocks, so it runs on a background thread that cannot keep the test host
            // alive.
            new Thread(server.Serve) { IsBackground = true }.Start();
            // Port 0 lets the OS pick a free port, which is read back and written into the
            // program's config.
            TcpListener chatListener = new TcpListener(IPAddress.Loopback, 0);
            chatListener.Start();
            Process program = StartProgram(((IPEndPoint)chatListener.LocalEndpoint).Port);
            try
            {
                // 15000000 microseconds is 15 s; a readable listening socket means a connection is
                // pending, so AcceptTcpClient will not block forever.
                Assert.True(chatListener.Server.Poll(15000000, SelectMode.SelectRead), "the program did not connect to the chat server");
                using (TcpClient chat = chatListener.AcceptTcpClient())
                {
                    // After 10 s without data, ReadLine throws instead of hanging the test.
                    chat.ReceiveTimeout = 10000;
                    StreamReader reader = new StreamReader(chat.GetStream());
                    StreamWriter writer = new StreamWriter(chat.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                    string line;
                    // Skips everything the program sends before the join; a null line means it
                    // closed the connection, which fails the test.
                    while ((line = reader.ReadLine()) != "JOIN #streamer")
                    {
                        Assert.NotNull(line);
                    }
                    // The viewer's "!rain" should reach the service as "rain", as the assertions
                    // below check.
                    writer.WriteLine(":viewer!viewer@viewer.tmi.twitch.tv PRIVMSG #streamer :!rain");
                    Assert.Equal(":streamer!streamer@streamer.tmi.twitch.tv PRIVMSG #streamer :viewer Rain is coming. Your effect has been added to the queue in position 3", reader.ReadLine());
                }
                Assert.Equal("rain", handler.Effect);
                Assert.Equal("streamer", handler.Channel);
            }
            finally
            {
                // Waiting for the process to exit lets it release the copied files before its
                // directory is deleted.
                if (!program.HasExited)
                {
                    program.Kill();
                }
                program.WaitForExit(5000);
                server.Stop();
                chatListener.Stop();
                Directory.Delete(program.StartInfo.WorkingDirectory, true);
            }
        }

        [Fact]
        public void ExitsWithMinusOneWhenNoServiceListens()
        {
            // Port 1 is only a chat address; nothing in this test listens on 9090.
            Process program = StartProgram(1);
            try
            {
                Assert.True(program.WaitForExit(15000), "the program did not exit");
                // -1 as seen by the parent process; on Linux only the low byte of the code survives.
                Assert.Equal(-1 & 0xFF, program.ExitCode & 0xFF);
            }
            finally
            {
                if (!program.HasExited)
                {
                    program.Kill();
                }
                program.WaitForExit(5000);
                Directory.Delete(program.StartInfo.WorkingDirectory, true);
            }
        }
    }
}
