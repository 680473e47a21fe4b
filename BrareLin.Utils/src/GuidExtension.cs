/*
 * Turns a Guid into a ShortGuid through ShortGuid's cast.
 */
namespace BrareLin.Utils
{
    using System;

    public static class GuidExtension
    {
        public static ShortGuid ToShortGuid(this Guid guid)
        {
            return (ShortGuid)guid;
        }
    }
}
