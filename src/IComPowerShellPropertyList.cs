using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Collection of object's properties
    /// </summary>
    #region COM
    [Guid("B3B955E7-4BCD-4041-87A2-FFE880788977")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellPropertyList
    {
        /// <summary>
        /// Length of properties collection.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Allows to iterate over property collection.
        /// </summary>
        /// <param name="index">Zero-based index of property.</param>
        /// <returns>Object's property on specified position.</returns>
        IComPowerShellProperty this[int index] { get; }
    }
}
