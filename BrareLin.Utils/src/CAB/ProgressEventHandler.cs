/*
 * Declares the handler signature for events that carry ProgressEventArgs with their sender.
 */
namespace BrareLin.Utils.CAB
{
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
