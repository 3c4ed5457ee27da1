using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib
{
    /// <summary>
    /// Represents single PowerShell command. Allows to add parameters.
    /// </summary>
    #region COM
    [Guid("E5A00F4F-B3D7-4b1c-9FB6-4304236657D1")]
    [ComVisible(true)]
    #endregion
    public interface IComPowerShellCommand
    {
        /// <summary>
        /// Adds command parameter without value. Usually for switches.
        /// </summary>
        /// <param name="name">Name of command parameter w/o '-' prefix</param>
        void AddParameterWithoutValue(string name);
        /// <summary>
        /// Adds string command parameter.
        /// </summary>
        /// <param name="name">Name of command parameter w/o '-' prefix</param>
        /// <param name="value">String value of parameter</param>
        void AddStringParameter(string name, string value);
        /// <summary>
        /// Adds GUID command parameter.
        /// </summary>
        /// <param name="name">Name of command parameter w/o '-' prefix</param>
        /// <param name="value">GUID value of parameter</param>
        void AddGuidParameter(string name, Guid value);
        /// <summary>
        /// Adds integer command parameter.
        /// </summary>
        /// <param name="name">Name of command parameter w/o '-' prefix</param>
        /// <param name="value">Integer value of parameter</param>
        void AddIntegerParameter(string name, int value);
        /// <summary>
        /// Adds long integer command parameter.
        /// </summary>
        /// <param name="name">Name of command parameter w/o '-' prefix</param>
        /// <param name="value">Long integer value of parameter</param>
        void AddLongIntegerParameter(string name, long value);
        /// <summary>
        /// Adds boolean command parameter.
        /// </summary>
        /// <param name="name">Name of command parameter w/o '-' prefix</param>
        /// <param name="value">Boolean value of parameter</param>
        void AddBooleanParameter(string name, bool value);
        /// <summary>
        /// Adds 'null' command parameter.
        /// </summary>
        /// <param name="name">Name of command parameter w/o '-' prefix</param>
        void AddNullParameter(string name);
    }
}
