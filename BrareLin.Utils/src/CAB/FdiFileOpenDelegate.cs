/*
 * Cdecl callback that opens fileName with oflag and pmode and returns a handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiFileOpenDelegate(string fileName, int oflag, int pmode);
}
