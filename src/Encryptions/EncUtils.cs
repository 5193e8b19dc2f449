/*
 * Builds SQL text that encrypts or decrypts values inside a query, and decrypts single values in
 * memory through a class loaded from a DLL beside the executable. The SQL helpers pick
 * ENCODE/DECODE or HEX(AES_ENCRYPT)/CAST(AES_DECRYPT(UNHEX)) by the connection's IsMariaDB flag,
 * always with the key from settings. Setup and key are read on every call, so later changes to
 * either apply at once.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CommonLib.Extensions;
using wellaRia.Exceptions;
using wellaRia.Models;

namespace wellaRia.Encryptions
{
    public class EncUtils
    {
        private static ClickSetup Setup => Program.Setup;

        private static string EncKey => Properties.Settings.Default.ENC_KEY;

        private static string DecryptValueFromHIRA(string value)
        {
            dynamic crypt = DllRef("cspClickCryptCSharp.dll", "clsCryption");

            // One fixed ciphertext returns an empty string without calling the DLL. It is compared
            // after trimming, but every other value is passed on untrimmed.
            if (value?.Trim() == "UgW4A4Ub6Y6Za/wUBVeXKg==")
            {
                return "";
            }
            else
            {
                return crypt.decryptFromHiraEncryption(EncKey, value, Application.StartupPath);
            }
        }

        private static dynamic DllRef(string dllName, string className, params object[] args)
        {
            var path = Application.StartupPath + @"\" + dllName;
            if (!File.Exists(path))
            {
                return null;
            }

            var assembly = Assembly.LoadFile(path);
            if (assembly == null)
            {
                return null;
            }
            var exportedTypes = assembly.GetExportedTypes();
            Type targetType = null;
            foreach (var item in exportedTypes)
            {
                // Matching ignores case, and the first exported type that matches wins.
                if (string.Compare(item.Name, className, true) == 0)
                {
                    targetType = item;
                    break;
                }
            }
            if (targetType == null)
            {
                return null;
            }

            return Activator.CreateInstance(targetType, args);
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Backslashes and single quotes are doubled so the value stays inside '...', so O'a\b
            // becomes O''a\\b. Null stays null, and interpolation then writes nothing between the
            // quotes.
            return value?.Replace("\\", "\\\\").Replace("'", "''");
        }

        public static string EncryptMariaSql(string value)
        {
            return $"HEX(AES_ENCRYPT('{EscapeSqlLiteral(value)}', '{EncKey}')) ";
        }

        public static string EncryptSql(string value)
        {
            if (!Setup.ConnectionInfo.IsMariaDB)
            {
                return $"ENCODE('{EscapeSqlLiteral(value)}', '{EncKey}') ";
            }

            return EncryptMariaSql(value);
        }

        public static string DecryptMariaSql(string decodStr)
        {
            return $"CAST(AES_DECRYPT(UNHEX({decodStr}), '{EncKey}') AS CHAR) ";
        }

        public static string DecryptOnlySql(string decodStr)
        {
            // The decrypted expression is aliased to the column itself, so for Jumin on MariaDB
            // the select item ends in AS Jumin and the result column keeps the name Jumin.
            return Setup.ConnectionInfo.IsMariaDB
                ? $"{DecryptMariaSql(decodStr)} AS {decodStr} "
                : $"DECODE({decodStr}, '{EncKey}')  AS {decodStr} ";
        }

        public static string DecryptSql(string decodStr)
        {
            if (Setup.EncType == EncryptType.Sql)
            {
                return DecryptOnlySql(decodStr);
            }
            // Setups without SQL encryption still get Jumin AS Jumin, so the select list has the
            // same shape either way.
            return $"{decodStr} AS {decodStr} ";
        }

        public static string DecryptValue(string value)
        {
            if (Setup.EncType == EncryptType.Hira)
            {
                var decrypted = DecryptValueFromHIRA(value);
                // Hira results go through Left(13) from CommonLib.Extensions; any other EncType
                // returns the value unchanged.
                return decrypted.Left(13);
            }
            else
            {
                return value;
            }
        }
    }
}
