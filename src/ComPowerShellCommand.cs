/*
 * Wraps one pipeline Command so COM callers can attach typed parameters to it. The wrapper holds
 * the same Command object that the pipeline keeps in its list, so parameters added here are
 * present when Run invokes it.
 */
using System;
using System.Management.Automation.Runspaces;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellCommand: IComPowerShellCommand
    {
        #region Fields

        /// <summary>
        /// Same object held in ComPowerShellPipeline's command list; it is shared, not copied.
        /// </summary>
        Command CommandInstance;

        #endregion

        public ComPowerShellCommand(Command commandInstance)
        {
            CommandInstance = commandInstance;
        }

        #region IComPowerShellCommand members

        public void AddParameterWithoutValue(string name)
        {
            // A name alone would reach the command with a null value, which leaves a switch off, so
            // the switch is passed as present.
            CommandInstance.Parameters.Add(new CommandParameter(name, true));
        }

        public void AddStringParameter(string name, string value)
        {
            AddParameter(name, value);
        }

        public void AddGuidParameter(string name, Guid value)
        {
            AddParameter(name, value);
        }

        public void AddIntegerParameter(string name, int value)
        {
            AddParameter(name, value);
        }

        public void AddLongIntegerParameter(string name, long value)
        {
            AddParameter(name, value);
        }


        public void AddBooleanParameter(string name, bool value)
        {
            AddParameter(name, value);
        }


        /// <summary>
        /// Adds the name with a null value, unlike AddParameterWithoutValue, which passes true.
        /// </summary>
        public void AddNullParameter(string name)
        {
            CommandInstance.Parameters.Add(name);
        }

        #endregion

        /// <summary>
        /// Every typed adder funnels here with its value boxed, so the runtime sees the .NET type,
        /// e.g. an int arrives as Int32.
        /// </summary>
        private void AddParameter(string name, object value)
        {
            CommandInstance.Parameters.Add(new CommandParameter(name, value));
        }


    }
}
