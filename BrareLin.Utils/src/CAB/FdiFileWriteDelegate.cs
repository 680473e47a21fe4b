/*
 * Cdecl write callback for native code; SizeParamIndex = 2 sizes the buffer array from cb.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileWriteDelegate(IntPtr hf, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] buffer, int cb);
}
