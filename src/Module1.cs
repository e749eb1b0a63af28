using System.Runtime.InteropServices;
using System.Threading;

namespace FANticipator
{
    /// <summary>
    /// The C runtime's exit, Sleep and Winsock's WSACleanup under their own names. Sleep and
    /// WSACleanup are managed code, so they run where Windows' libraries are not at hand.
    /// </summary>
    public static class Module1
    {
        /// <summary>
        /// The C runtime's exit itself (Mono maps msvcrt to the C library). Environment.Exit would
        /// wait for the finalizers, and under Mono they wait for the forms lock that
        /// Application.Exit holds while it runs the FormClosing handler that calls exit.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void exit(int status);

        public static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        public static int WSACleanup()
        {
            // .NET's sockets start and clean up Winsock themselves, so nothing is left to do here.
            return 0;
        }
    }
}
