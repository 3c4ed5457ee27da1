/*
 * Pins down the rules the public calls rest on: how error codes become HRESULTs and how
 * RunspaceOpenException takes them, that every Authentication value matches the
 * AuthenticationMechanism of the same name, how unsigned integers fit the signed accessors, and
 * that the plain and array readers refuse each other's kind.
 */
using System;
using System.Management.Automation.Remoting;
using System.Management.Automation.Runspaces;
using ComPowerShellAdapterLib;
using Xunit;

namespace ComPowerShellAdapterLib.Tests
{
    /// <summary>
    /// The rules the public calls rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void HresultFromErrorCodeMakesWin32FailuresAndPassesOthers()
        {
            // The Win32 code 5 becomes 0x80070005 (facility 7 plus the failure bit). 0x80005 keeps
            // only its low 16 bits, 5, so it gives the same HRESULT. Zero stays zero, and a value
            // that is already an HRESULT passes through unchanged.
            Assert.Equal(unchecked((int)0x80070005), Utils.HresultFromErrorCode(5));
            Assert.Equal(unchecked((int)0x80070005), Utils.HresultFromErrorCode(0x80005));
            Assert.Equal(0, Utils.HresultFromErrorCode(0));
            Assert.Equal(unchecked((int)0x80004005), Utils.HresultFromErrorCode(unchecked((int)0x80004005)));
        }

        [Fact]
        public void RunspaceOpenExceptionTakesTheTransportErrorCodeAndKeepsTheOrigin()
        {
            // With transport error code 5, the wrapper's HResult must be 0x80070005, and its
            // message and inner exception come from the transport exception.
            var transport = new PSRemotingTransportException("refused") { ErrorCode = 5 };
            var wrapped = new RunspaceOpenException(transport);
            Assert.Equal(unchecked((int)0x80070005), wrapped.HResult);
            Assert.Same(transport, wrapped.InnerException);
            Assert.Equal("refused", wrapped.Message);

            var other = new InvalidOperationException("other");
            // Any other inner exception leaves the wrapper with the default HResult that a plain
            // Exception has.
            Assert.Equal(new Exception().HResult, new RunspaceOpenException(other).HResult);
        }

        [Fact]
        public void EveryAuthenticationEqualsTheMechanismOfTheSameName()
        {
            foreach (Authentication authentication in Enum.GetValues<Authentication>())
            {
                // Enum.Parse throws if a mechanism of that name is missing, and the cast compares
                // the numeric values.
                Assert.Equal(Enum.Parse<AuthenticationMechanism>(authentication.ToString()),
                    (AuthenticationMechanism)authentication);
            }
        }

        [Fact]
        public void IntegerAccessorsTakeUnsignedValuesAndWrap()
        {
            IComPowerShellObject result = ComClientTests.RunScriptForOne("[pscustomobject]@{ U = [uint32]3000000000; UL = [uint64]::MaxValue }");
            // The accessors reinterpret the unsigned bits: 3000000000 minus 2^32 is -1294967296,
            // and the largest uint64 reads as -1.
            Assert.Equal(-1294967296, result.GetProperty("U").AsInteger);
            Assert.Equal(-1L, result.GetProperty("UL").AsLongInteger);
        }

        [Fact]
        public void PlainAndArrayReadersRejectTheOtherKind()
        {
            // Item1 of the Tuple is an object[] and Item2 is a string, so both checks can be
            // repeated on an object whose properties come from reflection.
            IComPowerShellObject result = ComClientTests.RunScriptForOne(
                "[pscustomobject]@{ Tags = @('a'); Name = 'n'; Pair = [Tuple]::Create([object[]]@('a'), 'n') }");
            Assert.Throws<InvalidOperationException>(() => result.GetProperty("Tags"));
            Assert.Throws<InvalidOperationException>(() => result.GetArrayProperty("Name"));

            IComPowerShellObject reflected = result.GetProperty("Pair").AsObject;
            Assert.True(reflected.IsArrayProperty("Item1"));
            Assert.Throws<InvalidOperationException>(() => reflected.GetProperty("Item1"));
            Assert.Throws<InvalidOperationException>(() => reflected.GetArrayProperty("Item2"));
        }
    }
}
