/*
 * COM contract for the entry object; ComPowerShellAdapter implements it, and both methods return a
 * session whose runspace is already open.
 */
using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// COM interface for ComPowerShellAdapter dll (version 2.x)
    /// </summary>
    #region COM
    [Guid("CBA508C3-F3A9-4571-9E0D-E64EB56451D2")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellAdapter
    {
        /// <summary>
        /// connectionUri must parse as a Uri; a null or empty username connects with empty
        /// credentials.
        /// </summary>
        IComPowerShellSession ConnectRemote(
            string connectionUri,
            string schemeUri,
            string username,
            string password,
            Authentication authentication
            );
        /// <summary>
        /// Each snap-in name is added to the local configuration in array order.
        /// </summary>
        IComPowerShellSession Connect(string[] additionalSnapins);
    }
}
