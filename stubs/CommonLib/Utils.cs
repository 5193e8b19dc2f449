// Stand-in for the maker's CommonLib utilities that wellaRia calls: masking, month ranges, the log,
// the shared cache, hashing and HTTP posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Caching;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CommonLib.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Keeps the first and last characters and stars the rest: 홍길동 gives 홍*동, 홍길 gives 홍*.
        /// </summary>
        public static string ReplaceMiddleCharsToStars(this string value)
        {
            if (string.IsNullOrEmpty(value) || value.Length == 1)
            {
                return value ?? "";
            }
            if (value.Length == 2)
            {
                return value[0] + "*";
            }
            return value[0] + new string('*', value.Length - 2) + value[value.Length - 1];
        }
    }

    public static class DateUtils
    {
        /// <summary>
        /// The first day of each month from the start's month to the end's month.
        /// </summary>
        public static IEnumerable<DateTime> LoopMonthRange(DateTime start, DateTime end)
        {
            for (var month = new DateTime(start.Year, start.Month, 1); month <= end; month = month.AddMonths(1))
            {
                yield return month;
            }
        }
    }
}

namespace CommonLib.Logs
{
    public static class LogUtils
    {
        static readonly object locker = new object();

        /// <summary>
        /// Appends the message to Logs/yyyyMMdd.log beside the program.
        /// </summary>
        public static void Save(string message)
        {
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            lock (locker)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, $"{DateTime.Now:yyyyMMdd}.log"), $"[{DateTime.Now:HH:mm:ss}] {message}{Environment.NewLine}");
            }
        }
    }
}

namespace CommonLib.Caches
{
    public class CacheManager
    {
        public static CacheManager Instance { get; } = new CacheManager();

        readonly MemoryCache cache = new MemoryCache("CommonLib");

        public bool TryGetValue<T>(string key, out T value)
        {
            if (cache.Get(key) is T found)
            {
                value = found;
                return true;
            }
            value = default(T);
            return false;
        }

        public void Add(string key, object value) => Add(key, value, ObjectCache.InfiniteAbsoluteExpiration);

        public void Add(string key, object value, DateTimeOffset absoluteExpiration) => cache.Set(key, value, absoluteExpiration);
    }
}

namespace CommonLib.Encryptions
{
    public static class EncryptUtils
    {
        /// <summary>
        /// Lower-case hex of the SHA-256 of the UTF-8 text.
        /// </summary>
        public static string GetSha256Hash(string value)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? "")).Select(b => b.ToString("x2")));
            }
        }
    }
}

namespace CommonLib.Networks
{
    /// <summary>
    /// Posts through HttpWebRequest, so an error status reaches the caller as a WebException that
    /// carries the response.
    /// </summary>
    public static class RestfulAPI
    {
        public static Task<string> Post(string url, string json, Dictionary<string, string> headers, CancellationToken cancellationToken)
        {
            return PostAsync(url, "application/json", json, headers, cancellationToken);
        }

        public static Task<string> PostAsyncLegacy(string url, string json, Dictionary<string, string> headers)
        {
            return PostAsync(url, "application/json", json, headers, CancellationToken.None);
        }

        public static Task<string> PostAsyncLegacy(string url, Dictionary<string, string> headers, Dictionary<string, string> formBody)
        {
            var body = string.Join("&", formBody.Select(kv => $"{Uri.EscapeDataString(kv.Key)}={Uri.EscapeDataString(kv.Value ?? "")}"));
            return PostAsync(url, "application/x-www-form-urlencoded", body, headers, CancellationToken.None);
        }

        static async Task<string> PostAsync(string url, string contentType, string body, Dictionary<string, string> headers, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType + "; charset=utf-8";
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                request.Headers[header.Key] = header.Value;
            }

            using (cancellationToken.Register(request.Abort))
            {
                try
                {
                    var bytes = Encoding.UTF8.GetBytes(body ?? "");
                    using (var stream = await request.GetRequestStreamAsync())
                    {
                        await stream.WriteAsync(bytes, 0, bytes.Length);
                    }
                    using (var response = await request.GetResponseAsync())
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
                catch (WebException) when (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }
        }
    }
}
