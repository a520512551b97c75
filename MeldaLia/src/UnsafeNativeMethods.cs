/*
 * Declares the kernel32 call that returns the operating-system id of the calling thread.
 */
using System.Runtime.InteropServices;

namespace MeldaLia
{
	internal static class UnsafeNativeMethods
	{
		[DllImport("kernel32.dll")]
		internal static extern uint GetCurrentThreadId();
	}
}
