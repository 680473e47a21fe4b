/*
 * IsEmpty treats null and the empty string alike; text of only whitespace is not empty.
 */
namespace BrareLin.Utils
{
    /// <summary>
    /// String 扩展
    /// </summary>
    public static class StringExtension
    {
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
