using System;
using System.Linq;
using ComPowerShellAdapterLib;

namespace Example
{
    /// <summary>
    /// Plays the COM client: runs the script given as the first argument in a local session that
    /// loads the snap-ins named by the other arguments, and prints each result with its properties.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            IComPowerShellSession session = new ComPowerShellAdapter().Connect(args.Skip(1).ToArray());
            IComPowerShellPipeline pipeline = session.CreatePipeline();
            pipeline.AddScript(args[0]);
            IComPowerShellCommandResults results = pipeline.Run();
            for (int i = 0; i < results.Count; i++)
            {
                IComPowerShellObject result = results[i];
                Console.WriteLine(result.Text);
                IComPowerShellPropertyNameList names = result.GetPropertyNames();
                for (int j = 0; j < names.Count; j++)
                {
                    Console.WriteLine("  {0} = {1}", names[j], ValueText(result, names[j]));
                }
            }
            session.Close();
        }

        private static string ValueText(IComPowerShellObject result, string name)
        {
            if (!result.IsArrayProperty(name))
            {
                return result.GetProperty(name).Text;
            }
            IComPowerShellPropertyList elements = result.GetArrayProperty(name);
            return string.Join(", ", Enumerable.Range(0, elements.Count).Select(i => elements[i].Text));
        }
    }
}
