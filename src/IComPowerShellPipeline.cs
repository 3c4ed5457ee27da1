using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Pipeline consisting of one or more commands.
    /// </summary>
    #region COM
    [Guid("DF5E935A-0583-40fc-BB81-4F844A6CEF04")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellPipeline
    {
        /// <summary>
        /// Adds command to the pipeline.
        /// </summary>
        /// <param name="commandText">Name and path to command.</param>
        /// <returns>Input command</returns>
        IComPowerShellCommand AddCommand(string commandText);
        /// <summary>
        /// Adds script to the pipeline.
        /// </summary>
        /// <param name="scriptText">Text of the script.</param>
        void AddScript(string scriptText);
        /// <summary>
        /// Runs single command or PowerShell script.
        /// </summary>
        /// <returns>Results of the execution.</returns>
        IComPowerShellCommandResults Run();
    }
}
