/*
 * Wraps one PowerShell runspace for COM callers: Initialize builds a configuration with extra
 * snap-ins and opens a runspace, CreatePipeline hands out pipelines bound to it, and Close or
 * Dispose closes and releases it. Initialize must come before CreatePipeline, and Close allows a
 * later Initialize. After Dispose, every public method throws ObjectDisposedException. The
 * RunspaceOpened and IsDisposed flags carry this state between calls.
 */
using System;
using System.Management.Automation.Runspaces;

namespace ComPowerShellAdapterLib
{
    class ComPowerShellAdapterImpl : IComPowerShellSession, IDisposable
    {
        #region Constructor, Destructor and Dispose

        ~ComPowerShellAdapterImpl()
        {
            // Passing false leaves the runspace untouched during finalization and only marks the
            // object disposed.
            Dispose(false);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion


        #region Public Methods

        public void Initialize(string[] additionalSnapins)
        {
            EnsureNotDisposed();

            // Without this guard, a second Initialize would replace an open runspace without
            // closing it.
            if (RunspaceOpened)
                throw new InvalidOperationException("Initialize was already called.");

            OpenRunSpace(additionalSnapins);
        }

        public IComPowerShellPipeline CreatePipeline()
        {
            EnsureNotDisposed();
            EnsureInitialized();

            // Each pipeline runs in this object's runspace, which Close or Dispose later releases.
            return new ComPowerShellPipeline(RunspaceInstance.CreatePipeline());
        }

        public void Close()
        {
            EnsureNotDisposed();

            CloseRunSpace();
        }

        #endregion


        #region Private Methods

        private void EnsureNotDisposed()
        {
            if (IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");
        }

        private void EnsureInitialized()
        {
            if (RunspaceOpened == false)
                throw new InvalidOperationException("Initialize was not called yet.");
        }

        private void OpenRunSpace(string[] additionalSnapins)
        {
            RunspaceConfiguration rc = RunspaceConfiguration.Create();
            // A null array throws here before any runspace exists, and an empty array opens a
            // runspace with only the default configuration.
            foreach (string additionalSnapin in additionalSnapins)
            {
                PSSnapInException snapInException = null;
                rc.AddPSSnapIn(additionalSnapin, out snapInException);
            }
            this.RunspaceInstance = RunspaceFactory.CreateRunspace(rc);
            try
            {
                this.RunspaceInstance.Open();
            }
            catch
            {
                // A runspace that failed to open is released here, as CloseRunSpace skips it.
                this.RunspaceInstance.Dispose();
                this.RunspaceInstance = null;
                throw;
            }
            // The flag is set only after Open succeeds, so after a failed open Initialize can be
            // called again.
            this.RunspaceOpened = true;
        }

        private void CloseRunSpace()
        {
            if (this.RunspaceOpened)
            {
                this.RunspaceInstance.Close();
                this.RunspaceInstance.Dispose();
                this.RunspaceInstance = null;
                this.RunspaceOpened = false;
            }
        }

        /// <summary>
        /// Dispose() passes true and the finalizer passes false. After the first call, later calls
        /// do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                    CloseRunSpace();
                IsDisposed = true;
            }
        }
        #endregion


        #region Variables

        private Runspace RunspaceInstance;
        private bool RunspaceOpened = false;
        private bool IsDisposed = false;

        #endregion
    }
}
