/*
 * Declares the handler signature for events that carry FilePlacedEventArgs with their sender.
 */
namespace BrareLin.Utils.CAB
{
    public delegate void FilePlacedEventHandler(object sender, FilePlacedEventArgs e);
}
