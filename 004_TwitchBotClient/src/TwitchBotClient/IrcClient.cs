/*
 * Keeps one line-based TCP connection to an IRC server. Initialize opens it and sends the login
 * lines, and JoinRoom records the channel that later chat messages are addressed to. ReadMessage
 * and SendChatMessage exchange single lines, and Release closes everything. The other methods use
 * the streams that Initialize creates, so Initialize must succeed first.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace TwitchBotClient
{
    internal class IrcClient
    {
        private int _port;
        private string _ip;
        private string _userName;
        private string _channel;
        private string _oauthkey;

        private TcpClient _tcpClient;
        private StreamReader _inputStream;
        private StreamWriter _outputStream;

        public IrcClient(string ip, int port, string userName, string oauthkey)
        {
            _ip = ip;
            _port = port;

            _userName = userName;
            _oauthkey = oauthkey;
        }

        /// <summary>
        /// Sends the OAuth key as PASS, then NICK, then USER, in that order, and flushes once. Any
        /// exception, such as a refused connection, is returned as false instead of being thrown.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                _tcpClient = new TcpClient(_ip, _port);
                _inputStream = new StreamReader(_tcpClient.GetStream());
                _outputStream = new StreamWriter(_tcpClient.GetStream());

                _outputStream.WriteLine("PASS " + _oauthkey);
                _outputStream.WriteLine("NICK " + _userName);
                _outputStream.WriteLine("USER " + _userName + " 8 * :" + _userName);
                _outputStream.Flush();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exceptions are swallowed, so this can be called after a failed Initialize.
        /// </summary>
        public void Release()
        {
            try
            {
                _inputStream.Close();
                _outputStream.Close();
                _tcpClient.Close();
            }
            catch
            {
            }
        }

        public void JoinRoom(string channel)
        {
            _channel = channel;
            _outputStream.WriteLine("JOIN #" + channel);
            _outputStream.Flush();
        }

        /// <summary>
        /// Returns null when the server closes the stream and an empty string when reading throws;
        /// the caller treats both as a lost connection.
        /// </summary>
        public string ReadMessage()
        {
            try
            {
                string message = _inputStream.ReadLine();
                Console.Out.WriteLine("Recv: " + message);
                return message;
            }
            catch
            {
                return string.Empty;
            }
        }

        public bool SendChatMessage(string message)
        {
            try
            {
                _outputStream.WriteLine(":" + _userName + "!" + _userName + "@" + _userName + ".tmi.twitch.tv PRIVMSG #" + _channel + " :" + message);
                _outputStream.Flush();
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
