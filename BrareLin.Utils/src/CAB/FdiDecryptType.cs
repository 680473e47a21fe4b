/*
 * Decrypt callback kinds carried in the FdiDecryptEventArgs.FdiDecryptType property.
 */
namespace BrareLin.Utils.CAB
{
    public enum FdiDecryptType
    {
        NewCabinet,
        NewFolder,
        Decrypt
    }
}
