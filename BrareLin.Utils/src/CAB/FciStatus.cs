/*
 * Status kinds passed as the first argument to FciStatusDelegate.
 */
namespace BrareLin.Utils.CAB
{
    public enum FciStatus
    {
        File,
        Folder,
        Cabinet,
    }
}
