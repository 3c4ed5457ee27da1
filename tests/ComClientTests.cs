/*
 * Exercises the library the way a COM client does, against a real PowerShell engine: connect a
 * session, build a pipeline from a script or from commands with typed parameters, run it once,
 * then read each result through its property accessors. Sessions are opened with snap-in or module
 * names, and each test closes its session when done. The helpers run one script per pipeline.
 * RunScriptForOne also checks that exactly one object came back, and it reads that object after
 * the session is already closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Remoting;
using ComPowerShellAdapterLib;
using Xunit;

namespace ComPowerShellAdapterLib.Tests
{
    /// <summary>
    /// One test for each public call of the library, made as a COM client makes it, on the real engine.
    /// </summary>
    public class ComClientTests
    {
        #region Helpers

        private static IComPowerShellCommandResults RunScript(IComPowerShellSession session, string script)
        {
            IComPowerShellPipeline pipeline = session.CreatePipeline();
            pipeline.AddScript(script);
            return pipeline.Run();
        }

        /// <summary>
        /// Closes the session before returning, so every test built on this helper relies on
        /// results staying readable after Close.
        /// </summary>
        internal static IComPowerShellObject RunScriptForOne(string script)
        {
            IComPowerShellSession session = new ComPowerShellAdapter().Connect(new string[0]);
            IComPowerShellCommandResults results = RunScript(session, script);
            session.Close();
            Assert.Equal(1, results.Count);
            return results[0];
        }

        #endregion

        [Fact]
        public void ConnectLoadsDefaultsAndNamedSnapinsAndRejectsUnknownNames()
        {
            var adapter = new ComPowerShellAdapter();
            IComPowerShellSession plain = adapter.Connect(new string[0]);
            // Get-Date is available with an empty name list, so default commands load without any
            // named snap-in.
            Assert.Equal("2000", RunScript(plain, "(Get-Date -Year 2000).Year")[0].Text);
            plain.Close();

            // A GUID file name keeps concurrent runs apart, and the .psm1 extension lets the path
            // be imported as a script module.
            string module = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".psm1");
            File.WriteAllText(module, "function Get-Greeting { 'loaded' }");
            // A module name and a file path can be mixed in one list; the function the file
            // defines must be callable in the session.
            IComPowerShellSession withModule = adapter.Connect(new[] { "Microsoft.PowerShell.Utility", module });
            Assert.Equal("loaded", RunScript(withModule, "Get-Greeting")[0].Text);
            withModule.Close();
            File.Delete(module);

            // An unknown name must fail at Connect itself, not later when a pipeline is run.
            Assert.Throws<RunspaceOpenException>(() => adapter.Connect(new[] { "No.Such.SnapIn" }));
        }

        [Fact]
        public void ConnectRemoteToAClosedPortThrowsBeforeReturningASession()
        {
            IComPowerShellSession session = null;
            // Port 1 on loopback is expected to refuse the connection; the lambda assigns the
            // session only if ConnectRemote returns.
            Exception failure = Record.Exception(() => session = new ComPowerShellAdapter()
                .ConnectRemote("http://127.0.0.1:1/wsman", "http://schemas.microsoft.com/powershell/Microsoft.PowerShell",
                    "", "", Authentication.Default));
            // Either exception type counts as a pass, and failure?.ToString() puts the actual
            // exception in the assert message.
            Assert.True(failure is PSRemotingTransportException || failure is RunspaceOpenException, failure?.ToString());
            Assert.Null(session);
        }

        [Fact]
        public void CommandsGetTypedParametersChainInOrderAndKeepSessionState()
        {
            IComPowerShellSession session = new ComPowerShellAdapter().Connect(new string[0]);
            // The first pipeline only defines the function, and the second pipeline can still call
            // it because both use the same session. The function prints each value's .NET type
            // name, then whether $N is null, then whether the switch was given.
            RunScript(session, "function Get-ParameterTypes { param($S, $G, $I, $L, $B, $N, [switch]$W) " +
                "(@($S, $G, $I, $L, $B) | ForEach-Object { $_.GetType().Name }) + @(($null -eq $N), $W.IsPresent) -join ' ' }");

            IComPowerShellPipeline pipeline = session.CreatePipeline();
            IComPowerShellCommand command = pipeline.AddCommand("Get-ParameterTypes");
            command.AddStringParameter("S", "text");
            command.AddGuidParameter("G", Guid.NewGuid());
            command.AddIntegerParameter("I", 1);
            command.AddLongIntegerParameter("L", 2);
            command.AddBooleanParameter("B", false);
            command.AddNullParameter("N");
            // A switch is passed by name alone, so $W.IsPresent is True.
            command.AddParameterWithoutValue("W");
            // The second command receives the first command's output and calls ToUpper on it,
            // which is why the expected text is all capitals.
            pipeline.AddCommand("ForEach-Object").AddStringParameter("MemberName", "ToUpper");
            IComPowerShellCommandResults results = pipeline.Run();
            session.Close();

            // Each typed Add method keeps its .NET type: text becomes String, the GUID stays Guid,
            // 1 becomes Int32, 2 becomes Int64 and false stays Boolean. The null parameter gives
            // True from the null check and the switch gives True.
            Assert.Equal("STRING GUID INT32 INT64 BOOLEAN TRUE TRUE", results[0].Text);
        }

        [Fact]
        public void ScriptRunsAndReturnsItsOutput()
        {
            Assert.Equal("3", RunScriptForOne("1 + 2").Text);
        }

        [Fact]
        public void FailedRunThrowsWithTheErrorAndAPipelineRunsOnce()
        {
            IComPowerShellSession session = new ComPowerShellAdapter().Connect(new string[0]);
            // Write-Error is not a terminating error in PowerShell, yet Run must still throw, with
            // the written text in the message.
            Assert.Contains("written failure", Assert.Throws<RuntimeException>(
                () => RunScript(session, "Write-Error 'written failure'")).Message);
            Assert.Contains("thrown failure", Assert.Throws<RuntimeException>(
                () => RunScript(session, "throw 'thrown failure'")).Message);

            IComPowerShellPipeline pipeline = session.CreatePipeline();
            pipeline.AddScript("1");
            pipeline.Run();
            // Once Run has been called, the pipeline rejects a second Run and any further
            // AddScript or AddCommand.
            Assert.Throws<InvalidOperationException>(() => pipeline.Run());
            Assert.Throws<InvalidOperationException>(() => pipeline.AddScript("2"));
            Assert.Throws<InvalidOperationException>(() => pipeline.AddCommand("Get-Date"));
            session.Close();
        }

        [Fact]
        public void ResultsExposeTheirPropertiesWithTypedAccessors()
        {
            IComPowerShellObject result = RunScriptForOne("[pscustomobject]@{ S = 'text'; " +
                "G = [guid]'0f8fad5b-d9cb-469f-a165-70867728950e'; I = 7; L = 8L; B = $true; N = $null }");

            // Text matches PowerShell's string form of the custom object, where the null N shows
            // as an empty value after the equals sign.
            Assert.Equal("@{S=text; G=0f8fad5b-d9cb-469f-a165-70867728950e; I=7; L=8; B=True; N=}", result.Text);
            Assert.True(result.HasProperty("S"));
            // A property that holds null counts as absent, and it is also left out of the name
            // list, which keeps the declared order.
            Assert.False(result.HasProperty("N"));
            Assert.False(result.HasProperty("Missing"));
            IComPowerShellPropertyNameList names = result.GetPropertyNames();
            Assert.Equal(new[] { "S", "G", "I", "L", "B" }, Enumerable.Range(0, names.Count).Select(i => names[i]));

            IComPowerShellProperty text = result.GetProperty("S");
            // TypeName is the assembly-qualified name, not the short type name.
            Assert.Equal(typeof(string).AssemblyQualifiedName, text.TypeName);
            Assert.Equal("S", text.PropertyName);
            Assert.Equal("text", text.Text);
            Assert.Equal("text", text.AsString);
            Assert.Equal(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), result.GetProperty("G").AsGuid);
            Assert.Equal(7, result.GetProperty("I").AsInteger);
            Assert.Equal(8L, result.GetProperty("L").AsLongInteger);
            Assert.True(result.GetProperty("B").AsBoolean);

            // GetProperty on a null-valued property throws instead of returning an empty property.
            Assert.Throws<InvalidOperationException>(() => result.GetProperty("N"));
            // The accessors do no conversion: an Int32 cannot be read as a long, and an Int64
            // cannot be read as an int.
            Assert.Throws<InvalidOperationException>(() => text.AsInteger);
            Assert.Throws<InvalidOperationException>(() => result.GetProperty("I").AsLongInteger);
            Assert.Throws<InvalidOperationException>(() => result.GetProperty("L").AsInteger);
            Assert.Throws<InvalidOperationException>(() => result.GetProperty("I").AsString);
            Assert.Throws<InvalidOperationException>(() => text.AsGuid);
            Assert.Throws<InvalidOperationException>(() => text.AsBoolean);
        }

        [Fact]
        public void ArrayAndNestedValuesAreRead()
        {
            IComPowerShellObject result = RunScriptForOne("[pscustomobject]@{ Tags = @('a', 'b'); Version = [version]'1.2'; Name = 'disk' }");

            Assert.True(result.IsArrayProperty("Tags"));
            Assert.False(result.IsArrayProperty("Version"));
            IComPowerShellPropertyList tags = result.GetArrayProperty("Tags");
            Assert.Equal(2, tags.Count);
            // Each array element is exposed as its own property and carries the array's property
            // name.
            Assert.Equal("b", tags[1].AsString);
            Assert.Equal("Tags", tags[1].PropertyName);

            // AsObject wraps a nested value so its own properties can be read, here Version's
            // Minor of 2 from '1.2'.
            IComPowerShellObject version = result.GetProperty("Version").AsObject;
            Assert.Equal(2, version.GetProperty("Minor").AsInteger);
            IComPowerShellPropertyNameList names = version.GetPropertyNames();
            Assert.Contains("Major", Enumerable.Range(0, names.Count).Select(i => names[i]));
            // A string read as an object exposes only its Length property.
            IComPowerShellPropertyNameList textNames = result.GetProperty("Name").AsObject.GetPropertyNames();
            Assert.Equal(new[] { "Length" }, Enumerable.Range(0, textNames.Count).Select(i => textNames[i]));
        }

        [Fact]
        public void ClosedSessionRejectsFurtherUse()
        {
            IComPowerShellSession session = new ComPowerShellAdapter().Connect(new string[0]);
            session.Close();
            // After Close, both CreatePipeline and a second Close throw ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => session.CreatePipeline());
            Assert.Throws<ObjectDisposedException>(() => session.Close());
        }
    }
}
