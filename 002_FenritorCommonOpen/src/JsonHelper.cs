/*
 * Newtonsoft.Json wrapped as extension methods. ToJson and ToJsonString serialize any value,
 * formatting dates with an IsoDateTimeConverter built from the given pattern, and ToEntity
 * deserializes a string into T. Null input yields an empty string or default(T) instead of JSON
 * text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Fenritor.Common.Open
{
    /// <summary>
    /// Json操作封装
    /// </summary>
    public static class JsonHelper
    {
        #region 模型转JSON

        /// <summary>
        /// 模型转JSON
        /// </summary>
        /// <param name="value">实体</param>
        /// <param name="formatting">格式化枚举</param>
        /// <param name="dateType">日期格式</param>
        /// <returns>JSON字符串</returns>
        public static string ToJson<T>(this T value, Newtonsoft.Json.Formatting formatting = Newtonsoft.Json.Formatting.None, string dateType = "yyyy-MM-dd HH:mm:ss")
        {
            if (value == null)
            {
                // This returns string.Empty rather than the JSON literal null.
                return string.Empty;
            }
            // The pattern applies to every DateTime and DateTimeOffset in the object graph. The
            // default gives year-month-day and a 24-hour time without a time-zone offset.
            IsoDateTimeConverter timeFormat = new IsoDateTimeConverter
            {
                DateTimeFormat = dateType
            };
            return JsonConvert.SerializeObject(value, formatting, timeFormat);
        }
        #endregion

        #region JSON强制转换

        /// <summary>
        /// 转成有效的JSON字符串
        /// </summary>
        /// <param name="value">实体</param>
        /// <param name="dateType">日期格式</param>
        /// <returns>JSON字符串</returns>
        public static string ToJsonString<T>(this T value, string dateType = "yyyy-MM-dd HH:mm:ss")
        {
            if (value == null)
            {
                return string.Empty;
            }
            IsoDateTimeConverter timeFormat = new IsoDateTimeConverter
            {
                DateTimeFormat = dateType
            };
            // Identical to ToJson except that the formatting is always Indented.
            return JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.Indented, timeFormat);
        }
        #endregion

        #region JSON转换实体

        /// <summary>
        /// 从Json转换实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="value">JSON字符串</param>
        /// <returns>实体</returns>
        public static T ToEntity<T>(this string value)
        {
            if (value == null)
            {
                return default(T);
            }
            // Malformed JSON throws a Newtonsoft exception, and nothing here catches it.
            return JsonConvert.DeserializeObject<T>(value);
        }
        #endregion
    }
}
