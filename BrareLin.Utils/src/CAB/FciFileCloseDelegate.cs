/*
 * Cdecl callback for native code that closes handle hf, with err passed by ref.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FciFileCloseDelegate(IntPtr hf, ref int err, IntPtr userData);
}
