namespace BrareLin.Utils
{
    using System.Globalization;

    /// <summary>
    /// NumberFormatInfoEx 静态类
    /// </summary>
    public static class NumberFormatInfoEx
    {
        /// <summary>
        /// 获取 NumberFormatInfo 对象
        /// </summary>
        /// <param name="NumberDecimalSeparator">小数分割符</param>
        /// <returns></returns>
        public static NumberFormatInfo GetNumberFormatInfo(string NumberDecimalSeparator)
        {
            // With an empty group separator, "N" formatting inserts no digit grouping, e.g. 1234.5
            // with "," as separator gives "1234,5".
            return new NumberFormatInfo() { NumberDecimalSeparator = NumberDecimalSeparator, NumberGroupSeparator = "" };
        }

        /// <summary>
        /// 获取 数字 格式化字符串，比如 Mask(3)=> 0.000
        /// </summary>
        /// <param name="Digits">小数位数</param>
        /// <returns></returns>
        public static string Mask(int Digits)
        {
            // A negative Digits makes the string constructor throw ArgumentOutOfRangeException.
            return @"0." + new string('0', Digits); //比如 0.000
        }
    }
}
