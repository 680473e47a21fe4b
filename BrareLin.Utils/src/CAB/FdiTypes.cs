using System;
using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    /// <summary>
    /// FDIDECRYPT structure handed to the decrypt callback; no cabinet engine reads its fields here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FdiDecrypt
    {
    }

    /// <summary>
    /// FDINOTIFICATION structure handed to the notify callback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FdiNotification
    {
    }

    public class FilePlacedEventArgs : EventArgs
    {
    }

    public class NextCabinetEventArgs : EventArgs
    {
    }

    public class NotifyEventArgs : EventArgs
    {
    }

    public class ProgressEventArgs : EventArgs
    {
    }
}
