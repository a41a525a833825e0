/*
 * Static helpers for random strings, Unix-second timestamps and their conversion back to DateTime,
 * query-string building and parsing, colored console output, and reflection-based mapping between
 * DataRow columns and entity properties. Two pieces of state are shared: RandomStr increments the
 * static tick counter to seed each Random, and each catch block passes LogNet_text to
 * FileLog.Logger. TimeOut, DataRowToModel and GetMSSqlColoumns log exceptions instead of throwing
 * them; TimeOut then returns false and DataRowToModel returns null. CreateRandom only chooses a
 * character set and hands off to RandomStr or CreateRegionCode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace Fenritor.Common.Open
{
    public static class Functions
    {
        /// <summary>
        /// 创建GUID
        /// </summary>
        /// <returns></returns>
        public static string CreateGUID()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 创建GUID
        /// </summary>
        /// <returns></returns>
        public static string NewGuid()
        {
            // The default format includes hyphens, giving 36 characters instead of CreateGUID's
            // 32.
            return Guid.NewGuid().ToString();
        }

        #region 创建随机数
        /// <summary>
        /// 生成长度为num的随机数
        /// </summary>
        public static string RandomStr(string str, int num)
        {
            // Zero or negative lengths return an empty string before any Random is created.
            // Otherwise str must not be empty, because rnd.Next(0, 0) returns 0 and str[0] then
            // throws.
            if (1 > num)
            {
                return "";
            }
            string code = "";
            //随机种子-保证多次使用都随机的关键
            Random rnd = new Random((int)System.Threading.Interlocked.Increment(ref tick));
            for (int i = 0; i < num; i++)
            {
                // Next's upper bound is exclusive, so any index from 0 to str.Length - 1 can be
                // drawn, and characters may repeat.
                code += str[rnd.Next(0, str.Length)].ToString();
            }
            return code;
        }

        /// <summary>
        /// 生成长度为num的随机数
        /// </summary>
        /// <param name="num">随机数大小</param>
        /// <param name="state">值为:1,纯数字、2,大写字母、3,小写字母、4,数字和大写字母、5,数字和小写字母、6,大小写字母、7,随机汉字、其他,数字和大小写字母</param>
        /// <returns></returns>
        public static string CreateRandom(int num, int state)
        {
            string digits = "1234567890";

            string upperLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string lowerLetters = upperLetters.ToLower();

            // The sets are concatenated per case; for example, state 4 draws from 36 characters.
            // State 8 and any unlisted value both draw from all 62 digits and letters.
            switch (state)
            {
                case 1:
                    return RandomStr(digits, num);
                case 2:
                    return RandomStr(upperLetters, num);
                case 3:
                    return RandomStr(lowerLetters, num);
                case 4:
                    return RandomStr(digits + upperLetters, num);
                case 5:
                    return RandomStr(digits + lowerLetters, num);
                case 6:
                    return RandomStr(upperLetters + lowerLetters, num);
                case 7:
                    // State 7 bypasses RandomStr. Here num is the number of two-byte GB2312 codes,
                    // so the result has num characters.
                    return CreateRegionCode(num);
                case 8:
                    return RandomStr(digits + upperLetters + lowerLetters, num);
                default:
                    return RandomStr(digits + upperLetters + lowerLetters, num);
            }
        }

        /// <summary>
        /// 随机字符变量
        /// </summary>
        /// <param name="strlength">生成验证码字符串的长度</param>
        /// <returns>字符串</returns>
        public static string CreateChekCodeString(int strlength)
        {
            char[] character = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };
            string finalString = "";
            // Unlike RandomStr, this creates a new unseeded Random on each call. A strlength of
            // zero or less skips the loop and returns an empty string.
            Random rnd = new Random();
            for (int i = 0; i < strlength; i++)
            {
                finalString = finalString + character[rnd.Next(character.Length)];
            }
            return finalString;
        }

        //生成指定长度的随机汉字
        public static string CreateRegionCode(int strlength)
        {
            // Each character is built from four hex digits that index into this table. The first
            // byte falls between 0xB0 and 0xD6, and the second between 0xA1 and 0xFE.
            string[] strArr = new String[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f" };
            Random rnd = new Random();
            object[] outStr = new object[strlength];
            int i;
            for (i = 0; i < strlength; i++)
            {
                int rndNum1 = rnd.Next(11, 14);
                string str1 = strArr[rndNum1];

                // The Random is reseeded before each later digit, using the previous digit times
                // the current Ticks (cast to int) plus i.
                rnd = new Random(rndNum1 * (int)DateTime.Now.Ticks + i);

                int rndNum2;
                // With a leading 'd', the second digit is held to 0–6, so the first byte never
                // exceeds 0xD6.
                if (rndNum1 == 13)
                {
                    rndNum2 = rnd.Next(0, 7);
                }
                else
                {
                    rndNum2 = rnd.Next(0, 16);
                }
                string str2 = strArr[rndNum2];
                rnd = new Random(rndNum2 * (int)DateTime.Now.Ticks + i);
                int rndNum3 = rnd.Next(10, 16);
                string str3 = strArr[rndNum3];
                rnd = new Random(rndNum3 * (int)DateTime.Now.Ticks + i);
                int rndNum4;
                // A third digit of 'a' excludes 0 and a third digit of 'f' excludes 15, which
                // keeps the second byte within 0xA1–0xFE.
                if (rndNum3 == 10)
                {
                    rndNum4 = rnd.Next(1, 16);
                }
                else if (rndNum3 == 15)
                {
                    rndNum4 = rnd.Next(0, 15);
                }
                else
                {
                    rndNum4 = rnd.Next(0, 16);
                }
                string str4 = strArr[rndNum4];
                // Two hex digits become one byte; for example, "b" + "0" gives 0xB0, which is 176.
                byte byte1 = Convert.ToByte(str1 + str2, 16);
                byte byte2 = Convert.ToByte(str3 + str4, 16);
                byte[] str = new byte[] { byte1, byte2 };
                outStr.SetValue(str, i);
            }
            var sb1 = new StringBuilder();
            Encoding gb;
            // GetEncoding throws if the runtime has no gb2312 encoding available. Each stored byte
            // pair is decoded on its own below.
            gb = Encoding.GetEncoding("gb2312");
            for (i = 0; i < strlength; i++)
            {
                sb1.Append(gb.GetString((byte[])outStr[i]));
            }
            return sb1.ToString();
        }
        #endregion

        #region 系统时间戳
        /// <summary>
        /// 系统日志
        /// </summary>
        public static string LogNet_text = "//error//toole//";

        /// <summary>
        /// This counter is shared by every RandomStr call. It starts at the current ticks and only
        /// ever increases.
        /// </summary>
        private static long tick = DateTime.Now.Ticks;

        /// <summary>
        /// 系统时间戳
        /// </summary>
        /// <returns>时间戳</returns>
        public static string Time()
        {
            return GetTimeStamp().ToString();
        }

        /// <summary>
        /// 系统时间戳
        /// </summary>
        /// <returns>时间戳</returns>
        public static long GetTimeStamp()
        {
            // Convert.ToInt64 rounds the fractional seconds to the nearest whole second instead of
            // truncating; for example, 100.6 seconds becomes 101.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        /// <summary>
        /// 时间戳对比(防止用历史URL地址来访问)
        /// </summary>
        /// <param name="Span">时间戳参数</param>
        /// <param name="Minutes">分钟</param>
        /// <returns></returns>
        public static bool TimeOut(string Span, int Minutes)
        {
            // The inputs are formatted before the try so that the catch can log them.
            string parameters = string.Format("Span={0},Minutes={1} ", Span, Minutes);
            try
            {
                // Span is read as Unix seconds. A null Span converts to 0, the epoch, which gives
                // false. Non-numeric text throws FormatException and ends in the catch.
                var elapsed = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(Convert.ToDouble(Span));
                // With Minutes = 5, a stamp 3 minutes old gives true, while one 6 minutes old or 5
                // minutes in the future gives false. When Minutes is zero or negative, every
                // elapsed value meets one of the two conditions, so the result is always false.
                if (elapsed.TotalMinutes <= -Minutes || elapsed.TotalMinutes > Minutes)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                FileLog.Logger("时间戳对比(防止用历史URL地址来访问)异常" + Environment.NewLine + "参数：" + parameters, LogNet_text, null, true, true);
            }
            return false;
        }

        /// <summary>
        /// 时间转时间戳
        /// </summary>
        /// <param name="dt">要转的时间</param>
        /// <returns></returns>
        public static long GetTimeStamp(this DateTime dt)
        {
            // DateTimeOffset uses the local offset for Local or Unspecified kinds and zero for
            // Utc, so the same clock value gives different stamps depending on dt.Kind.
            return new DateTimeOffset(dt).ToUnixTimeSeconds();
        }

        /// <summary>
        /// 转换时间戳
        /// </summary>
        /// <param name="time">时间</param>
        /// <returns>时间戳</returns>
        public static int TimeLong(DateTime time)
        {
            // ToUniversalTime treats an Unspecified kind as local time. Convert.ToInt32 rounds to
            // the nearest second and throws OverflowException once the seconds exceed
            // Int32.MaxValue.
            return Convert.ToInt32((time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        /// <summary>
        /// 时间
        /// </summary>
        /// <param name="timeStamp">时间戳</param>
        /// <returns></returns>
        public static DateTime Date(int timeStamp)
        {
            // The result is this start plus timeStamp seconds plus 8 hours; for example, 60 gives
            // 8 hours and 1 minute after the start.
            DateTime dateStart = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1), TimeZoneInfo.Local); //当地时区 
            // TicksPerSecond is a long, so the product is computed in 64 bits and does not
            // overflow for any int value.
            long ticks = timeStamp * TimeSpan.TicksPerSecond;
            TimeSpan toNow = new TimeSpan(ticks); //利用一个给定的时间间隔的数字，构造一个新的 TimeSpan 对象。 
            return dateStart.Add(toNow).AddHours(8); //得到转换后的日期事件并+8小时
        }
        ///<summary>
        ///Unix时间戳转为C#格式时间
        ///</summary>
        ///<param name="timeStamp">Unix时间戳格式,例如1482115779</param>
        ///<returns>C#格式时间</returns>
        public static DateTime ConvertStringToDateTime(long timeStamp)
        {
            long time = timeStamp * TimeSpan.TicksPerSecond;
            // The start is fixed at 08:00 on the epoch day with an Unspecified kind and no
            // time-zone conversion. For example, 3600 returns 09:00 of that day on any machine.
            var start = new DateTime(1970, 1, 1, 8, 0, 0);
            long t1 = start.Ticks + time; //相加
            return new DateTime(t1);
        }
        #endregion

        #region 对QueryList获取

        /// <summary>
        /// 对QueryList获取
        /// </summary>
        /// <param name="formData">数据</param>
        /// <param name="t">类型：0解码、1编码</param>
        /// <returns></returns>
        public static string GetQueryString(this Dictionary<string, string> formData, Encoding encoding, int t = 0)
        {
            // A null or empty dictionary returns before encoding is read.
            if (null == formData || formData.Count == 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            if (t == 0)
            {
                foreach (KeyValuePair<string, string> kv in formData)
                {
                    // Only the values go through BaseExpansion with encoding.WebName, and keys are
                    // written unchanged. Pairs appear in the dictionary's enumeration order.
                    sb.AppendFormat("{0}={1}&", kv.Key, BaseExpansion.UrlDecode(kv.Value, encoding.WebName));
                }
            }
            else
            {
                foreach (KeyValuePair<string, string> kv in formData)
                {
                    sb.AppendFormat("{0}={1}&", kv.Key, BaseExpansion.UrlEncode(kv.Value, encoding.WebName));
                }
            }
            // Trim removes the '&' written after the last pair, along with any '&' at the very
            // start of the text.
            return sb.ToString().Trim(new char[] { '&' });
        }
        #endregion

        #region 获取QueryList数据
        /// <summary>
        /// 获取QueryList数据
        /// </summary>
        /// <param name="formData">QueryList格式数据</param>
        /// <returns>Dictionary</returns>
        public static Dictionary<string, string> GetQueryList(string formData)
        {
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            // formData must not be null. An empty string splits into one part with no '=', which
            // yields an empty dictionary. Values are not URL-decoded here.
            string[] queryList = formData.Split(new char[] { '&' });
            for (int i = 0; i < queryList.Length; i++)
            {
                // Parts without '=' are skipped. For "a=b=c" the value is "b=c", and a repeated
                // key makes Add throw ArgumentException.
                if (queryList[i].Contains("="))
                {
                    string[] arr = queryList[i].Split(new char[] { '=' }, 2);
                    keyValuePairs.Add(arr[0], arr[1]);
                }
            }
            return keyValuePairs;
        }
        #endregion

        #region 在控制器中提示彩色的文字信息
        //在控制器中提示彩色的文字信息
        public static void WriteLine(string msg, ConsoleColor forecolor = ConsoleColor.Red, ConsoleColor backcolor = ConsoleColor.Black)
        {
            Console.ForegroundColor = forecolor;
            Console.BackgroundColor = backcolor;
            Console.WriteLine(msg);
            // Colors are reset to gray on black, not to whatever the console used before the call.
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.BackgroundColor = ConsoleColor.Black;
        }
        #endregion

        #region 数据库

        /// <summary>
        /// 数据行转换为实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="row">数据行</param>
        /// <returns>反射后的实体</returns>
        public static T DataRowToModel<T>(DataRow row) where T : class
        {
            try
            {
                // T needs a public parameterless constructor. Without one, CreateInstance throws
                // and the catch returns null.
                T model = (T)Activator.CreateInstance(typeof(T));
                // A null row still returns the new, unfilled instance rather than null.
                if (row != null)
                {
                    foreach (PropertyInfo pi in model.GetType().GetProperties())
                    {
                        var propertyName = pi.Name;
                        if (row.Table.Columns.Contains(propertyName))
                        {
                            var value = row[propertyName];
                            // A DBNull column leaves the property at the value the constructor
                            // gave it.
                            if (!(value is DBNull))
                            {
                                // The value is converted to the property's type, e.g. an int column
                                // into a long property. A value that cannot convert throws, which
                                // makes the whole row return null.
                                pi.SetValue(model, Convert.ChangeType(value, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType), null);
                            }
                        }
                        else
                        {
                            // This runs only when no column matches the property name. Each custom
                            // attribute is tried in turn, using its first named argument, or else
                            // its first constructor argument, as the column name; for example,
                            // [DataMember(Name = "user_name")] reads column user_name. Attributes
                            // with no arguments are skipped, and a later matching attribute
                            // overwrites an earlier one's value.
                            var customAttributes = pi.CustomAttributes;
                            if (customAttributes != null && customAttributes.Count() > 0)
                            {
                                foreach (var attribute in customAttributes)
                                {
                                    if (attribute.NamedArguments.Count > 0)
                                    {
                                        propertyName = attribute.NamedArguments[0].TypedValue.Value.ToString();
                                    }
                                    else if (attribute.ConstructorArguments.Count > 0)
                                    {
                                        propertyName = attribute.ConstructorArguments[0].Value.ToString();
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                    if (row.Table.Columns.Contains(propertyName))
                                    {
                                        var value = row[propertyName];
                                        if (!(value is DBNull))
                                        {
                                            pi.SetValue(model, Convert.ChangeType(value, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType), null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return model;
            }
            catch (Exception ex)
            {
                FileLog.Logger("数据行转换为实体异常", LogNet_text, ex, true, true);
                // Because of the class constraint, default(T) is null here.
                return default(T);
            }
        }

        /// <summary>
        /// 将DataTable转换为数据列表
        /// </summary>
        /// <typeparam name="T">数据实体</typeparam>
        /// <param name="table">数据表</param>
        /// <returns>数据列表</returns>
        public static IList<T> DataTableToList<T>(this DataTable table) where T : class
        {
            // A null or empty table gives a new empty list, never null.
            if (table == null || table.Rows.Count == 0)
            {
                return new List<T>();
            }
            IList<T> ts = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T t = DataRowToModel<T>(row);
                // Rows whose conversion failed come back as null and are skipped, so the list can
                // be shorter than table.Rows.Count.
                if (t != null)
                {
                    ts.Add(t);
                }
            }
            return ts;
        }

        #region MSSQL 实体条件列表
        /// <summary>
        /// MSSQL 实体条件列表
        /// </summary>
        /// <typeparam name="T">表结构类型</typeparam>
        public static string GetMSSqlColoumns<T>(T input) where T : class
        {
            string sColoumns = string.Empty;

            // Only the runtime type of input is used, not its values. A null input selects all
            // columns.
            if (input == null)
            {
                return " * ";
            }
            foreach (PropertyInfo pi in input.GetType().GetProperties())
            {
                try
                {
                    var str = "";
                    var attr = pi.GetCustomAttribute(typeof(DataMemberAttribute));
                    // A non-blank DataMember Name is used; otherwise the property name is used.
                    // For example, Id plus Name carrying [DataMember(Name = "user_name")] gives
                    // "[Id],[user_name]".
                    if (attr is DataMemberAttribute attribute && !string.IsNullOrWhiteSpace(attribute.Name))
                    {
                        str = $"[{attribute.Name}],";
                    }

                    if (string.IsNullOrWhiteSpace(str))
                    {
                        str = $"[{pi.Name}],";
                    }
                    sColoumns += str;
                }
                catch (Exception ex)
                {
                    FileLog.Logger("获取模型数据库字段异常", LogNet_text, ex, true, true);
                }
            }
            // This drops the trailing comma. A type with no public properties leaves the string
            // empty and falls back to " * " below.
            sColoumns = sColoumns.TrimEnd(new char[] { ',' });
            if (string.IsNullOrWhiteSpace(sColoumns))
            {
                sColoumns = " * ";
            }
            return sColoumns;
        }
        #endregion

        #endregion
    }
}
