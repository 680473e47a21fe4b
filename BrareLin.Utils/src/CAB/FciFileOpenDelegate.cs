/*
 * Cdecl callback that opens fileName using oflag and pmode and returns a native handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FciFileOpenDelegate(string fileName, int oflag, int pmode, ref int err, IntPtr userData);
}
