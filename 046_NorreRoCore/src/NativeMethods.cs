/*
 * Splits a single command-line string into arguments using the Windows shell parser. Each native
 * argument is copied into a managed string before the native array is freed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace NorreRo.Core
{
	[SuppressUnmanagedCodeSecurity]
	static class NativeMethods
	{
		[DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
		static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

		public static string[] CommandLineToArgvW(string cmdLine)
		{
			IntPtr argv = IntPtr.Zero;
			try
			{
				int numArgs = 0;
				argv = _CommandLineToArgvW(cmdLine, out numArgs);
				// A zero pointer means parsing failed, so no argument array exists to read.
				if (argv == IntPtr.Zero)
					throw new Win32Exception();

				var result = new string[numArgs];
				for (int i = 0; i < numArgs; i++)
				{
					// The native result is an array of pointers, so argument i sits at offset i
					// times the pointer size, for example offset 16 for i = 2 in a 64-bit process.
					IntPtr currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
					result[i] = Marshal.PtrToStringUni(currArg);
				}
				return result;
			}
			finally
			{
				// Runs after success and after failure, and frees the array allocated by the
				// parser.
				_LocalFree(argv);
			}
		}

		[DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
		static extern IntPtr _LocalFree(IntPtr hMem);

		public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);
	}
}
