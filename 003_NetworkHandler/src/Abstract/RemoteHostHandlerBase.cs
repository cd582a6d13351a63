/*
 * Keeps a concurrent table of connected remote hosts, keyed by remote ID, and caps how many may be
 * connected at once. Add admits a host only if the table has room and, when criteria are set, its
 * app type and version pass a check in both directions. SendMessage and BroadcastMessage look up
 * the stored host, write its local ID into the message, and pass it to the subclass's
 * SendMessageToHost, which does the actual transport. Remove and RemoveAll drop entries, and
 * GetRemoteObject returns the object stored for a host at Add.
 */
using NetworkHandler.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NetworkHandler.Abstract
{
    public abstract class RemoteHostHandlerBase
    {
        /// <summary>
        /// Defaults to one host; the constructor overwrites it.
        /// </summary>
        private int maxConnectedHostNum = 1;
        /// <summary>
        /// Keyed by the remoteHost string given to Add, and concurrent so that adds, removes and
        /// broadcasts can come from different threads.
        /// </summary>
        private ConcurrentDictionary<string, RemoteHost> connectedHosts = new ConcurrentDictionary<string, RemoteHost>();

        public List<string> ConnectedIDs
        {
            get
            {
                // Returns a new list copied from the keys, so it does not follow later adds or
                // removes.
                return connectedHosts.Keys.ToList();
            }
        }

        public List<string> ConnectedAddresses
        {
            get
            {
                return connectedHosts.Values.Select(d => d.remoteName).ToList();
            }
        }

        public int ConnectedHostNum
        {
            get
            {
                return connectedHosts.Count;
            }
        }

        /// <summary>
        /// Criteria this side accepts from remotes; a null or empty list turns off the whole type
        /// and version check in Add.
        /// </summary>
        public List<RemoteCheckCriteria> RemoteCheckCriterias { get; private set; } = new List<RemoteCheckCriteria>();

        public RemoteHostHandlerBase(int maxConnectedHostNum = 1)
        {
            this.maxConnectedHostNum = maxConnectedHostNum;
        }

        public RemoteResultType Add(string remoteHost, string remoteName, string localHost, string localName,
            object remoteObj, RemoteCheckCriteria remoteInfo, LocalAppInfo localInfo, List<RemoteCheckCriteria> remoteCheckCriterias)
        {
            // With the default cap of 1, a second Add returns OverMaxConnectedHostNumError until
            // the first host is removed.
            if(connectedHosts.Count >= maxConnectedHostNum)
            {
                return RemoteResultType.OverMaxConnectedHostNumError;
            }

            // The check runs both ways: the remote's type and version must appear in this side's
            // list, and this side's type and version must appear in the list the remote sent. Type
            // and version are matched separately, so they may come from different entries: with
            // entries (A,1) and (B,2), a remote (A,2) passes.
            if(RemoteCheckCriterias != null && RemoteCheckCriterias.Count > 0)
            {
                if(remoteInfo == null || remoteCheckCriterias == null || remoteCheckCriterias.Count == 0)
                {
                    return RemoteResultType.UnknowCheckCriteriaError;
                }

                if(RemoteCheckCriterias.FirstOrDefault(c => c != null && c.AppType == remoteInfo.AppType) == null)
                {
                    return RemoteResultType.AppTypeMismatchError;
                }
                if(RemoteCheckCriterias.FirstOrDefault(c => c != null && c.AppVersion == remoteInfo.AppVersion) == null)
                {
                    return RemoteResultType.AppVersionMismatchError;
                }

                if(remoteCheckCriterias.FirstOrDefault(c => c != null && c.AppType == localInfo.AppType) == null)
                {
                    return RemoteResultType.AppTypeMismatchError;
                }
                if(remoteCheckCriterias.FirstOrDefault(c => c != null && c.AppVersion == localInfo.AppVersion)  == null)
                {
                    return RemoteResultType.AppVersionMismatchError;
                }
            }

            // TryAdd fails only when the ID is already present, and that case is reported as
            // UnknowError.
            if(connectedHosts.TryAdd(remoteHost, new RemoteHost()
            {
                remoteID = remoteHost,
                remoteName = remoteName,
                localID = localHost,
                localName = localName,
                remoteObj = remoteObj
            }))
            {
                return RemoteResultType.Success;
            }
            else
            {
                return RemoteResultType.UnknowError;
            }
        }

        public bool Remove(string remoteHost)
        {
            RemoteHost value;
            // Returns false if the ID was not connected.
            return connectedHosts.TryRemove(remoteHost, out value);
        }

        public void RemoveAll()
        {
            connectedHosts.Clear();
        }

        public bool Contains(string remoteHost)
        {
            return connectedHosts.ContainsKey(remoteHost);
        }

        public void AddRemoteCheckCriteria(RemoteCheckCriteria criteria)
        {
            // SetRemoteCheckCriterias may have set the list to null.
            if(RemoteCheckCriterias == null)
            {
                RemoteCheckCriterias = new List<RemoteCheckCriteria>();
            }
            RemoteCheckCriterias.Add(criteria);
        }

        public void SetRemoteCheckCriterias(List<RemoteCheckCriteria> criterias)
        {
            // Stores the caller's list itself, so later changes the caller makes to that list also
            // change the checks in Add.
            RemoteCheckCriterias = criterias;
        }

        public object GetRemoteObject(string remoteHost)
        {
            // An unknown ID throws KeyNotFoundException from the indexer, unlike SendMessage,
            // which throws a plain Exception.
            return connectedHosts[remoteHost].remoteObj;
        }

        public async Task BroadcastMessage(NetworkMessage message)
        {
            // Sends to one host at a time and awaits each send. An exception from one host ends
            // the loop, so the hosts after it get nothing.
            foreach(var remoteHost in connectedHosts.Keys)
            {
                await SendMessage(remoteHost, message);
            }
        }

        public async Task SendMessage(string remoteHost, NetworkMessage message)
        {
            if(connectedHosts.TryGetValue(remoteHost, out var remote) == false)
            {
                throw new Exception(String.Concat("Can't get remote host ", remoteHost, " for send message"));
            }

            // Overwrites Address on the caller's message object, so after a broadcast it holds the
            // local ID of the last host sent to.
            message.Address = remote.localID;
            try
            {
                await SendMessageToHost(remote, message);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Subclasses supply the transport; the RemoteHost passed in carries the IDs, names and
        /// remoteObj stored by Add.
        /// </summary>
        protected abstract Task SendMessageToHost(RemoteHost remoteHost, NetworkMessage message);
    }
}
