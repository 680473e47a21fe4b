/*
 * Cdecl callback for native code that requests cb bytes and returns a pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FciMemAllocDelegate(int cb);
}
