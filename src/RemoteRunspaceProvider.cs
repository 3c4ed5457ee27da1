/*
 * Turns a URI, schema, credentials and Authentication choice into WS-Management connection
 * settings once, then creates a fresh remote runspace from those settings on each request.
 */
using System;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Security;

namespace ComPowerShellAdapterLib
{
    internal class RemoteRunspaceProvider: IRunspaceProvider
    {
        WSManConnectionInfo ConnectionInfo;
        
        public RemoteRunspaceProvider(string connectionUri, string schemeUri, string username, string password,
            Authentication authentication)
        {
            ConnectionInfo = new WSManConnectionInfo(new Uri(connectionUri), schemeUri,
                CreateSecureCredentials(username, password));
            // Plain numeric cast, so Authentication values must line up with
            // AuthenticationMechanism by number, e.g. Kerberos as 6.
            ConnectionInfo.AuthenticationMechanism = (AuthenticationMechanism)authentication;

            // Allows up to five server redirections per connection.
            ConnectionInfo.MaximumConnectionRedirectionCount = 5;
        }

        #region IRunspaceProvider Members

        public Runspace ProvideRunspace()
        {
            return RunspaceFactory.CreateRunspace(ConnectionInfo);
        }

        #endregion

        private PSCredential CreateSecureCredentials(string user, string password)
        {
            // A null or empty user gives empty credentials, and the password is then ignored.
            if (string.IsNullOrEmpty(user)) return PSCredential.Empty;
            var securedPassword = new SecureString();
            // Copies each character into the SecureString; a null password with a non-empty user
            // throws here.
            Array.ForEach(password.ToCharArray(), securedPassword.AppendChar);
            securedPassword.MakeReadOnly();
            return new PSCredential(user, securedPassword);
        }
    }
}
