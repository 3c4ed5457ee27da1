/*
 * Factory that lets a session build or rebuild its runspace, local or remote.
 */
using System.Management.Automation.Runspaces;

namespace ComPowerShellAdapterLib
{
    internal interface IRunspaceProvider
    {
        Runspace ProvideRunspace();
    }
}
