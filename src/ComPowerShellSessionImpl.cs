/*
 * Owns one PowerShell runspace, local or remote, obtained from a provider that the constructor
 * chooses. The runspace is opened during construction and reopened from the same provider whenever
 * CreatePipeline finds it not Opened, so a dropped remote connection is rebuilt on the next
 * pipeline. Close closes an open runspace and then disposes the session. After disposal,
 * CreatePipeline and Close throw ObjectDisposedException.
 */
using System;
using System.Management.Automation.Runspaces;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellSessionImpl: IDisposable, IComPowerShellSession
    {
        /// <summary>
        /// Kept so that a replacement runspace gets the same settings.
        /// </summary>
        IRunspaceProvider RunspaceProvider;
        Runspace RunspaceInstance;
        /// <summary>
        /// Set once by Dispose(bool) and never cleared.
        /// </summary>
        private bool IsDisposed;

        public ComPowerShellSessionImpl(string connectionUri, string schemeUri, string username, string password,
            Authentication authentication)
        {
            RunspaceProvider = new RemoteRunspaceProvider(connectionUri, schemeUri, username, password, authentication);
            OpenRunSpace();
        }
        
        public ComPowerShellSessionImpl(string[] additionalSnapins)
        {
            RunspaceProvider = new LocalRunspaceProvider(additionalSnapins);
            OpenRunSpace();
        }

        ~ComPowerShellSessionImpl()
        {
            Dispose(false);
        }

        #region IDisposable members

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IComPowerShellSession members 

        public virtual IComPowerShellPipeline CreatePipeline()
        {
            EnsureNotDisposed();
            OpenRunSpaceIfNeeded();
            return new ComPowerShellPipeline(RunspaceInstance.CreatePipeline());
        }

        public virtual void Close()
        {
            EnsureNotDisposed();
            CloseRunSpace();
            Dispose();
        }

        #endregion

        private void EnsureNotDisposed()
        {
            if (IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        }

        private void EnsureOpened()
        {
            // Broken rethrows the reason the runtime recorded; any other state that is not Opened
            // gets a generic error.
            switch (RunspaceInstance.RunspaceStateInfo.State)
            {
                case RunspaceState.Opened: 
                    return;
                case RunspaceState.Broken:
                    throw RunspaceInstance.RunspaceStateInfo.Reason;
                default:
                    throw new InvalidOperationException("Runspace is not in opened state.");
            }
        }

        private void OpenRunSpace()
        {
            // Always a fresh runspace; OpenRunSpaceIfNeeded disposes the previous one before
            // calling here.
            RunspaceInstance = RunspaceProvider.ProvideRunspace();
            try
            {
                RunspaceInstance.Open();
            }
            catch (Exception e)
            {
                RunspaceInstance.Dispose();
                // Wrapping lets a remoting transport error code become the HRESULT that COM
                // callers see.
                throw new RunspaceOpenException(e);
            }
            // Open can return without throwing while the state is still not Opened. This check
            // turns that into an exception, and the runspace is released.
            try
            {
                // A failure in this check also disposes the runspace before the exception leaves.
                EnsureOpened();
            }
            catch
            {
                RunspaceInstance.Dispose();
                throw;
            }
        }

        private void OpenRunSpaceIfNeeded()
        {
            // For example, a runspace that went Broken is disposed here and a new one is opened.
            if (RunspaceInstance != null && RunspaceInstance.RunspaceStateInfo.State == RunspaceState.Opened) return;
            if (RunspaceInstance != null)
                RunspaceInstance.Dispose();
            OpenRunSpace();
        }

        private void CloseRunSpace()
        {
            // A runspace in any state other than Opened, such as Broken, is not closed, only
            // disposed later.
            if (RunspaceInstance != null && RunspaceInstance.RunspaceStateInfo.State == RunspaceState.Opened)
            {
                RunspaceInstance.Close();
            }
        }

        /// <summary>
        /// IsDisposed makes repeated calls, such as Close followed by Dispose, release the runspace
        /// once; the finalizer path leaves the runspace untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (RunspaceInstance != null)
                    {
                        RunspaceInstance.Dispose();
                        RunspaceInstance = null;
                    }
                }
                IsDisposed = true;
            }
        }
    }
}
