using System.Collections.Generic;
using Google.Apis.Sheets.v4;

namespace dummyReader
{
    public static class Globals
    {
        /// <summary>True once the whole application exits, so instance windows close without asking.</summary>
        public static bool exit = false;

        /// <summary>The instances of the windows closed at exit, saved for the next start.</summary>
        public static List<Instance> instances = new List<Instance>();

        public static SheetsService service;
    }

    /// <summary>The settings of one instance window, saved between runs.</summary>
    public class Instance
    {
        public string name = string.Empty;
        public string MySQLServer;
        public string MySQLUserid;
        public string MySQLPassword;
        public string MysQLPort;
        public string DatabaseName;
        public int clockInterval;
        public bool enabled;
        public List<string> sheetIDs = new List<string>();
    }
}
