/*
 * Starts, stops and feeds a remote-control connection that works either as a server listening on a
 * port or as a client dialing one of several endpoints. InitializeHost builds a ServerHost or
 * ClientHost and tries each candidate until one reports Online. StopHost tears the host down, and
 * a stop requested during initialization is deferred until initialization ends. When cloud mode is
 * on, a CloudController heartbeat keeps CloudConnectInfo in step with the address list stored in
 * the cloud: servers publish their addresses there and delete them on stop, while clients read
 * them to find a server. Setting data moves through SettingActionHandler getters and updaters,
 * optionally marshaled to the UI thread, and status text goes to a notify callback chosen per host
 * type.
 */
using NetworkHandler.Abstract;
using NetworkHandler.Common;
using NetworkHandler.GrpcHandler.Host;
using NetworkHandler.Security;
using RalbeRex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Timers;
using System.Threading.Tasks;
using System.Windows;
using NetworkHandler.SettingHandler;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static NetworkHandler.SettingHandler.SettingDataHelper;

namespace NetworkHandler.RemoteHandler
{
    public class RemoteController
    {
        #region Public Properties
        /// <summary>
        /// Inclusive bounds for a server's port string. For example, "0" or "70000" fails
        /// InitializeHost with an InvalidPort notification.
        /// </summary>
        public const int portMinValue = 1;
        public const int portMaxValue = 65535;

        /// <summary>
        /// Queried by GetPublicIPAddress. The response body must be a bare IP address, because it
        /// is parsed with IPAddress.Parse.
        /// </summary>
        public static string PublicIPService = "https://ipinfo.io/ip";
        /// <summary>
        /// Appended to the server host's name through HostNamePosfix when InitializeHost creates a
        /// ServerHost.
        /// </summary>
        public static string ServerNamePosfix = " (Remote Machine)";
        /// <summary>
        /// Floor for the keep-sync timer interval. EnableSendKeepSyncSettingTimer raises any
        /// smaller positive interval to this value.
        /// </summary>
        public static int MinSendKeepSyncSettingIntervalMs = 2000;

        /// <summary>
        /// Null when no host exists. For a server it is the bound port as text, which
        /// InitializeHost later parses with int.Parse.
        /// </summary>
        public string HostAddress
        {
            get { return host?.GetConnectionString(); }
        }

        public string HostName
        {
            get { return host?.HostName; }
        }

        /// <summary>
        /// Starts true, so callers see an error state before any attempt. InitializeHost clears it
        /// on entry and sets it again only for certificate, port, address, app-version and
        /// host-type failures, not for a candidate that merely fails to come online.
        /// </summary>
        public bool InitializeHostUnrecoverableError { get; private set; } = true;

        /// <summary>
        /// True while InitializeHost runs. StopHost checks it to defer the stop instead of acting
        /// on a half-built host.
        /// </summary>
        public bool IsInitalizingHost { get; private set; }

        /// <summary>
        /// Set by StopHost when it is called during initialization. InitializeHost's finally block
        /// then performs the stop and clears the flag.
        /// </summary>
        public bool IsWaitForStopHost { get; private set; }

        public bool IsHostAlive { get { return host != null && host.Status == HostStatus.Online; } }

        /// <summary>
        /// Requires an Online host that also reports a live peer connection. SendMessage silently
        /// drops everything while this is false.
        /// </summary>
        public bool IsConnectionAlive { get { return host != null && host.Status == HostStatus.Online && host.IsConnectionAlive; } }

        /// <summary>
        /// Last address list fetched from the cloud. The heartbeat callback refreshes it when the
        /// list changes and clears it when the list disappears; StopHost clears it in cloud mode.
        /// </summary>
        public ConnectInfo CloudConnectInfo { get; private set; }

        /// <summary>
        /// The connect info this controller set up itself. StopHost deletes the cloud entry only
        /// while the cloud list still matches it, and enabling cloud mode resets it to null.
        /// </summary>
        public ConnectInfo LocalConnectInfo { get; private set; }
        #endregion

        #region Private Properties
        /// <summary>
        /// The current ServerHost or ClientHost. It is replaced on each InitializeHost and left
        /// null when every candidate failed.
        /// </summary>
        private HostBase host;
        private HostType hostType;
        /// <summary>
        /// Non-null only while cloud mode is enabled. InitializeHost and StopHost skip all cloud
        /// steps when it is null.
        /// </summary>
        private CloudController cloudController;
        /// <summary>
        /// Handed to each host that InitializeHost creates, so that host's network events reach the
        /// caller.
        /// </summary>
        private EventHandler<NetworkEventArgs> networkEventHandler;
        /// <summary>
        /// Receives a message and a show flag, which the code sets true for failures the user must
        /// see. When it is null, notifications are dropped.
        /// </summary>
        private Action<string, bool> notifyAction;
        /// <summary>
        /// Passed unchanged to every host created afterwards as its connection time-out.
        /// </summary>
        private int connTimeOutSeconds;
        /// <summary>
        /// Notification text per host type. The client table has no cloud set or delete entries, so
        /// InvokeNotificationAction skips those notifications for clients.
        /// </summary>
        private static Dictionary<HostType, Dictionary<NotifyType, string>> NotificationMessages =
            new Dictionary<HostType, Dictionary<NotifyType, string>> {
                { HostType.Server, new Dictionary<NotifyType, string>{
                    { NotifyType.CloudConnectInfoExist, "Connection info already exists on cloud, it will be overwritten if upload current info" },
                    { NotifyType.CloudConnectInfoNotExist, "Connection info doesn't exists on cloud, no problem to upload current info" },
                    { NotifyType.CloudSetConnectInfoError, "Can't upload connection info to cloud" },
                    { NotifyType.CloudSetConnectInfoSuccess, "Upload connection info to cloud succesfully" },
                    { NotifyType.CloudDeleteConnectInfoError, "Can't delete connection info from cloud" },
                    { NotifyType.CloudDeleteConnectInfoSuccess, "Delete connection info from cloud succesfully" },
                    { NotifyType.CloudDeleteConnectInfoNotExist, "Connection info can't be deleted from cloud" },
                    { NotifyType.CloudConnectInfoUpdate, "New connection info was uploaded to cloud" },
                    { NotifyType.CloudConnectInfoDelete, "Connection info was deleted from cloud" },
                    { NotifyType.StartHostError, "Fail to start remote control" },
                    { NotifyType.StartHostSuccess, "Start remote control successfully" },
                    { NotifyType.StopHostError, "Fail to stop remote control" },
                    { NotifyType.StopHostSuccess, "Stop remote control successfully" },
                    { NotifyType.InitializingConnection, "Processing for initializing connection..." }} },
                { HostType.Client, new Dictionary<NotifyType, string>{
                    { NotifyType.CloudConnectInfoExist, "Connection info exists on cloud for start remote control" },
                    { NotifyType.CloudConnectInfoNotExist, "Connection info doesn't exists on cloud for start remote control" },
                    { NotifyType.CloudConnectInfoUpdate, "New connection info was uploaded to cloud" },
                    { NotifyType.CloudConnectInfoDelete, "Connection info was deleted from cloud" },
                    { NotifyType.StartHostError, "Fail to start remote control, input connecting address is invalid or host for remote control may not start yet" },
                    { NotifyType.StartHostSuccess, "Start remote control successfully" },
                    { NotifyType.StopHostError, "Fail to stop remote control" },
                    { NotifyType.StopHostSuccess, "Stop remote control successfully" },
                    { NotifyType.InitializingConnection, "Processing for initializing connection..." }} }
            };

        /// <summary>
        /// Periodic trigger for SendKeepSyncSettingMessage. It is null while the keep-sync push is
        /// off.
        /// </summary>
        private Timer sendKeepSyncSettingTimer;
        #endregion

        /// <summary>
        /// The defaults give a server with a 3-second time-out and no notifications. Cloud mode,
        /// the timer and the host are all set up by later calls.
        /// </summary>
        public RemoteController(HostType hostType = HostType.Server, int connTimeOutSeconds = 3, Action<string, bool> notifyAction = null)
        {
            this.hostType = hostType;
            this.connTimeOutSeconds = connTimeOutSeconds;
            this.notifyAction = notifyAction;
        }

        /// <summary>
        /// Detaches and disposes the keep-sync timer if one exists, so its Elapsed handler no
        /// longer queues sends.
        /// </summary>
        ~RemoteController()
        {
            if(sendKeepSyncSettingTimer != null)
            {
                sendKeepSyncSettingTimer.Elapsed -= SendKeepSyncSettingTimerEslapsed;
                sendKeepSyncSettingTimer.Stop();
                sendKeepSyncSettingTimer.Dispose();
            }
        }

        #region 設定相關
        public void SetNotifyAction(Action<string, bool> notifyAction)
        {
            this.notifyAction = notifyAction;
        }

        /// <summary>
        /// Read on every later call, including StopHost's cloud cleanup and the keep-sync check.
        /// Changing it while a host runs therefore changes which branches those calls take.
        /// </summary>
        public void SetHostType(HostType hostType)
        {
            this.hostType = hostType;
        }

        /// <summary>
        /// Only hosts created by later InitializeHost calls use the new value.
        /// </summary>
        public void SetConnTimeOutSeconds(int connTimeOutSeconds)
        {
            this.connTimeOutSeconds = connTimeOutSeconds;
        }

        /// <summary>
        /// Each call first disables and detaches any existing timer, so at most one timer drives
        /// the push. A zero or negative interval, such as the default −1, leaves the push off.
        /// Smaller positive values are raised: 500 becomes 2000, while 5000 stays 5000.
        /// </summary>
        public void EnableSendKeepSyncSettingTimer(int interval = -1)
        {
            if (sendKeepSyncSettingTimer != null)
            {
                sendKeepSyncSettingTimer.Enabled = false;
                sendKeepSyncSettingTimer.Elapsed -= SendKeepSyncSettingTimerEslapsed;
                sendKeepSyncSettingTimer = null;
            }
            if (interval <= 0) { return; }

            if (interval < MinSendKeepSyncSettingIntervalMs)
            {
                interval = MinSendKeepSyncSettingIntervalMs;
            }

            sendKeepSyncSettingTimer = new Timer(interval);
            sendKeepSyncSettingTimer.Elapsed += SendKeepSyncSettingTimerEslapsed;
            sendKeepSyncSettingTimer.Enabled = true;
        }
        #endregion

        #region Timer相關
        /// <summary>
        /// Elapsed is raised on a thread-pool thread. The send runs in a separate task so the
        /// handler returns at once.
        /// </summary>
        private void SendKeepSyncSettingTimerEslapsed(Object source, ElapsedEventArgs e)
        {
            Task.Run(() =>
            {
                SendKeepSyncSettingMessage();
            });
        }
        #endregion

        #region 雲端相關
        /// <summary>
        /// Any failure, including a null ralbeRex, is rethrown as an "Enable cloud mode error"
        /// exception that carries only the original message text.
        /// </summary>
        public void ProcessCloudModeEnable(IRalbeRex ralbeRex, int heartbeatInverval, Action<ConnectInfo, string> connectInfoAction)
        {
            try
            {
                // Stops any previous controller's heartbeat first, so only one heartbeat updates
                // CloudConnectInfo.
                ProcessCloudModeDisable();

                if (ralbeRex == null)
                {
                    throw new Exception("RalbeRex processing object can't be initialized");
                }

                // Heartbeat callback. It compares the cloud's address list with CloudConnectInfo,
                // overwrites msg with the outcome and passes both on to connectInfoAction. A null
                // heartbeat produces no call to connectInfoAction.
                cloudController = new CloudController(ralbeRex, heartbeatInverval, (HeartBeatInfo info, string msg) => {
                    ConnectInfo resultInfo = null;
                    if (info != null)
                    {
                        if (info.connect_info_ips != null)
                        {
                            // SequenceEqual is order-sensitive. The same addresses in a different
                            // order count as a change and trigger a refetch.
                            if (CloudConnectInfo == null || !CloudConnectInfo.ips.SequenceEqual(info.connect_info_ips))
                            {
                                if (CloudConnectInfo == null)
                                {
                                    msg = "Connect info was uploaded";
                                    InvokeNotificationAction(NotifyType.CloudConnectInfoExist);
                                }
                                else
                                {
                                    msg = "Connect info was changed";
                                    InvokeNotificationAction(NotifyType.CloudConnectInfoUpdate);
                                }

                                // The full connect info is fetched only when the list is new or
                                // changed. The result text is not used here.
                                CloudConnectInfo = cloudController.GetRemoteConnectInfo(out string cloudResult);
                                resultInfo = CloudConnectInfo;
                            }
                            else
                            {
                                // An unchanged list is passed on only to a client whose host is
                                // missing or Inactive, so the caller can start a connection with
                                // it. In every other case resultInfo stays null.
                                if (hostType == HostType.Client)
                                {
                                    if (host == null || host.Status == HostStatus.Inactive)
                                    {
                                        resultInfo = CloudConnectInfo;
                                    }
                                }

                                msg = "Connect info was not changed";
                            }
                        }
                        else if (CloudConnectInfo != null)
                        {
                            // The cloud has no list any more but one was known before, so the
                            // entry is treated as deleted and forgotten.
                            msg = "Connect info was deleted";
                            InvokeNotificationAction(NotifyType.CloudConnectInfoDelete);
                            CloudConnectInfo = null;
                        }
                        else
                        {
                            // Neither the cloud nor this controller has a list, so only a
                            // not-exist notice goes out.
                            msg = "Connect info doesn't exist";
                            InvokeNotificationAction(NotifyType.CloudConnectInfoNotExist);
                        }

                        // Every non-null heartbeat ends here. resultInfo is non-null only for a
                        // new or changed list, or for an unchanged list seen by an idle client.
                        connectInfoAction?.Invoke(resultInfo, msg);
                    }
                });

                //取得初始資訊
                HeartBeatInfo heartBeatInfo = cloudController.HeartBeatRemoteConnectInfo(out string heatResult);
                // The initial sync runs before the timer starts, so CloudConnectInfo already
                // reflects the cloud when the first heartbeat compares against it. A null
                // heartbeat counts as "not existing".
                if (heartBeatInfo?.connect_info_ips == null)
                {
                    InvokeNotificationAction(NotifyType.CloudConnectInfoNotExist);
                }
                else
                {
                    CloudConnectInfo = cloudController.GetRemoteConnectInfo(out string infoResult);
                    InvokeNotificationAction(NotifyType.CloudConnectInfoExist);
                }

                // Reset so StopHost deletes nothing from the cloud until InitializeHost uploads
                // this server's own info in the new cloud session.
                LocalConnectInfo = null;
                // Heartbeats start only after the initial state above is in place.
                cloudController.EnableHeartBeatTimer(true);
            }
            catch (Exception ex)
            {
                throw new Exception($"Enable cloud mode error: {ex.Message}");
            }
        }

        public void ProcessCloudModeDisable()
        {
            try
            {
                // When cloud mode is already off, the null-conditional call skips the timer and
                // the method does nothing.
                cloudController?.EnableHeartBeatTimer(false);
                cloudController = null;
            }
            catch (Exception ex)
            {
                throw new Exception($"Disable cloud mode error: {ex.Message}");
            }
        }
        #endregion

        #region 靜態方法
        /// <summary>
        /// 取得主機的有些是的IP清單
        /// </summary>
        /// <returns></returns>
        public static List<string> GetHostIPAddress(int? port = null)
        {
            // Local IPv4 addresses come first and the public address comes last. A failure in
            // either source is swallowed, so the list can be partial or empty instead of throwing.
            List<string> result = new List<string>();
            try
            {
                List<string> localIPList = GetLocalIPAddress(port);
                result.AddRange(localIPList);
            }
            catch { }

            try
            {
                string publicIP = GetPublicIPAddress(port);
                result.Add(publicIP);
            }
            catch { }

            return result;
        }

        /// <summary>
        /// 取得網站外部主機的公開IP
        /// </summary>
        /// <returns></returns>
        public static string GetPublicIPAddress(int? port = null)
        {
            // Throws when the service cannot be reached or returns text that does not parse as an
            // IP address; GetHostIPAddress absorbs both. Parse followed by ToString normalizes the
            // text.
            string result = IPAddress.Parse(new WebClient().DownloadString(PublicIPService)).ToString();
            if (port != null)
            {
                // For example, port 8080 appends ":8080" to the address.
                result = string.Format("{0}:{1}", result, port);
            }

            return result;
        }

        /// <summary>
        /// 取得所有區網網卡IP
        /// </summary>
        /// <returns></returns>
        public static List<string> GetLocalIPAddress(int? port = null)
        {
            List<string> result = new List<string>();
            // Resolves this machine's own host name. Only InterNetwork (IPv4) entries are kept, so
            // IPv6 addresses are dropped.
            var host = Dns.GetHostEntry(Dns.GetHostName());
            string portString = "";

            if (port != null)
            {
                portString = string.Format(":{0}", port);
            }

            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    result.Add(ip.ToString() + portString);
                }
            }

            // A machine without any IPv4 address throws instead of returning an empty list.
            if (result.Count > 0)
            {
                return result;
            }

            throw new Exception("No network adapters with an IPv4 address in the system!");
        }

        /// <summary>
        /// 取得IPEndpoint
        /// </summary>
        /// <returns></returns>
        public static IPEndPoint CreateIPEndPoint(string endPoint)
        {
            // Expects exactly one colon, as in "host:port". A missing port, or an IPv6 literal
            // (which itself contains colons), fails with FormatException.
            string[] ep = endPoint.Split(':');
            if (ep.Length != 2) throw new FormatException("Invalid ip-adress format");

            IPAddress ip;
            if (!IPAddress.TryParse(ep[0], out ip))
            {
                // A non-literal host such as "localhost" is resolved through DNS and the first
                // returned address is used. Resolution errors propagate to the caller.
                var addresses = Dns.GetHostAddresses(ep[0]);
                if (addresses != null && addresses.Length > 0)
                {
                    ip = addresses[0];
                }
            }

            if (ip == null)
            {
                throw new FormatException("Invalid ip-adress");
            }

            int port;
            // The port is only checked to be an integer here. The IPEndPoint constructor rejects
            // values outside 0–65535.
            if (!int.TryParse(ep[1], out port))
            {
                throw new FormatException("Invalid port");
            }

            return new IPEndPoint(ip, port);
        }

        /// <summary>
        /// 檢查主機上port是否有占用
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool CheckAvailableServerPort(int port)
        {
            bool isAvailable = true;

            // Evaluate current system tcp connections. This is the same information provided
            // by the netstat command line application, just in .Net strongly-typed object
            // form.  We will look through the list, and if our port we would like to use
            // in our TcpClient is occupied, we will set isAvailable to false.
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpListeners();

            // Only active TCP listeners are compared, on any local address. A port that is
            // listened on through one interface therefore counts as taken.
            foreach (IPEndPoint endpoint in tcpConnInfoArray)
            {
                if (endpoint.Port == port)
                {
                    isAvailable = false;
                    break;
                }
            }

            return isAvailable;
        }
        #endregion

        #region 執行初始化本機主機
        /// <summary>
        /// For a server, connection is a port number. For a client outside cloud mode, it is a
        /// "host:port" string. Host type, time-out and cloud mode must be set before calling. Every
        /// failure sends a StartHostError notification and is rethrown.
        /// </summary>
        public async Task InitializeHost(string connection, string certPath, string certPass, EventHandler<NetworkEventArgs> networkEventHandler, LocalAppInfo localAppInfo = null, List<RemoteCheckCriteria> remoteCheckCriterias = null)
        {
            try
            {
                // Cleared on each attempt, so the flag reflects only this run.
                InitializeHostUnrecoverableError = false;
                IsInitalizingHost = true;

                InvokeNotificationAction(NotifyType.InitializingConnection);

                this.networkEventHandler = networkEventHandler;
                Certificate cert = null;
                // An empty certPath means no certificate is used. A certificate that fails to load
                // stops initialization as unrecoverable.
                if (certPath != string.Empty)
                {
                    try
                    {
                        cert = new Certificate(certPath, certPass);
                    }
                    catch (Exception ex)
                    {
                        string msg = string.Format(RemoteNotityMessage.GetNotifyMessage(NotifyMessageType.CertError), certPath);
                        InvokeNotificationAction(msg, true);
                        InitializeHostUnrecoverableError = true;

                        throw new Exception($"Initialize certificate error with {certPath}: {ex.Message}");
                    }
                }

                // A server always has just this one entry, so its loop below runs once. A client
                // in cloud mode replaces it with the cloud's address list.
                string[] connectInfos = new string[] { connection };

                if (cloudController != null)
                {
                    if (hostType == HostType.Client)
                    {
                        //從雲端查App的主機端連線資訊
                        ConnectInfo cloudConnectInfo = cloudController.GetRemoteConnectInfo(out string result);
                        // A client in cloud mode cannot start without cloud info, and the result
                        // text explains why.
                        if (cloudConnectInfo == null)
                        {
                            throw new Exception($"Get connection info from cloud error: {result}");
                        }

                        connectInfos = cloudConnectInfo.ips;
                        CloudConnectInfo = cloudConnectInfo;
                    }
                }

                // Cleared so that a failed run leaves host null rather than pointing at an earlier
                // host.
                host = null;
                string errorMsg = string.Empty;
                string errorMessage = string.Empty;
                switch (hostType)
                {
                    case HostType.Server:
                        //註：目前本機端伺服端主機只有實作GRPC方式連線，若使用P2P需要實作

                        foreach (string info in connectInfos)
                        {
                            try
                            {
                                int port;
                                // "8080" passes when no listener holds 8080. "0", "70000" or "abc"
                                // fail the range check, and a port that is already listened on
                                // fails the availability check.
                                if (!int.TryParse(info, out port) || port < portMinValue || port > portMaxValue)
                                {
                                    errorMessage = string.Format(RemoteNotityMessage.GetNotifyMessage(NotifyMessageType.InvalidPort), portMinValue, portMaxValue);
                                }
                                else if (!CheckAvailableServerPort(port))
                                {
                                    errorMessage = string.Format(RemoteNotityMessage.GetNotifyMessage(NotifyMessageType.InvalidPortAvailable));
                                }

                                // An invalid port is unrecoverable. The throw lands in the catch
                                // below, which adds it to errorMsg.
                                if (errorMessage != string.Empty)
                                {
                                    InvokeNotificationAction(errorMessage, true);
                                    InitializeHostUnrecoverableError = true;
                                    throw new Exception(errorMessage);
                                }

                                host = new ServerHost(port, cert, networkEventHandler, connTimeOutSeconds, localAppInfo: localAppInfo);
                                host.HostNamePosfix = ServerNamePosfix;

                                // ProcessInitHost throws unless the host reaches Online, which
                                // sends control to the catch.
                                await ProcessInitHost(host, remoteCheckCriterias);

                                //目前Server主機使用GRPC方式開啟時，有可能自動換port
                                if (host.GetConnectionString() != info)
                                {
                                    // For example, requesting "5000" and binding "5001" produces
                                    // this notice, and initialization still counts as successful.
                                    InvokeNotificationAction($"Connection port {info} is invalid, auto change to port {host.GetConnectionString()}");
                                }
                                break;
                            }
                            catch (Exception ex)
                            {
                                errorMsg += Environment.NewLine + $"Initialize error with {info}: {ex.Message}";
                            }
                            // Reached only after a failure, so host stays null unless a candidate
                            // came online.
                            host = null;
                        }

                        break;

                    case HostType.Client:
                        // All entries are parsed before any connection attempt. Entries that fail
                        // to parse are recorded in errorMsg and skipped.
                        List<IPEndPoint> endPoints = new List<IPEndPoint>();
                        foreach (string info in connectInfos)
                        {
                            try
                            {
                                IPEndPoint endpoint = CreateIPEndPoint(info);
                                endPoints.Add(endpoint);
                            }
                            catch (Exception ex)
                            {
                                errorMsg += Environment.NewLine + $"Parse ip-address error with {info}: {ex.Message}";
                            }
                        }

                        // With no usable endpoint there is nothing to try, so the failure is
                        // unrecoverable.
                        if (endPoints.Count == 0)
                        {
                            errorMessage = string.Format(RemoteNotityMessage.GetNotifyMessage(NotifyMessageType.InvalidIPAddress));
                            InvokeNotificationAction(errorMessage, true);
                            InitializeHostUnrecoverableError = true;

                            throw new Exception(errorMessage);
                        }
                        else
                        {
                            // Endpoints are tried in list order, and the first one that comes
                            // Online wins.
                            foreach (IPEndPoint endpoint in endPoints)
                            {
                                try
                                {
                                    host = new ClientHost(endpoint.Address.ToString(), endpoint.Port, cert, networkEventHandler, connTimeOutSeconds, localAppInfo: localAppInfo);
                                    await ProcessInitHost(host, remoteCheckCriterias);
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    errorMsg += Environment.NewLine + $"Initialize connection error with {endpoint.Address.ToString()}:{endpoint.Port}: {ex.Message}";

                                    // An app-version mismatch from the peer ends the search at
                                    // once with an ArgumentException instead of trying the next
                                    // endpoint. Any other error falls through to the next
                                    // endpoint.
                                    RemoteException rex = ex as RemoteException;
                                    if (rex != null && rex.ErrorType == RemoteResultType.AppVersionMismatchError)
                                    {
                                        InitializeHostUnrecoverableError = true;
                                        InvokeNotificationAction(errorMsg, false);

                                        string remoteAppVersion = string.Empty;
                                        if (rex.ErrorParamaters.ContainsKey(RemoteErrorDataKey.RemoteAppVersion))
                                        {
                                            remoteAppVersion = rex.ErrorParamaters[RemoteErrorDataKey.LocalAppVersion];
                                        }

                                        // Reads localAppInfo.AppVersion, so on this path
                                        // localAppInfo must be non-null.
                                        errorMessage = string.Format(RemoteNotityMessage.GetNotifyMessage(NotifyMessageType.AppVersionMismatched), localAppInfo.AppVersion, rex.ErrorParamaters[RemoteErrorDataKey.LocalAppVersion]);
                                        InvokeNotificationAction(errorMessage, true);

                                        throw new ArgumentException(errorMessage);
                                    }
                                }
                                // Same as for the server: only failed attempts reach this line.
                                host = null;
                            }
                        }

                        break;

                    default:
                        // Any hostType other than Server or Client cannot be started and is
                        // unrecoverable.
                        InitializeHostUnrecoverableError = true;
                        errorMessage = string.Format(RemoteNotityMessage.GetNotifyMessage(NotifyMessageType.InvalidHostType), hostType);
                        InvokeNotificationAction(errorMessage, true);
                        throw new ArgumentException(errorMessage);
                }

                // Every candidate failed. errorMsg holds one line per failed parse or connection
                // attempt.
                if (host == null)
                {
                    throw new Exception("Invalid connect info: " + errorMsg);
                }

                if (cloudController != null)
                {
                    if (hostType == HostType.Server)
                    {
                        // The server uploads each local IPv4 address and its public address, each
                        // followed by the port actually bound. For example, a host bound to 5001
                        // gives entries ending in ":5001".
                        string[] ips = GetHostIPAddress(int.Parse(host.GetConnectionString())).ToArray();
                        ConnectInfo cloudConnectInfo = cloudController.SetRemoteConnectInfo(null, ips, int.Parse(connection), out string result);
                        if (cloudConnectInfo == null)
                        {
                            InvokeNotificationAction(NotifyType.CloudSetConnectInfoError);
                        }
                        else
                        {
                            InvokeNotificationAction(NotifyType.CloudSetConnectInfoSuccess);
                        }

                        // The same object becomes LocalConnectInfo, so StopHost can later tell
                        // whether the cloud entry still belongs to this server. If the upload
                        // failed, both are null.
                        CloudConnectInfo = cloudConnectInfo;
                        LocalConnectInfo = cloudConnectInfo;
                    }
                    else
                    {
                        // A client records the cloud info it connected with.
                        LocalConnectInfo = CloudConnectInfo;
                    }
                }
                else
                {
                    // Without cloud mode, a server gets the "Can't upload" notice. The client
                    // table has no such entry, so a client gets nothing.
                    InvokeNotificationAction(NotifyType.CloudSetConnectInfoError);
                }

                InvokeNotificationAction(NotifyType.StartHostSuccess);
            }
            catch (Exception ex)
            {
                InvokeNotificationAction(NotifyType.StartHostError);
                throw ex;
            }
            finally
            {
                IsInitalizingHost = false;
                // IsInitalizingHost is cleared first, so the deferred StopHost call actually stops
                // the host instead of deferring again.
                if (IsWaitForStopHost)
                {
                    await StopHost();
                    IsWaitForStopHost = false;
                }
            }
        }
        #endregion

        #region 執行停用本機主機
        /// <summary>
        /// Does nothing unless the host is Online. In cloud mode a server first tries to remove its
        /// own cloud entry; errors there are only reported and do not block the stop.
        /// </summary>
        public async Task StopHost()
        {
            try
            {
                // Deferred until InitializeHost's finally block, which calls this method again.
                if (IsInitalizingHost)
                {
                    IsWaitForStopHost = true;
                    return;
                }

                if (host == null || host.Status != HostStatus.Online) { return; }

                if (cloudController != null)
                {
                    if (hostType == HostType.Server)
                    {
                        try
                        {
                            HeartBeatInfo remoteInfo = null;
                            string result = string.Empty;
                            try
                            {
                                //取得Server端資訊 (Server IP , running)
                                remoteInfo = cloudController.HeartBeatRemoteConnectInfo(out string heatResult);
                                result = heatResult;
                            }
                            catch(Exception ex)
                            {
                                throw new Exception($"Get HeartBeatInfo error: {ex.Message}: {ex.InnerException?.Message}");
                            }

                            if (remoteInfo == null)
                            {
                                throw new Exception($"HeartBeatInfo doesn't exist: {result}");
                            }

                            try
                            {
                                if (remoteInfo != null)
                                {
                                    string message = string.Empty;
                                    // Deletes only when the cloud list equals, in order, the list
                                    // this server uploaded. An entry uploaded by another server is
                                    // left alone.
                                    if (LocalConnectInfo != null && LocalConnectInfo.ips.SequenceEqual(remoteInfo.connect_info_ips))
                                    {
                                        //將遠端Server端 連線資訊 (Server IP , running)，從RalbeRex清除
                                        if (!cloudController.DeleteRemoteConnectInfo(out string cloudResult))
                                        {
                                            InvokeNotificationAction(NotifyType.CloudDeleteConnectInfoError);
                                            message = "Delete connect info error: " + cloudResult;
                                        }
                                        else
                                        {
                                            InvokeNotificationAction(NotifyType.CloudDeleteConnectInfoSuccess);
                                        }
                                        // CloudConnectInfo is cleared even when the delete fails.
                                        CloudConnectInfo = null;
                                    }
                                    else
                                    {
                                        InvokeNotificationAction(NotifyType.CloudDeleteConnectInfoNotExist);

                                        // The message names the reason: either LocalConnectInfo is
                                        // missing or the two address lists differ.
                                        message = "Can't delete connect info: ";
                                        if (LocalConnectInfo == null)
                                        {
                                            message += "LocalConnectInfo isn't set";
                                        }
                                        else
                                        {
                                            message += $"LocalConnectInfo {LocalConnectInfo.GetIPs()} is different from the connect info in cloud {remoteInfo.GetIPs()}";
                                        }
                                    }

                                    // After a successful delete, message is empty and
                                    // InvokeNotificationAction drops it.
                                    InvokeNotificationAction(message);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception($"Delete HeartBeatInfo error: {ex.Message}: {ex.InnerException?.Message}");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Every cloud error ends here as a notification, so the host is still
                            // stopped below.
                            InvokeNotificationAction("Check and delete CloudConnectInfo error: " + ex.Message);
                        }
                    }

                    // Cleared for both host types whenever cloud mode is on, whatever the cleanup
                    // result.
                    CloudConnectInfo = null;
                    LocalConnectInfo = null;
                }

                try
                {
                    await host.StopHost();
                }
                catch (Exception ex)
                {
                    throw new Exception($"Host stops unsuccessfully: {ex.Message}");
                }

                // A stop must leave the host Inactive. Any other status is treated as a failure.
                if (host.Status != HostStatus.Inactive)
                {
                    throw new Exception("Host stops unsuccessfully: Unknown exception.");
                }

                InvokeNotificationAction(NotifyType.StopHostSuccess);
            }
            catch (Exception ex)
            {
                InvokeNotificationAction(NotifyType.StopHostError);
                throw ex;
            }
        }
        #endregion

        #region 遠端連線相關
        /// <summary>
        /// Fire-and-forget on the thread pool. Nothing is sent when no peer is connected, and
        /// failures of the send task are not observed here.
        /// </summary>
        public void SendMessage(NetworkCommand command, object data)
        {
            if (IsConnectionAlive)
            {
                Task.Run(() =>
                {
                    return host.SendMessage(command, data);
                });
            }
        }

        /// <summary>
        /// The message of the last failure reported through the notification action, or empty.
        /// </summary>
        public string LastError { get; private set; } = string.Empty;

        /// <summary>
        /// Sends the presentation's slide, connection and signal packets in one message, as JSON
        /// text; with waitForConnection false nothing is sent when no peer is connected.
        /// </summary>
        public async Task SendPresentationPackets(bool waitForConnection, List<JObject> slides, List<JObject> connections, List<RemoteControlSignalPacket> signals)
        {
            if (waitForConnection || IsConnectionAlive)
            {
                // The payload's properties are named slides, connections and signals. Unlike
                // SendMessage, this awaits the send, so its failures reach the caller.
                await host.SendMessage(NetworkCommand.Message, JsonConvert.SerializeObject(new { slides, connections, signals }));
            }
        }

        public void SendSyncSettingMessage()
        {
            // The PreSync getter receives no previous data, and its value goes out as a
            // single-item SyncSetting message.
            object result = SettingActionHandler.ExecuteGetDataFunction(SettingType.PreSync, null);

            SettingData settingData = CreateSettingData(
                CreateSettingItem(SettingType.PreSync, result));

            SendMessage(NetworkCommand.SyncSetting, settingData);
        }

        public void SendKeepSyncSettingMessage()
        {
            // Only clients push keep-sync settings, so a timer tick on a server does nothing.
            if (hostType != HostType.Client) { return; }

            List<SettingItem> settingItems = new List<SettingItem>();
            // Each type is read on its own. A failing getter is reported to the host and sent to
            // the peer as an Error message, and the remaining types still go out. Unlike
            // GetSettings, null values are included.
            foreach (SettingType type in SettingTypeHandler.RemoteKeepSyncSettingTypes)
            {
                try
                {
                    object result = SettingActionHandler.ExecuteGetDataFunction(type, null);

                    SettingItem item = CreateSettingItem(type, result);
                    settingItems.Add(item);
                }
                catch (Exception ex)
                {
                    string message = $"Send keep sync setting occured error with {type}: {ex.Message}: {ex.InnerException?.Message}";
                    host?.SetException(new Exception(message));
                    SendMessage(NetworkCommand.Error, message);
                }
            }

            // No UpdateSetting message is sent when every getter failed or the type list is empty.
            if (settingItems.Count > 0)
            {
                SettingData settingData = CreateSettingData(settingItems);
                SendMessage(NetworkCommand.UpdateSetting, settingData);
            }
        }

        public void SendUpdateSettingMessage(SettingType type, object realData = null)
        {
            if (IsConnectionAlive)
            {
                try
                {
                    // When the caller passes no value, the current one is read through the
                    // registered getter.
                    if (realData == null)
                    {
                        realData = SettingActionHandler.ExecuteGetDataFunction(type, null);
                    }

                    SettingData settingData = CreateSettingData(
                    CreateSettingItem(type, realData));

                    SendMessage(NetworkCommand.UpdateSetting, settingData);
                }
                catch (Exception ex)
                {
                    string message = $"Send update setting occured error with {type}: {ex.Message}: {ex.InnerException?.Message}";
                    host?.SetException(new Exception(message));
                    SendMessage(NetworkCommand.Error, message);
                }
            }
        }

        public void SendUpdateSettingsMessage(SettingType[] types, object realData)
        {
            try
            {
                // GetSettings reports per-type failures itself. This catch covers errors thrown
                // while building or sending the message.
                SettingData settingData = GetSettings(types, null);
                SendMessage(NetworkCommand.UpdateSetting, settingData);
            }
            catch (Exception ex)
            {
                string message = $"Send update setting occured error with {types}: {ex.Message}: {ex.InnerException?.Message}";
                host?.SetException(new Exception(message));
                SendMessage(NetworkCommand.Error, message);
            }
        }

        /// <summary>
        /// Passes preSettingData to every getter and skips null results. Failing types are reported
        /// as Error messages. A SettingData is always returned, with no items when settingTypes is
        /// empty or every getter failed.
        /// </summary>
        public SettingData GetSettings(SettingType[] settingTypes, SettingData preSettingData)
        {
            List<SettingItem> settingItems = new List<SettingItem>();
            foreach (SettingType type in settingTypes)
            {
                try
                {
                    object result = SettingActionHandler.ExecuteGetDataFunction(type, preSettingData);

                    if (result != null)
                    {
                        SettingItem item = CreateSettingItem(type, result);
                        settingItems.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    string message = $"Get setting data occured error with {type}: {ex.Message}: {ex.InnerException?.Message}";
                    host?.SetException(new Exception(message));
                    SendMessage(NetworkCommand.Error, message);
                }
            }

            return CreateSettingData(settingItems);
        }

        public void UpdateSettings(SettingData settingData)
        {
            // A null message is ignored. Each item is applied separately, so one bad item does not
            // stop the others.
            if (settingData == null) { return; }

            foreach (SettingItem item in settingData.SettingItems)
            {
                try
                {
                    if (item.Data == null) { throw new Exception("setting data is null"); }

                    Type dataType = GetSettingDataType(item.Type);
                    // The runtime type must equal GetSettingDataType exactly, so a derived type is
                    // rejected too. A rejected item is reported to the host and the peer.
                    if (item.Data.GetType() != dataType) { throw new Exception($"setting data type mismatched {item.Data.GetType()}"); }

                    SettingActionHandler.ExecuteUpdateAction(item.Type, item.Data);
                }
                catch (Exception ex)
                {
                    string message = $"Update setting occured error with {item.Type}: {ex.Message}: {ex.InnerException?.Message}";
                    host?.SetException(new Exception(message));
                    SendMessage(NetworkCommand.Error, message);
                }
            }
        }
        #endregion

        #region 設定更新者
        /// <summary>
        /// Registers the updater that SettingActionHandler runs for this setting type. By default
        /// it is wrapped to run synchronously on the WPF UI thread, so the action can touch UI
        /// objects whatever thread triggers the update; the calling thread waits until it finishes.
        /// </summary>
        public void InitUpdateAction(SettingType type, Action<object> action, bool dispatcherInvoke = true)
        {
            Action<object> callAction = action;
            if (dispatcherInvoke)
            {
                callAction = (data) =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        action(data);
                    });
                };
            }
            SettingActionHandler.InitUpdateAction(type, callAction);
        }
        #endregion

        #region 取得設定資料者
        /// <summary>
        /// Applies the same wrapping to getters, and the value produced on the UI thread is
        /// returned to the calling thread. The keep-sync timer, for example, calls these getters
        /// from a thread-pool task.
        /// </summary>
        public void InitGetDataFunction(SettingType type, Func<SettingData, object> func, bool dispatcherInvoke = true)
        {
            Func<SettingData, object> callFunc = func;
            if (dispatcherInvoke)
            {
                callFunc = (SettingData preData) =>
                {
                    return Application.Current.Dispatcher.Invoke(() =>
                    {
                        return func(preData);
                    });
                };
            }
            SettingActionHandler.InitGetDataFunction(type, callFunc);
        }
        #endregion

        #region 執行初始化主機
        /// <summary>
        /// Callers rely on the throw to mark a candidate as failed. A task that completes with the
        /// host in any status other than Online is also treated as a failure.
        /// </summary>
        private async Task ProcessInitHost(HostBase host, List<RemoteCheckCriteria> remoteCheckCriterias = null)
        {
            Task initTask = host.InitializeHost(remoteCheckCriterias);
            await initTask;
            if (host.Status != HostStatus.Online)
            {
                string message = $"Host starts unsuccessfully: ";

                if (initTask.IsFaulted)
                {
                    message += initTask.Exception.GetBaseException().Message;
                }
                else
                {
                    message += "Unknown exception.";
                }

                throw new Exception(message);
            }
        }
        #endregion

        #region 執行通知
        /// <summary>
        /// Looks up the text for the current hostType, and a missing entry is silently skipped.
        /// Types whose names end in "Error", such as StartHostError or CloudSetConnectInfoError,
        /// also store their text in LastError; the string overload never does.
        /// </summary>
        private void InvokeNotificationAction(NotifyType type, bool showMessage = false)
        {
            if (NotificationMessages.ContainsKey(hostType) &&
                NotificationMessages[hostType] != null &&
                NotificationMessages[hostType].ContainsKey(type) &&
                NotificationMessages[hostType][type] != null)
            {
                if (type.ToString().EndsWith("Error"))
                {
                    LastError = NotificationMessages[hostType][type];
                }
                InvokeNotificationAction(NotificationMessages[hostType][type], showMessage);
            }
        }

        private void InvokeNotificationAction(string message, bool showMessage = false)
        {
            // Null or empty text is dropped, and everything is dropped when no notify action is
            // set.
            if (message != null && message != string.Empty)
            {
                notifyAction?.Invoke(message, showMessage);
            }
        }
        #endregion
    }
}
