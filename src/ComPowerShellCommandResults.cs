/*
 * Exposes the objects returned by one pipeline run to COM as a counted, indexed list.
 */
using System.Management.Automation;
using System.Collections.ObjectModel;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellCommandResults: IComPowerShellCommandResults
    {
        Collection<PSObject> CommandResults;

        public ComPowerShellCommandResults(Collection<PSObject> commandResults)
        {
            CommandResults = commandResults;
        }

        #region IComPowerShellCommandResults Members

        public int Count
        {
            get { return CommandResults.Count; }
        }

        public IComPowerShellObject this[int index]
        {
            // Builds a new wrapper on each read; an index outside 0 to Count-1 throws from the
            // collection.
            get { return new ComPowerShellObject(CommandResults[index]); }
        }

        #endregion
    }
}
