using System;
using System.Runtime.InteropServices;

namespace Gardalia.Win32
{
    /// <summary>
    /// The SECURITY_ATTRIBUTES block that CreateEvent takes. It carries a security descriptor with
    /// a null DACL, which grants everyone all access; Dispose frees the descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SecurityAttributes : IDisposable
    {
        private const uint SECURITY_DESCRIPTOR_REVISION = 1;
        /// <summary>
        /// The size of an absolute SECURITY_DESCRIPTOR on 64-bit Windows, enough on 32-bit too.
        /// </summary>
        private const int SECURITY_DESCRIPTOR_MIN_LENGTH = 40;

        private int nLength;
        private IntPtr lpSecurityDescriptor;
        private bool bInheritHandle;

        [DllImport("advapi32.dll")]
        private static extern bool InitializeSecurityDescriptor(IntPtr pSecurityDescriptor, uint dwRevision);

        [DllImport("advapi32.dll")]
        private static extern bool SetSecurityDescriptorDacl(IntPtr pSecurityDescriptor, bool bDaclPresent, IntPtr pDacl, bool bDaclDefaulted);

        public SecurityAttributes()
        {
            nLength = Marshal.SizeOf(typeof(SecurityAttributes));
            bInheritHandle = false;
            lpSecurityDescriptor = Marshal.AllocHGlobal(SECURITY_DESCRIPTOR_MIN_LENGTH);
            InitializeSecurityDescriptor(lpSecurityDescriptor, SECURITY_DESCRIPTOR_REVISION);
            SetSecurityDescriptorDacl(lpSecurityDescriptor, true, IntPtr.Zero, false);
        }

        public void Dispose()
        {
            if (lpSecurityDescriptor != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(lpSecurityDescriptor);
                lpSecurityDescriptor = IntPtr.Zero;
            }
        }
    }
}
