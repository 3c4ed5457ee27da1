/*
 * Builds local runspaces from one configuration created at construction with the requested
 * snap-ins added; each ProvideRunspace call returns a new runspace that shares that configuration.
 */
using System.Management.Automation.Runspaces;

namespace ComPowerShellAdapterLib
{
    internal class LocalRunspaceProvider: IRunspaceProvider
    {
        RunspaceConfiguration Configuration;
        
        public LocalRunspaceProvider(string[] additionalSnapins)
        {
            Configuration = RunspaceConfiguration.Create();
            
            // An empty array adds no snap-ins; a null array throws here.
            foreach (var additionalSnapin in additionalSnapins)
	        {
                PSSnapInException snapInException;
                Configuration.AddPSSnapIn(additionalSnapin, out snapInException);
	        }
            
        }
        
        #region IRunspaceProvider Members

        public Runspace ProvideRunspace()
        {
            return RunspaceFactory.CreateRunspace(Configuration);
        }

        #endregion
    }
}
