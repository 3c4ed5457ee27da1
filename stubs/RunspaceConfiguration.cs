// Stand-in for Windows PowerShell's RunspaceConfiguration, which PowerShell 7 dropped. It keeps
// only the members this library calls and hands the work on to InitialSessionState: each snap-in
// name is imported as the module that took its place in PowerShell 7.

namespace System.Management.Automation.Runspaces
{
    /// <summary>
    /// The default session state plus the modules named by AddPSSnapIn.
    /// </summary>
    public sealed class RunspaceConfiguration
    {
        #region Fields

        private InitialSessionState SessionState;

        #endregion

        private RunspaceConfiguration(InitialSessionState sessionState)
        {
            SessionState = sessionState;
        }

        #region Public Methods

        /// <summary>
        /// Starts from PowerShell's default session state.
        /// </summary>
        public static RunspaceConfiguration Create()
        {
            return new RunspaceConfiguration(InitialSessionState.CreateDefault());
        }

        /// <summary>
        /// Queues the name as a module to import when the runspace opens. A name that no module
        /// answers to makes the runspace's Open throw, so the warning is always null.
        /// </summary>
        public void AddPSSnapIn(string name, out PSSnapInException warning)
        {
            SessionState.ImportPSModule(name);
            SessionState.ThrowOnRunspaceOpenError = true;
            warning = null;
        }

        /// <summary>
        /// Lets RunspaceFactory.CreateRunspace take a configuration where it takes a session state.
        /// </summary>
        public static implicit operator InitialSessionState(RunspaceConfiguration configuration)
        {
            return configuration.SessionState;
        }

        #endregion
    }
}
