/*
 * Marked serializable, it holds one attachment's bytes, name, name encoding, media type, content
 * id and transfer encoding, all settable after construction.
 */
namespace BrareLin.Utils
{
    using System.Net.Mime;
    using System.Text;

    [System.Serializable]
    public class MailAttachment
    {
        public MailAttachment()
        {
        }
        public MailAttachment(byte[] content) : this()
        {
            this.Content = content;
        }
        /// <summary>
        /// Chains through the byte constructor, so Content is set first; mediaType may stay null.
        /// </summary>
        public MailAttachment(string name, byte[] content, string mediaType = null) : this(content)
        {
            this.Name = name;
            this.MediaType = mediaType;
        }
        public string ContentId { get; set; }

        public byte[] Content { get; set; }

        public string Name { get; set; }

        public Encoding NameEncoding { get; set; }

        public string MediaType { get; set; }

        public TransferEncoding TransferEncoding { get; set; }
    }
}
