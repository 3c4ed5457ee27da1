using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Command result payload.
    /// </summary>
    #region COM
    [Guid("25785A10-BF9C-4f57-8F17-DB5D1C172EE7")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellObject
    {
        /// <summary>
        /// Payload object as text.
        /// </summary>
        string Text { get; }
        /// <summary>
        /// Checks presence of object's property.
        /// </summary>
        /// <param name="propertyName">Name of object's property.</param>
        /// <returns>True if property exists; otherwise false.</returns>
        bool HasProperty(string propertyName);
        /// <summary>
        /// Checks if object's property is an array or a collection.
        /// </summary>
        /// <param name="propertyName">Name of object's property.</param>
        /// <returns>True if property is an array; otherwise false.</returns>
        bool IsArrayProperty(string propertyName);
        /// <summary>
        /// Gets object's property by it's identifier.
        /// </summary>
        /// <param name="propertyName">Name of object's property.</param>
        /// <returns>Object's property.</returns>
        IComPowerShellProperty GetProperty(string propertyName);
        /// <summary>
        /// Gets object's array property by it's identifier.
        /// </summary>
        /// <param name="propertyName">Name of object's property.</param>
        /// <returns>Object's property.</returns>
        IComPowerShellPropertyList GetArrayProperty(string propertyName);
        /// <summary>
        /// Gets enumerable collection of object's property names.
        /// </summary>
        /// <returns>Collection of object's property names.</returns>
        IComPowerShellPropertyNameList GetPropertyNames();
    }
}
