/*
 * Declares the handler signature for events that carry NextCabinetEventArgs with their sender.
 */
namespace BrareLin.Utils.CAB
{
    public delegate void NextCabinetEventHandler(object sender, NextCabinetEventArgs e);
}
