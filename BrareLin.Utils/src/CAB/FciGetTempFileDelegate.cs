/*
 * Cdecl callback given a name buffer pointer and its size, cbTempName, that returns a bool.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool FciGetTempFileDelegate(IntPtr tempName, int cbTempName, IntPtr userData);
}
