/*
 * Extension methods for any object. IsNull treats DBNull.Value like null, and ToInt32Nullable
 * relies on it to return null for both. ToInt32 wraps ToInt32Nullable, turning null and failed
 * conversions into a caller-given default. SerializeToJsonString passes the object to Json.NET
 * with default settings.
 */
namespace BrareLin.Utils
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// Object 扩展
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// 验证 对应引用 是否为 NULL
        /// </summary>
        /// <param name="Expr"></param>
        /// <returns></returns>
        public static bool IsNull(this Object Expr)
        {
            if (Expr == null)
                return true;
            else if (Expr == DBNull.Value)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 是否将input转换成int型
        /// </summary>
        /// <param name="Expr"></param>
        /// <returns></returns>
        public static int? ToInt32Nullable(this Object Expr)
        {
            int? Result = null;
            if (Expr.IsNull() == true)
                return Result;
            // Enums are unboxed straight to int, and anything else goes through Convert.ToInt32,
            // so the double 2.5 becomes 2 and "abc" throws FormatException.
            if (Expr is Enum)
                Result = (int)Expr;
            else
                Result = Convert.ToInt32(Expr);
            return Result;
        }
        /// <summary>
        /// 转 int，如果转换不成功，则返回默认返回 0
        /// </summary>
        /// <param name="DefaultValue">默认返回值</param>
        public static int ToInt32(this Object Expr, int DefaultValue = 0)
        {
            if (Expr is Enum)
                return (int)Expr;
            try
            {
                // Null or DBNull gives DefaultValue through ??; e.g. ToInt32("12x", 5) catches the
                // FormatException and returns 5.
                return Expr.ToInt32Nullable() ?? DefaultValue;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return DefaultValue;
            }
        }
        public static string SerializeToJsonString(this object jsonObject)
        {
            return JsonConvert.SerializeObject(jsonObject);
        }
    }
}
