/*
 * Cdecl callback for native code that closes handle hf and returns an int.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileCloseDelegate(IntPtr hf);
}
