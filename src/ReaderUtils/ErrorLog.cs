using System;
using System.Diagnostics;
using System.IO;

namespace ReaderUtils
{
    public enum ErrorLogType
    {
        WEB
    }

    /// <summary>
    /// One log file a day in the user's application data folder. The feed's background worker logs
    /// too, so writes are serialized.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object locker = new object();

        public static string CurrentLogPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "dummyReader", "Logs",
                    DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            }
        }

        public static void Log(ErrorLogType type, string message)
        {
            Append(string.Format("{0:HH:mm:ss} {1}: {2}{3}", DateTime.Now, type, message, Environment.NewLine));
        }

        /// <summary>Opens today's log in the default viewer; on a day with nothing logged it is empty.</summary>
        public static void ShowCurrentLog()
        {
            Process.Start(Append(string.Empty));
        }

        private static string Append(string text)
        {
            lock (locker)
            {
                string path = CurrentLogPath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, text);
                return path;
            }
        }
    }
}
