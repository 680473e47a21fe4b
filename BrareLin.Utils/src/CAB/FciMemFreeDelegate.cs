/*
 * Cdecl callback that takes a native memory pointer to free.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FciMemFreeDelegate(IntPtr memory);
}
