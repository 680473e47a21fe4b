/*
 * Cdecl callback for native code that deletes fileName, with err and userData passed in.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FciFileDeleteDelegate(string fileName, ref int err, IntPtr userData);
}
