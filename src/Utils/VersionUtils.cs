/*
 * Reads the executing assembly's file version on every access, as raw text or parsed into a
 * Version, which throws on text it cannot parse.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace wellaRia.Utils
{
    public class VersionUtils
    {
        public static Version CurrentVersion => new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
        public static string FileVersion => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
    }
}
