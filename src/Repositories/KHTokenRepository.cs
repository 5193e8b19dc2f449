/*
 * Gets a K-Health access token, caching it per care-institution code. On a cache miss it builds a
 * transaction ID from Korea-time timestamps and posts the token body to Program.TokenURL. It then
 * deserializes the reply and caches the token for its reported lifetime. Every failure is rethrown
 * as a KHealthException that carries the date and the request body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using CommonLib.Caches;
using CommonLib.Networks;
using wellaRia.Exceptions;
using wellaRia.Models;
using Newtonsoft.Json;

namespace wellaRia.Repositories
{
    public class KHTokenRepository
    {
        /// <summary>
        /// The key includes Program.CurrentYKiho, so each institution code gets its own cached
        /// token.
        /// </summary>
        public string TokenKey => "K-HEALTH-TOKEN-KEY" + Program.CurrentYKiho;

        /// <summary>
        /// Falls back to local time when the "Korea Standard Time" zone ID cannot be found on the
        /// machine.
        /// </summary>
        private DateTime GetCurrentDate()
        {
            try
            {
                var timeZone = TimeZoneInfo.FindSystemTimeZoneById("Korea Standard Time");
                return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZone);
            }
            catch
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// A cache hit returns the stored token without a network call.
        /// </summary>
        public async Task<KHToken> GetTokenAsync()
        {
            if (CacheManager.Instance.TryGetValue<KHToken>(TokenKey, out var token))
            {
                return token;
            }

            // Declared outside the try so that the catch blocks can put the date and the body in
            // the exception. If the failure comes before they are set, they are "" and null.
            string ymd = "";
            Dictionary<string, string> body = null;
            try
            {
                var currentDate = GetCurrentDate();
                ymd = currentDate.ToString("yyyyMMdd");
                // Takes the form "{YKiho}_yyyyMMddHHmmss_AAyyyyMMdd", with both timestamps from
                // the same instant.
                var xApiTxid = $"{Program.CurrentYKiho}_{currentDate:yyyyMMddHHmmss}_AA{ymd}";
                Dictionary<string, string> headers = new Dictionary<string, string>()
                {
                    { "X-API-TXID", xApiTxid },
                };
                body = Program.BaselistRepository.GetTokenBody();
                // A "null" JSON reply leaves token null. The next line then throws, and the
                // general catch turns that into a KHealthException.
                token = JsonConvert.DeserializeObject<KHToken>(await RestfulAPI.PostAsyncLegacy(Program.TokenURL, headers, body));
                token.XApiTxID = xApiTxid;
            }
            catch (WebException ex)
            {
                // Prefers the server's error response body as the message and uses the exception's
                // own message only when that body is blank.
                string errorResult = ex.GetErrorResponseString();

                string msg;
                if (string.IsNullOrWhiteSpace(errorResult))
                {
                    msg = ex.Message;
                }
                else
                {
                    msg = errorResult;
                }
                throw new KHealthException("TokenError", msg, ymd, "", body != null ? JsonConvert.SerializeObject(body) : "");
            }
            catch (Exception ex)
            {
                throw new KHealthException("TokenError", ex.Message, ymd, "", body != null ? JsonConvert.SerializeObject(body) : "");
            }

            // An ExpiresIn that does not parse gives 0 seconds, so the cache entry's expiry is set
            // to the current moment.
            int.TryParse(token.ExpiresIn, out int remainSec);

            CacheManager.Instance.Add(TokenKey, token, DateTimeOffset.Now.AddSeconds(remainSec));

            return token;
        }
    }
}
