using System;
using System.Text;
using System.Web;

namespace Fenritor.Common.Open
{
    /// <summary>
    /// 基础扩展
    /// </summary>
    public static class BaseExpansion
    {
        /// <summary>
        /// URL编码
        /// </summary>
        public static string UrlEncode(string value, string encodingName)
        {
            return HttpUtility.UrlEncode(value, Encoding.GetEncoding(encodingName));
        }

        /// <summary>
        /// URL解码
        /// </summary>
        public static string UrlDecode(string value, string encodingName)
        {
            return HttpUtility.UrlDecode(value, Encoding.GetEncoding(encodingName));
        }

        /// <summary>
        /// Null, DBNull and an empty string count as no value.
        /// </summary>
        public static bool IsDBNull(this object value)
        {
            return value == null || value is DBNull || (value is string text && text.Length == 0);
        }
    }
}
