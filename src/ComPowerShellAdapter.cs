/*
 * COM entry class that opens a PowerShell session, either remote over WS-Management from a URI and
 * credentials or local with extra snap-ins. Each call builds a new session, and that session opens
 * its runspace in its constructor, so connection failures surface from these calls.
 */
using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// COM interface for ComPowerShellAdapter dll (version 2.x)
    /// </summary>
    #region COM
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    #endregion
    public class ComPowerShellAdapter : IComPowerShellAdapter
    {
        /// <summary>
        /// Used by the Guid attribute as the COM class identifier.
        /// </summary>
        internal const string ClassId = "704E22D7-4D37-474b-81B4-BAF789BD1318";

        public virtual IComPowerShellSession ConnectRemote(
            string connectionUri, 
            string schemeUri,
            string username, 
            string password, 
            Authentication authentication)
        {
            return new ComPowerShellSessionImpl(connectionUri, schemeUri, username, password, authentication);
        }

        public virtual IComPowerShellSession Connect(string[] additionalSnapins)
        {
            return new ComPowerShellSessionImpl(additionalSnapins);
        }
    }
}
