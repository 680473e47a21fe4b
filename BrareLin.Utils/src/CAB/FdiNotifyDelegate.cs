using System.Runtime.InteropServices;

namespace BrareLin.Utils.CAB
{
    /// <summary>
    /// The cabinet extraction engine notification callback delegate
    /// </summary>
    /// <param name="fdint">Notification type that occured</param>
    /// <param name="fdin">FDINOTIFICATION structure associated w/ the notification</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiNotifyDelegate(FdiNotificationType fdint, FdiNotification fdin);
}
