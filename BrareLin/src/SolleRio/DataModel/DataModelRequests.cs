namespace SolleRio.DataModel
{
    using System;

    /// <summary>
    /// File types of the documents the report file service stores.
    /// </summary>
    public enum ReportFileServiceType
    {
        Document_xls
    }

    /// <summary>
    /// One image for SolleRioDataModel.CreateImage: its content goes to the storage account as a
    /// blob named BlobName under FolderPath, and the created entity comes back in Image.
    /// </summary>
    public class Image_CreateRequest
    {
        public Guid Id { get; set; }
        public byte[] Content { get; set; }
        public string BlobName { get; set; }
        public string FolderPath { get; set; }
        public ImageFolder Folder { get; set; }
        public Image Image { get; set; }
    }

    /// <summary>
    /// One document for SolleRioDataModel.CreateArchivedDocument; the created entity comes back
    /// in Document.
    /// </summary>
    public class ArchiveDocument_CreateRequest
    {
        public DateTime Expires { get; set; }
        public ReportFileServiceType FileTypeEnum { get; set; }
        public string BlobName { get; set; }
        public string FolderPath { get; set; }
        public byte[] Content { get; set; }
        public ArchivedDocument Document { get; set; }
    }
}
