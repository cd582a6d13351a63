using NetworkHandler.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NetworkHandler.Abstract
{
    /// <summary>
    /// Provide handler base.
    /// </summary>
    public abstract class HandlerBase
    {
        /// <summary>
        /// The parent host
        /// </summary>
        private readonly HostBase parentHost;

        /// <summary>
        /// The remote host handler
        /// </summary>
        protected RemoteHostHandlerBase remoteHostHandler;

        /// <summary>
        /// The maximum connected host number
        /// </summary>
        protected int maxConnectedHostNum;

        /// <summary>
        /// The connection time out seconds
        /// </summary>
        protected int connTimeOutSeconds;

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <param name="command">Identify command.</param>
        /// <param name="content">The value.</param>
        /// <returns>Data for send.</returns>
        public abstract Task SendMessage(NetworkCommand command, object content);

        /// <summary>
        /// Connects the streaming.
        /// </summary>
        /// <returns>Task for creating streaming.</returns>
        public abstract Task<bool> ConnectStreaming();

        /// <summary>
        /// Ends the streaming.
        /// </summary>
        /// <returns>Task of the end streaming.</returns>
        public abstract Task EndStreaming();

        /// <summary>
        /// Ends the connection.
        /// </summary>
        /// <returns>Task for ending connection.</returns>
        public abstract Task EndConnection();

        /// <summary>
        /// Processes the stream message.
        /// </summary>
        /// <param name="receivedData">received data</param>
        /// <param name="remoteHost">IP address of remote host</param>
        /// <param name="remoteName">Host name of remote host</param>
        /// <param name="localHost">IP address of local host</param>
        /// <param name="localName">Host name of local host</param>
        /// <param name="remoteObj">The remote object.</param>
        /// <param name="remoteMetaData">The remote meta data.</param>
        /// <param name="metaData">The meta data.</param>
        /// <returns>Processed task.</returns>
        public abstract Task ProcessStreamMessage(
            object receivedData,
            string remoteHost,
            string remoteName,
            string localHost,
            string localName,
            object remoteObj,
            object remoteMetaData = null,
            object metaData = null);

        /// <summary>
        /// Adds the remote host processing.
        /// </summary>
        /// <param name="remoteHost">IP address of remote host.</param>
        /// <param name="localHost">IP address of local host.</param>
        /// <param name="remoteMetaData">The remote meta data.</param>
        /// <param name="metaData">The meta data.</param>
        /// <returns>Task for adding remote host processing.</returns>
        protected abstract Task AddRemoteHostProcess(
            string remoteHost,
            string localHost,
            object remoteMetaData,
            object metaData);

        /// <summary>
        /// Removes the remote host processing.
        /// </summary>
        /// <param name="remoteHost">IP address of remote host.</param>
        protected abstract void RemoveRemoteHostProcess(string remoteHost);

        /// <summary>
        /// Gets the host identifier.
        /// </summary>
        /// <value>
        /// The host identifier.
        /// </value>
        public string HostName => this.parentHost?.HostName;

        /// <summary>
        /// Gets a value indicating whether is connection alive.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if [is connection alive]; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsConnectionAlive => remoteHostHandler != null && remoteHostHandler.ConnectedHostNum > 0;

        /// <summary>
        /// Gets the application information.
        /// </summary>
        /// <value>
        /// The application information.
        /// </value>
        public LocalAppInfo AppInfo => this.parentHost?.LocalAppInfo;

        /// <summary>
        /// Gets the remote check criterias.
        /// </summary>
        /// <value>
        /// The remote check criterias.
        /// </value>
        public List<RemoteCheckCriteria> RemoteCheckCriterias => this.remoteHostHandler?.RemoteCheckCriterias;

        /// <summary>
        /// Initializes a new instance of the <see cref="HandlerBase" /> class.
        /// </summary>
        /// <param name="parentHost">The parent host.</param>
        /// <param name="maxConnectedHostNum">Maximum connected host number.</param>
        /// <param name="connTimeOutSeconds">Connection time out seconds.</param>
        public HandlerBase(HostBase parentHost, int maxConnectedHostNum = 1, int connTimeOutSeconds = 3)
        {
            // parentHost may be null; HostName, AppInfo and event forwarding then yield null or do
            // nothing.
            this.parentHost = parentHost;
            this.maxConnectedHostNum = maxConnectedHostNum;
            this.connTimeOutSeconds = connTimeOutSeconds;
        }

        /// <summary>
        /// Sets the exception.
        /// </summary>
        /// <param name="ex">exception.</param>
        public void SetException(Exception ex)
        {
            // Errors go to the parent host, which turns them into Error events.
            this.parentHost?.SetException(ex);
        }

        /// <summary>
        /// Processes the value.
        /// </summary>
        /// <param name="message">Received message <see cref="MessageBase"/>.</param>
        public void ProcessMessage(NetworkMessage message)
        {
            this.ProcessEventArgs(new NetworkEventArgs(message));
        }

        /// <summary>
        /// Processes the value.
        /// </summary>
        /// <param name="args">Received message <see cref="MessageBase"/>.</param>
        public void ProcessEventArgs(NetworkEventArgs args)
        {
            // For connection-listing commands, the payload is replaced with the current address
            // list before listeners see it.
            if (args.ReceiveValue != null)
            {
                // process value of message
                switch (args.ReceiveValue.Command)
                {
                    case NetworkCommand.ShowConnections:
                    case NetworkCommand.ShowRemoteConnections:
                        // add connection info
                        args.ReceiveValue.RealData = this.ConnectedAddresses;
                        break;
                    default:
                        break;
                }
            }

            // process common message
            this.parentHost?.ProcessEventArgs(args);
        }


        /// <summary>
        /// Gets the connected addresses.
        /// </summary>
        /// <value>
        /// Sets of connected addresses.
        /// </value>
        public List<string> ConnectedAddresses => remoteHostHandler?.ConnectedAddresses;

        /// <summary>
        /// Adds the remote host.
        /// </summary>
        /// <param name="remoteHost">The remote host.</param>
        /// <param name="remoteName">Remote host name.</param>
        /// <param name="localHost">The local host.</param>
        /// <param name="localName">Local host name.</param>
        /// <param name="remoteObj">The remote object.</param>
        /// <param name="applyBaseProcess">if set to <see langword="true"/> [apply base process].</param>
        /// <param name="remoteInfo">The remote information.</param>
        /// <param name="localInfo">The local information.</param>
        /// <param name="remoteCheckCriterias">The remote check criterias.</param>
        /// <param name="remoteMetaData">The remote meta data.</param>
        /// <param name="metaData">The meta data.</param>
        /// <returns>Remote host add result.</returns>
        public RemoteResultType AddRemoteHost(
            string remoteHost,
            string remoteName,
            string localHost,
            string localName,
            object remoteObj,
            bool applyBaseProcess,
            RemoteCheckCriteria remoteInfo,
            LocalAppInfo localInfo,
            List<RemoteCheckCriteria> remoteCheckCriterias,
            object remoteMetaData,
            object metaData)
        {
            // Add decides acceptance, for example from the host limit or version criteria. Its
            // result is returned unchanged.
            var result = this.remoteHostHandler.Add(remoteHost, remoteName, localHost, localName, remoteObj, remoteInfo, localInfo, remoteCheckCriterias);

            // check add remote host result
            if (result == RemoteResultType.Success)
            {
                // apply base process
                if (applyBaseProcess)
                {
                    // Not awaited, so the ack send runs in the background and its errors are not
                    // seen here.
                    this.AddRemoteHostProcess(remoteHost, localHost, remoteMetaData, metaData);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the remote host.
        /// </summary>
        /// <param name="remoteHost">The remote host.</param>
        public void RemoveRemoteHost(string remoteHost)
        {
            // remove remote host from client handler
            if (this.remoteHostHandler.Remove(remoteHost))
            {
                // Removal events fire only when a host was actually removed, so repeat calls are
                // silent.
                this.RemoveRemoteHostProcess(remoteHost);
            }
        }

        /// <summary>
        /// Determines whether [contains remote host] [the specified remote host].
        /// </summary>
        /// <param name="remoteHost">The remote host.</param>
        /// <returns>
        ///   <c>true</c> if [contains remote host] [the specified remote host]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainRemoteHost(string remoteHost)
        {
            return this.remoteHostHandler.Contains(remoteHost);
        }

        /// <summary>
        /// Adds the remote check criterial.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        public void AddRemoteCheckCriterial(RemoteCheckCriteria criteria)
        {
            this.remoteHostHandler.AddRemoteCheckCriteria(criteria);
        }

        /// <summary>
        /// Sets the remote check criterials.
        /// </summary>
        /// <param name="criterias">The criterias.</param>
        public void SetRemoteCheckCriterials(List<RemoteCheckCriteria> criterias)
        {
            this.remoteHostHandler.SetRemoteCheckCriterias(criterias);
        }
    }
}
