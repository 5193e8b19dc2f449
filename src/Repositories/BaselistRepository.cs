/*
 * Keeps the program's settings as code and value rows in the baselist table. GetValue reads one
 * value and SaveValue writes one, and every public getter and saver goes through these two with
 * its own fixed code. GetSendDate and GetTokenBody are built on GetSendDays and GetUser, so each
 * call reads the table again and nothing is held between calls.
 */
using System;
using System.Collections.Generic;
using CommonLib.Extensions;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    /// <summary>
    /// The stored account, as GetUser reads it and SaveUser writes it.
    /// </summary>
    public class User
    {
        public string Id { get; set; }
        public string Pw { get; set; }
    }

    /// <summary>
    /// The program's own settings, one row per code in the clinic's baselist table.
    /// </summary>
    public class BaselistRepository : RepositoryBase
    {
        public BaselistRepository()
        {
            Database = "cs2002";
            Table = "baselist";
        }

        private string GetValue(string code)
        {
            string query = $@"SELECT bl_value FROM {Table}
WHERE bl_code = @code";

            using (var db = GetDB())
            using (var dr = db.GetDataReader(query, new Dictionary<string, object> { ["@code"] = code }))
            {
                // A missing row and a null value both give "", so callers never get null.
                return dr.Read() ? dr.Get<string>("bl_value") ?? "" : "";
            }
        }

        private void SaveValue(string code, string value)
        {
            // REPLACE INTO inserts the row, or replaces an existing row that clashes with it on a
            // unique key.
            string query = $@"REPLACE INTO {Table}(bl_code, bl_value)
VALUES (@code, @value)";

            using (var db = GetDB())
            {
                db.Execute(query, new Dictionary<string, object> { ["@code"] = code, ["@value"] = value });
            }
        }

        public int GetSendDays()
        {
            // A failed parse leaves days at 0, so an empty or non-numeric value counts as zero
            // send days.
            int.TryParse(GetValue("KHEALTH_SENDDAYS"), out int days);
            return days;
        }

        public void SaveSendDays(int days)
        {
            SaveValue("KHEALTH_SENDDAYS", days.ToString());
        }

        /// <summary>
        /// Today at the stored hour and minute ("HHmm"); midnight when nothing is stored.
        /// </summary>
        public DateTime GetRunningDate()
        {
            // Example: "930" pads to "0930", giving hour 9 and minute 30, and "" pads to "0000",
            // giving midnight.
            var hm = GetValue("KHEALTH_RUNHM").PadLeft(4, '0');
            int.TryParse(hm.Left(2), out int hour);
            int.TryParse(hm.Substring(2, 2), out int minute);
            return DateTime.Today.AddHours(hour).AddMinutes(minute);
        }

        public void SaveRunningHm(string hm)
        {
            SaveValue("KHEALTH_RUNHM", hm);
        }

        public User GetUser()
        {
            return new User { Id = GetValue("KHEALTH_ID"), Pw = GetValue("KHEALTH_PW") };
        }

        public void SaveUser(User user)
        {
            // The id and the password are written as two separate statements, one after the other.
            SaveValue("KHEALTH_ID", user.Id);
            SaveValue("KHEALTH_PW", user.Pw);
        }

        /// <summary>
        /// The date the sender works on: today less the send days.
        /// </summary>
        public DateTime GetSendDate()
        {
            // With 3 stored, this is three days before today; 0 or an unreadable value gives
            // today.
            return DateTime.Today.AddDays(-GetSendDays());
        }

        /// <summary>
        /// The OAuth password-grant form body: the stored account with the client of TokenInfo.
        /// </summary>
        public Dictionary<string, string> GetTokenBody()
        {
            var user = GetUser();
            var tokenInfo = new TokenInfo();
            return new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", user.Id },
                { "password", user.Pw },
                { "client_id", tokenInfo.ClientId },
                { "client_secret", tokenInfo.ClientSecret },
            };
        }
    }
}
