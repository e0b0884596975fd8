/*
 * Sets up WinForms rendering, creates the shared Sheets client from the app config's key, then
 * runs the instances window until it closes.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Google.Apis.Services;
using Google.Apis.Sheets.v4;

namespace dummyReader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // A missing GoogleApiKey setting gives a null key here.
            Globals.service = new SheetsService(new BaseClientService.Initializer
            {
                ApiKey = ConfigurationManager.AppSettings["GoogleApiKey"],
                ApplicationName = "dummyReader"
            });
            Application.Run(new FormInstances());
        }
    }
}
