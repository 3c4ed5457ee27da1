/*
 * Collects commands and scripts for one PowerShell pipeline and runs it once. Commands are
 * buffered in a local list and copied into the runtime pipeline only when Run is called; after
 * that any further AddCommand, AddScript or Run throws. Run turns an exception from Invoke into a
 * RuntimeException carrying the message and stack trace. If the pipeline wrote to its error
 * stream, all errors are joined into one RuntimeException and the results are not returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Management.Automation.Internal;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellPipeline: IDisposable, IComPowerShellPipeline
    {
        #region Fields

        Pipeline PipelineInstance;
        List<Command> Commands;
        /// <summary>
        /// Set before Invoke, so a run that fails also blocks reuse.
        /// </summary>
        bool IsRun;

        #endregion

        public ComPowerShellPipeline(Pipeline pipelineInstance)
        {
            PipelineInstance = pipelineInstance;
            Commands = new List<Command>();
            IsRun = false;
        }

        ~ComPowerShellPipeline()
        {
            Dispose(false);
        }

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// The runtime pipeline is disposed only on the explicit Dispose path.
        /// </summary>
        private void Dispose(bool managed)
        {
            if (managed)
            {
                PipelineInstance.Dispose();
            }
        }

        #region IComPowerShellPipeline Members

        public IComPowerShellCommand AddCommand(string commandText)
        {
            EnsureNotRun();
            Command command = new Command(commandText);
            Commands.Add(command);
            return new ComPowerShellCommand(command);
        }

        public void AddScript(string scriptText)
        {
            EnsureNotRun();
            // The true flag marks the text as a script, so it is parsed as PowerShell code rather
            // than looked up as a command name.
            Command command = new Command(scriptText, true);
            Commands.Add(command);
        }

        public IComPowerShellCommandResults Run()
        {
            EnsureNotRun();
            IsRun = true;
            // Insertion order is kept, so each command feeds the next one added.
            foreach (var command in Commands)
            {
                PipelineInstance.Commands.Add(command);
            }
            Collection<PSObject> results;
            try
            {
                results = PipelineInstance.Invoke();
            }
            catch (Exception e)
            {
                var messageBuilder = new StringBuilder();
                messageBuilder.AppendLine(e.Message);
                messageBuilder.AppendLine(e.StackTrace);
                // The original exception type is not kept; callers see only its text.
                throw new RuntimeException(messageBuilder.ToString());
            }
            // Runs only after Invoke returned; non-terminating errors land here, so a run that
            // writes any error throws even when it also produced results.
            CombineErrors();
            return new ComPowerShellCommandResults(results);
        }

        private void CombineErrors()
        {
            if (PipelineInstance.Error.Count == 0) return;
            var messageBuilder = new StringBuilder();
            // Read returns AutomationNull.Value once the stream is exhausted, which ends the loop.
            var error = PipelineInstance.Error.Read();
            while (error != AutomationNull.Value)
            {
                messageBuilder.AppendLine(error.ToString());
                error = PipelineInstance.Error.Read();
            }
            throw new RuntimeException(messageBuilder.ToString());
        }

        #endregion

        private void EnsureNotRun()
        {
            if (IsRun) throw new InvalidOperationException("Run was already called.");
        }
    }
}
