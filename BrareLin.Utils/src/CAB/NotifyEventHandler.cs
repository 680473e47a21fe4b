/*
 * Declares the handler signature for events that carry NotifyEventArgs with their sender.
 */
namespace BrareLin.Utils.CAB
{
    public delegate void NotifyEventHandler(object sender, NotifyEventArgs e);
}
