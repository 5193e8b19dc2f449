/*
 * Parses an ini file once, in the constructor, into one map keyed "section|key", and Read then
 * looks keys up there. Key=value lines that come before any [section] header are stored under the
 * empty section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace wellaRia.Libs
{
    /// <summary>
    /// Reads the clinic's ini file: [section] headers and key=value lines.
    /// </summary>
    public class IniManager
    {
        /// <summary>
        /// Keys are compared with OrdinalIgnoreCase, so "khealth" finds "KHEALTH". When a key
        /// repeats within one section, the last line wins.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IniManager(string path)
        {
            var section = "";
            foreach (var raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                var line = raw.Trim();
                // A header needs both brackets after trimming, so "[KHEALTH]" sets the section to
                // "KHEALTH".
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (line.Contains("=") && !line.StartsWith(";"))
                {
                    // The line is split at its first '=', so "URL=a=b" gives the key "URL" and the
                    // value "a=b".
                    var index = line.IndexOf('=');
                    values[section + "|" + line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                }
            }
        }

        /// <summary>
        /// "" when the section or key is missing.
        /// </summary>
        public string Read(string section, string key)
        {
            // A missing entry gives "" rather than null, so callers can compare the result
            // directly, for example with "Y".
            return values.TryGetValue(section + "|" + key, out var value) ? value : "";
        }
    }
}
