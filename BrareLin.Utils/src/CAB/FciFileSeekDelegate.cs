/*
 * Cdecl callback that moves handle hf by dist according to seektype.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FciFileSeekDelegate(IntPtr hf, int dist, int seektype, ref int err, IntPtr userData);
}
