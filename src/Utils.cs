namespace ComPowerShellAdapterLib
{
    internal static class Utils
    {
        /// <summary>
        /// Turns a positive Win32 error code into a failure HRESULT. For example, 5 becomes
        /// 0x80070005.
        /// </summary>
        public static int HresultFromErrorCode(int errorCode)
        {
            // from the MAKE_HRESULT macro as defined in WinError.h in the Windows API

            var severity = 1; // failure
            var facility = 7; // FACILITY_WIN32
            var customer = 0;
            
            // Zero and negative values pass through unchanged.
            if (errorCode <= 0) return errorCode; // already an HRESULT.
            
            // Only the low 16 bits of errorCode are kept. Customer is zero, so its shift adds
            // nothing.
            return (int) (
                     ((uint) severity << 31)
                   | ((uint) facility << 16)
                   | ((uint) customer << 29)
                   | ((uint) errorCode & 0xffff));
        }
    }
}
