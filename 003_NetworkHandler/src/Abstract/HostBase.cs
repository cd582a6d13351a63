using NetworkHandler.Common;
using NetworkHandler.Security;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NetworkHandler.Abstract
{

    /// <summary>
    /// Provide host base.
    /// </summary>
    public abstract class HostBase
    {
        /// <summary>
        /// The handler
        /// </summary>
        protected HandlerBase childHandler;

        /// <summary>
        /// The certificate
        /// </summary>
        protected Certificate cert;

        /// <summary>
        /// The event handler
        /// </summary>
        protected EventHandler<NetworkEventArgs> eventHandler;

        /// <summary>
        /// Event Wait timeout seconds.
        /// </summary>
        protected int connTimeOutSeconds;

        /// <summary>
        /// The check alive ping interval seconds
        /// </summary>
        protected int checkAlivePingIntervalSeconds;

        /// <summary>
        /// The received messages
        /// </summary>
        private BlockingCollection<NetworkEventArgs> receivedMessages;

        /// <summary>
        /// The received message queue
        /// </summary>
        private readonly ConcurrentQueue<NetworkEventArgs> receivedMessageQueue = new ConcurrentQueue<NetworkEventArgs>();

        /// <summary>
        /// Gets the remaining message count.
        /// </summary>
        /// <value>
        /// The remaining message count.
        /// </value>
        public int RemainingMessageCount => this.receivedMessages.Count;

        /// <summary>
        /// Initializes the host.
        /// </summary>
        /// <returns>Task for initializing <see cref="NetworkHandler.Abstract.HostBase"/></returns>.
        public abstract Task InitializeHost(List<RemoteCheckCriteria> remoteCheckCriterias);

        /// <summary>
        /// Stops the host.
        /// </summary>
        /// <returns>Task for stopping <see cref="NetworkHandler.Abstract.HostBase"/></returns>.
        public abstract Task StopHost();

        /// <summary>
        /// Gets the connected endpoints.
        /// </summary>
        /// <returns>Default return value for <see cref="NetworkHandler.Abstract.HostBase"/></returns>.
        public abstract List<string> GetConnectedChannels();

        /// <summary>
        /// Sets the exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public abstract void SetException(Exception ex);

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <returns>Connection string of the host.</returns>
        public abstract string GetConnectionString();

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public HostStatus Status { get; private set; }

        /// <summary>
        /// Gets the information of local application.
        /// </summary>
        /// <value>
        /// The application information.
        /// </value>
        public LocalAppInfo LocalAppInfo { get; private set; }

        /// <summary>
        /// Gets the host postfix.
        /// </summary>
        /// <value>
        /// The host postfix.
        /// </value>
        public string HostNamePosfix { get; set; }  = string.Empty;

        /// <summary>
        /// Gets the host identifier.
        /// </summary>
        /// <value>
        /// The host identifier.
        /// </value>
        public string HostName
        {
            // A non-null postfix is appended to the machine name; an empty postfix gives the plain
            // machine name.
            get
            {
                if (this.HostNamePosfix != null)
                {
                    return Environment.MachineName + this.HostNamePosfix;
                }

                return this.HostNamePosfix;
            }

            set
            {
                // The setter stores the value as the host postfix.
                this.HostNamePosfix = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is connection alive].
        /// </summary>
        /// <value>
        /// <see langword="true"/> if [is connection alive]; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsConnectionAlive => this.childHandler != null && this.childHandler.IsConnectionAlive;

        /// <summary>
        /// Initializes a new instance of the <see cref="HostBase" /> class.
        /// </summary>
        /// <param name="cert">certificate of host</param>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="connTimeOutSeconds">Connect timeout seconds.</param>
        /// <param name="checkAlivePingIntervalSeconds">The check alive ping interval seconds.</param>
        /// <param name="localAppInfo">The local application information.</param>
        public HostBase(Certificate cert = null, EventHandler<NetworkEventArgs> eventHandler = null, int connTimeOutSeconds = 3, int checkAlivePingIntervalSeconds = 3, LocalAppInfo localAppInfo = null)
        {
            this.Status = HostStatus.Offline;
            this.eventHandler = eventHandler;
            this.cert = cert;
            this.connTimeOutSeconds = connTimeOutSeconds;
            this.checkAlivePingIntervalSeconds = checkAlivePingIntervalSeconds;
            // The blocking collection wraps the queue; every add and take goes through it so its
            // count stays right.
            this.receivedMessages = new BlockingCollection<NetworkEventArgs>(this.receivedMessageQueue);
            this.LocalAppInfo = localAppInfo;
        }

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <param name="command">Identify command.</param>
        /// <param name="content">The value.</param>
        /// <returns>Task to send message.</returns>
        public async Task SendMessage(NetworkCommand command, object content)
        {
            try
            {
                // Sends are refused unless the status is Online; the refusal is reported through
                // SetException.
                if (this.Status == HostStatus.Online)
                {
                    // If childHandler is null, awaiting the null task throws, and that error is
                    // reported through SetException.
                    await this.childHandler?.SendMessage(command, content);
                }
                else
                {
                    throw new Exception("Host hasn't been started.");
                }
            }
            catch (Exception ex)
            {
                this.SetException(ex);
            }
        }

        /// <summary>
        /// Processes the data.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ProcessMessage(NetworkMessage message)
        {
            this.ProcessEventArgs(new NetworkEventArgs(message));
        }

        /// <summary>
        /// Processes the data.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        public void ProcessEventArgs(NetworkEventArgs args)
        {
            // With an event handler, messages are delivered synchronously on the caller's thread
            // and never queued.
            if (this.eventHandler != null)
            {
                this.eventHandler?.Invoke(this, args);
                return;
            }

            // Queued messages are added through receivedMessages so blocking takes see them.
            this.receivedMessages.Add(args);
        }

        /// <summary>
        /// Takes the network event arguments from queue.
        /// </summary>
        /// <returns>Event argument or <see langword="null"/> if no item wasn't found from queue <see cref="NetworkEventArgs"/>.</returns>
        public NetworkEventArgs TakeMessage()
        {
            // Non-blocking; returns null when the queue is empty.
            if (this.receivedMessages.TryTake(out NetworkEventArgs args))
            {
                return args;
            }

            return null;
        }

        /// <summary>
        /// Takes the network event arguments from queue.
        /// </summary>
        /// <returns>Event argument or <see langword="null"/> if no item wasn't found from queue <see cref="NetworkEventArgs"/>.</returns>
        public NetworkEventArgs TakeMessageBlocking()
        {
            // Blocks until one item arrives, then returns it; null only if adding were completed.
            foreach (var item in this.receivedMessages.GetConsumingEnumerable())
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// Sets the status.
        /// </summary>
        /// <param name="status">The status <see cref="HostStatus"/>.</param>
        protected void SetStatus(HostStatus status)
        {
            this.Status = status;
        }


    }
}
