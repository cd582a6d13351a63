using System;

namespace NetworkHandler.Abstract
{
    /// <summary>
    /// Provide remote host element.
    /// </summary>
    public class RemoteHost
    {
        /// <summary>
        /// Internal identify of remote host.
        /// </summary>
        public string remoteID { get; set; }

        /// <summary>
        /// Gets or sets remote host name. 
        /// It may be same value as <see cref="remoteID"/>.
        /// </summary>
        /// <value>
        /// The name of the remote.
        /// </value>
        public string remoteName { get; set; }

        /// <summary>
        /// Internal identify of local host.
        /// </summary>
        public string localID { get; set; }

        /// <summary>
        /// Gets or sets local host name. 
        /// It may be same value as <see cref="localID"/>.
        /// </summary>
        /// <value>
        /// The name of the local.
        /// </value>
        public string localName { get; set; }

        /// <summary>
        /// object of remote host<see cref="System.Object"/>.
        /// </summary>
        public object remoteObj { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteHost"/> class.
        /// </summary>
        public RemoteHost()
        {
        }
    }
}
