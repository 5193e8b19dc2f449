// Stand-in for the maker's CommonLib.Extensions: the string and reader helpers that wellaRia calls.
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using CommonLib.Databases;

namespace CommonLib.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Escapes a value for a quoted SQL string literal; null gives "".
        /// </summary>
        public static string SqlString(this string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "''") ?? "";
        }

        public static string Left(this string value, int length)
        {
            if (value == null)
            {
                return "";
            }
            return value.Length <= length ? value : value.Substring(0, length);
        }

        /// <summary>
        /// Reads yyyyMMdd; default(DateTime) when the text does not parse.
        /// </summary>
        public static DateTime ToDate(this string value)
        {
            return DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date
                : default(DateTime);
        }

        public static string ToEnglishAndNumbersOnly(this string value)
        {
            return Regex.Replace(value ?? "", "[^A-Za-z0-9]", "");
        }
    }

    public static class DataRecordExtensions
    {
        /// <summary>
        /// The column's value as T; default(T) for DBNull.
        /// </summary>
        public static T Get<T>(this IDataRecord dr, string column)
        {
            var value = dr[column];
            return value == DBNull.Value ? default(T) : (T)DataReaderEx.Convert(value, typeof(T));
        }
    }
}
