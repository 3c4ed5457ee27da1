using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Enumerable collection of object's property names.
    /// </summary>
    #region COM
    [Guid("01098057-F43A-492F-9E00-97B91D23B7DA")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellPropertyNameList
    {
        /// <summary>
        /// Length of names collection.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Allows to iterate over name collection.
        /// </summary>
        /// <param name="index">Zero-based index of name.</param>
        /// <returns>Property name on specified position.</returns>
        string this[int index] { get; }
    }
}
