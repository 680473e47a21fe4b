using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    /// <summary>
    /// Free memory (required by the cabinet extraction engine)
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FdiMemFreeDelegate(System.IntPtr mem);
}
