/*
 * Splits a Windows command line into arguments using the shell's CommandLineToArgvW, then copies
 * each returned string into managed memory before the native block is freed with LocalFree. It
 * also declares the delegate signature for a window message handler that reports through an out
 * flag whether it handled the message.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace Microsoft.Shell
{
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
        private static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        private static extern IntPtr _LocalFree(IntPtr hMem);

        public static string[] CommandLineToArgvW(string cmdLine)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                argv = _CommandLineToArgvW(cmdLine, out int numArgs);
                if (argv == IntPtr.Zero)
                    throw new Win32Exception();

                var arguments = new string[numArgs];
                // This is 4 bytes in a 32-bit process and 8 in a 64-bit one, so entry 2 sits at
                // offset 8 or 16.
                int pointerSize = Marshal.SizeOf(typeof(IntPtr));
                for (int index = 0; index < numArgs; index++)
                {
                    IntPtr argument = Marshal.ReadIntPtr(argv, index * pointerSize);
                    // The string is copied here because the native memory is freed in the finally
                    // block.
                    arguments[index] = Marshal.PtrToStringUni(argument);
                }

                return arguments;
            }
            finally
            {
                // CommandLineToArgvW returns one allocation that holds both the pointer array and
                // the strings, so a single LocalFree releases everything.
                _LocalFree(argv);
            }
        }

        public delegate IntPtr MessageHandler(Wm uMsg, IntPtr wParam, IntPtr lParam, out bool handled);
    }
}
