using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Collection of command results.
    /// </summary>
    #region COM
    [Guid("993A25F5-6337-4e30-8F64-73CDCAC9D232")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellCommandResults
    {
        /// <summary>
        /// Length of results collection.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Allows to iterate over results subsequently.
        /// </summary>
        /// <param name="index">Zero-based index of result.</param>
        /// <returns>Result on specified position.</returns>
        IComPowerShellObject this[int index] { get; }
    }
}
