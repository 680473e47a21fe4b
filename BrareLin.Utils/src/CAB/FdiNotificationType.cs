namespace BrareLin.Utils.CAB
{
    /// <summary>
    /// The type of FDI notification.  These correspond to constants defined by FDI.
    /// </summary>
    public enum FdiNotificationType
    {
        /// <summary>
        /// Implicit values run 0 to 5, so reordering breaks FDI's constants.
        /// </summary>
        CabinetInfo,
        PartialFile,
        CopyFile,
        CloseFileInfo,
        NextCabinet,
        Enumerate
    }
}
