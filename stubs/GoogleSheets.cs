// Stand-in for the Google Sheets client (Google.Apis.Sheets.v4, which the package registry does not
// serve) and the spreadsheets it would fetch. It reads them from the folder named by the environment
// variable SHEETS_DIR: one folder per spreadsheet ID, and in it one tab-separated file per tab,
// "<tab title>.tsv", line 1 being row 1 of the tab. Only what dummyReader calls is here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Google;
using Google.Apis.Services;
using Google.Apis.Sheets.v4.Data;

namespace Google.Apis.Sheets.v4
{
    public class SheetsService
    {
        /// <summary>The initializer's API key and application name are for the real service.</summary>
        public SheetsService(BaseClientService.Initializer initializer)
        {
            this.Spreadsheets = new SpreadsheetsResource();
        }

        public SpreadsheetsResource Spreadsheets { get; private set; }
    }

    public class SpreadsheetsResource
    {
        public SpreadsheetsResource()
        {
            this.Values = new ValuesResource();
        }

        public ValuesResource Values { get; private set; }

        public GetRequest Get(string spreadsheetId)
        {
            return new GetRequest(spreadsheetId);
        }

        /// <summary>The folder of a spreadsheet; one that isn't there is answered as the service does.</summary>
        private static string Folder(string spreadsheetId)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("SHEETS_DIR") ?? string.Empty, spreadsheetId);
            if (!Directory.Exists(folder))
            {
                throw new GoogleApiException("sheets", "Requested entity was not found: " + spreadsheetId) { HttpStatusCode = HttpStatusCode.NotFound };
            }
            return folder;
        }

        public class GetRequest
        {
            private readonly string spreadsheetId;

            public GetRequest(string spreadsheetId)
            {
                this.spreadsheetId = spreadsheetId;
            }

            public Spreadsheet Execute()
            {
                return new Spreadsheet
                {
                    Sheets = Directory.GetFiles(Folder(this.spreadsheetId), "*.tsv").OrderBy(f => f, StringComparer.Ordinal)
                        .Select(f => new Sheet { Properties = new SheetProperties { Title = Path.GetFileNameWithoutExtension(f) } }).ToList()
                };
            }
        }

        public class ValuesResource
        {
            public GetRequest Get(string spreadsheetId, string range)
            {
                return new GetRequest(spreadsheetId, range);
            }

            public class GetRequest
            {
                private readonly string spreadsheetId;
                private readonly string range;

                public GetRequest(string spreadsheetId, string range)
                {
                    this.spreadsheetId = spreadsheetId;
                    this.range = range;
                }

                /// <summary>
                /// Reads the A1 range "title!A2:D" (rows and the end are optional). As the service
                /// does, a row's trailing empty cells and the trailing empty rows are dropped, and
                /// Values is null when nothing is in the range.
                /// </summary>
                public ValueRange Execute()
                {
                    int bang = this.range.LastIndexOf('!');
                    Match a1 = Regex.Match(this.range.Substring(bang + 1), @"^([A-Z]+)(\d*)(?::([A-Z]+)(\d*))?$");
                    string file = Path.Combine(Folder(this.spreadsheetId), this.range.Substring(0, Math.Max(bang, 0)) + ".tsv");
                    if (bang < 0 || !a1.Success || !File.Exists(file))
                    {
                        throw new GoogleApiException("sheets", "Unable to parse range: " + this.range) { HttpStatusCode = HttpStatusCode.BadRequest };
                    }
                    bool end = a1.Groups[3].Success;
                    int firstColumn = Column(a1.Groups[1].Value);
                    int lastColumn = end ? Column(a1.Groups[3].Value) : firstColumn;
                    int firstRow = a1.Groups[2].Length > 0 ? int.Parse(a1.Groups[2].Value) : 1;
                    int lastRow = a1.Groups[end ? 4 : 2].Length > 0 ? int.Parse(a1.Groups[end ? 4 : 2].Value) : int.MaxValue;

                    List<IList<object>> values = new List<IList<object>>();
                    string[] lines = File.ReadAllLines(file);
                    for (int r = firstRow; r <= Math.Min(lastRow, lines.Length); r++)
                    {
                        List<object> row = lines[r - 1].Split('\t').Skip(firstColumn).Take(lastColumn - firstColumn + 1).Cast<object>().ToList();
                        while (row.Count > 0 && ((string)row[row.Count - 1]).Length == 0)
                        {
                            row.RemoveAt(row.Count - 1);
                        }
                        values.Add(row);
                    }
                    while (values.Count > 0 && values[values.Count - 1].Count == 0)
                    {
                        values.RemoveAt(values.Count - 1);
                    }
                    return new ValueRange { Values = values.Count > 0 ? values : null };
                }

                /// <summary>The zero-based index of column letters such as "A" or "AB".</summary>
                private static int Column(string letters)
                {
                    return letters.Aggregate(0, (n, c) => n * 26 + c - 'A' + 1) - 1;
                }
            }
        }
    }
}

namespace Google.Apis.Sheets.v4.Data
{
    public class Spreadsheet
    {
        public IList<Sheet> Sheets { get; set; }
    }

    public class Sheet
    {
        public SheetProperties Properties { get; set; }
    }

    public class SheetProperties
    {
        public string Title { get; set; }
    }

    public class ValueRange
    {
        public IList<IList<object>> Values { get; set; }
    }
}
