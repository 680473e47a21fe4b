/*
 * Cdecl callback that receives an FdiDecrypt structure by reference and returns an Int32.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate Int32 FdiDecryptDelegate(ref FdiDecrypt fdid);
}
