/*
 * Carries a runspace open failure to COM callers and keeps the original message and inner
 * exception; for remoting transport errors the HResult is built from the Win32 error code, e.g.
 * code 5 gives 0x80070005.
 */
using System;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Remoting;

namespace ComPowerShellAdapterLib
{
    internal class RunspaceOpenException: Exception
    {
        public RunspaceOpenException(Exception origin)
            : base(origin.Message, origin)
        {
            PSRemotingTransportException remoteException = origin as PSRemotingTransportException;

            if (remoteException != null)
            {
                this.HResult = Utils.HresultFromErrorCode(remoteException.ErrorCode);
            }
        }
    }
}
