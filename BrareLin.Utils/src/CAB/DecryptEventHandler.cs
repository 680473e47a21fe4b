/*
 * Event delegate handing FdiDecryptEventArgs and the sender to subscribers.
 */
namespace BrareLin.Utils.CAB
{
    public delegate void DecryptEventHandler(object sender, FdiDecryptEventArgs e);
}
