/*
 * Wraps three calls to the cloud's connection-info endpoint and one to its heartbeat endpoint, all
 * sent through the injected IRalbeRex, and hands back the server's message through an out
 * parameter. The typed calls go through Execute, which picks the matching key out of the response.
 * The heartbeat timer is created stopped; after EnableHeartBeatTimer(true), each tick runs a
 * heartbeat request and passes its outcome to the constructor's callback.
 */
using RalbeRex;
using System;
using System.Collections.Generic;
using System.Timers;

namespace NetworkHandler.RemoteHandler
{
    /// <summary>
    /// Publishes and reads this account's remote-control connection info through the cloud API,
    /// and polls it with a heartbeat timer.
    /// </summary>
    public class CloudController
    {
        public const string ConnectInfoApi = "remote/connect_info";
        public const string HeartBeatApi = "remote/heartbeat";

        private readonly IRalbeRex ralbeRex;
        private readonly Action<HeartBeatInfo, string> heartBeatAction;
        private readonly Timer heartBeatTimer;

        public CloudController(IRalbeRex ralbeRex, int heartbeatInterval, Action<HeartBeatInfo, string> heartBeatAction)
        {
            this.ralbeRex = ralbeRex;
            this.heartBeatAction = heartBeatAction;
            // The interval is in milliseconds, and a new System.Timers.Timer starts disabled;
            // Elapsed runs on a thread-pool thread, so the callback must not touch UI objects
            // directly.
            heartBeatTimer = new Timer(heartbeatInterval);
            heartBeatTimer.Elapsed += (sender, e) =>
            {
                HeartBeatInfo info = HeartBeatRemoteConnectInfo(out string result);
                // The callback runs on every tick, with a null info when the request failed or the
                // answer lacked the heartbeat key.
                this.heartBeatAction?.Invoke(info, result);
            };
        }

        public void EnableHeartBeatTimer(bool enable)
        {
            heartBeatTimer.Enabled = enable;
        }

        public HeartBeatInfo HeartBeatRemoteConnectInfo(out string result)
        {
            return Execute<HeartBeatInfo>("GET", HeartBeatApi, "heartbeat", new Dictionary<string, object>(), out result);
        }

        public ConnectInfo GetRemoteConnectInfo(out string result)
        {
            return Execute<ConnectInfo>("GET", ConnectInfoApi, "connect_info", new Dictionary<string, object>(), out result);
        }

        /// <summary>
        /// A null pcId publishes under this machine's name.
        /// </summary>
        public ConnectInfo SetRemoteConnectInfo(string pcId, string[] ips, int port, out string result)
        {
            return Execute<ConnectInfo>("POST", ConnectInfoApi, "connect_info", new Dictionary<string, object>
            {
                { "pc_id", pcId ?? Environment.MachineName },
                { "ips", ips },
                { "port", port },
            }, out result);
        }

        public bool DeleteRemoteConnectInfo(out string result)
        {
            // DELETE sends no request data and reads no payload; only the success flag and the
            // message are used.
            bool success = ralbeRex.ExecuteRequest("DELETE", ConnectInfoApi, null, out Dictionary<string, object> responseData);
            result = GetMessage(responseData);
            return success;
        }

        /// <summary>
        /// The Type value under dataKey makes the bridge read that key of the answer as T.
        /// </summary>
        private T Execute<T>(string method, string apiName, string dataKey, Dictionary<string, object> requestData, out string result) where T : class
        {
            requestData[dataKey] = typeof(T);
            bool success = ralbeRex.ExecuteRequest(method, apiName, requestData, out Dictionary<string, object> responseData);
            result = GetMessage(responseData);
            if (success && responseData.TryGetValue(dataKey, out object data))
            {
                // A payload of another type yields null through as, the same as a failed request.
                return data as T;
            }

            return null;
        }

        private static string GetMessage(Dictionary<string, object> responseData)
        {
            // No response or no message key gives an empty string, but a message key holding null
            // gives null.
            return responseData != null && responseData.TryGetValue("message", out object message) ? message?.ToString() : string.Empty;
        }
    }
}
