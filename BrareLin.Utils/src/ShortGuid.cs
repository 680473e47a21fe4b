/*
 * Pairs a Guid with a 22-character text form, built once in the constructor and returned by
 * ToString.
 */
namespace BrareLin.Utils
{
    using System;

    /// <summary>
    /// The 22-character, URL-safe Base64 text form of a Guid.
    /// </summary>
    public struct ShortGuid
    {
        public ShortGuid(Guid guid)
        {
            this.Guid = guid;
            // Sixteen bytes encode to 24 Base64 characters ending in "=="; after / and + are
            // swapped, keeping 22 characters drops only that padding.
            this.Value = Convert.ToBase64String(guid.ToByteArray())
                .Replace("/", "_")
                .Replace("+", "-")
                .Substring(0, 22);
        }

        public Guid Guid { get; }

        public string Value { get; }

        public override string ToString()
        {
            return this.Value;
        }

        public static explicit operator ShortGuid(Guid guid)
        {
            return new ShortGuid(guid);
        }
    }
}
