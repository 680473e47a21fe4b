/*
 * Cdecl callback that requests numBytes of memory and returns a native pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiMemAllocDelegate(int numBytes);
}
