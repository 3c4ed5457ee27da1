/*
 * COM-visible choice of sign-in method; RemoteRunspaceProvider casts it by number to
 * AuthenticationMechanism, so each value must match there.
 */
using System;
using System.Runtime.InteropServices;

namespace ComPowerShellAdapterLib {
    [ComVisible(true)]
    [Guid("F7A7621C-41CD-11E5-8BF4-930C1D5D46B0")]
    public enum Authentication
    {
      Default = 0,
      Basic = 1,
      Negotiate = 2,
      NegotiateWithImplicitCredential = 3,
      Credssp = 4,
      Digest = 5,
      Kerberos = 6
    };
}
