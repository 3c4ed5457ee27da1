using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Property of the object returned by the command.
    /// </summary>
    #region COM
    [Guid("6AB16774-C31E-457F-B803-9C1FE000957C")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellProperty
    {
        /// <summary>
        /// Type of the property.
        /// </summary>
        string TypeName { get; }
        /// <summary>
        /// Name of the property.
        /// </summary>
        string PropertyName { get; }
        /// <summary>
        /// String representation of the object property.
        /// </summary>
        string Text { get; }
        /// <summary>
        /// Property value as string.
        /// </summary>
        string AsString { get; }
        /// <summary>
        /// Property value as GUID.
        /// </summary>
        Guid AsGuid { get; }
        /// <summary>
        /// Property value as integer.
        /// </summary>
        int AsInteger { get; }
        /// <summary>
        /// Property value as long integer.
        /// </summary>
        long AsLongInteger { get; }
        /// <summary>
        /// Property value as boolean.
        /// </summary>
        bool AsBoolean { get; }
        /// <summary>
        /// Property value as object.
        /// </summary>
        IComPowerShellObject AsObject { get; }
    }
}
