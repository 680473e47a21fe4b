/*
 * Cdecl progress callback that receives an FciStatus kind, two int values and userData.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FciStatusDelegate(FciStatus typeStatus, int cb1, int cb2, IntPtr userData);
}
