/*
 * Cdecl callback that returns a handle for fileName, with date, time and attributes passed by ref.
 */
using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FciGetOpenInfoDelegate(string fileName, ref short rDate, ref short rTime, ref short attribs, ref int err, IntPtr userData);
}
