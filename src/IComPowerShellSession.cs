using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Connection with PowerShell. Allows building and executing commands.
    /// </summary>
    #region COM
    [Guid("BADB1EEB-8D9F-4BF5-ABCB-ACF8414CF7D1")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellSession
    {
        /// <summary>
        /// Creates PowerShell command or scripts pipeline in given session.
        /// </summary>
        /// <returns>Empty pipeline.</returns>
        IComPowerShellPipeline CreatePipeline();
        /// <summary>
        /// Closes current session. Also disposes object.
        /// </summary>
        void Close();
        
    }
}
