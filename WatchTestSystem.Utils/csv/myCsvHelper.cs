/*
 * Writes lists of records to CSV files with CsvHelper, plus a small check that reads one record
 * back. Both writers follow the same steps: reject an empty or null dir, create any missing
 * folders, then either create the file with a header row or append rows without one.
 * WriteTestRecord puts the file in a per-day subfolder; WriteTestRecordNoTimeDir writes straight
 * into dir. Writer failures are logged through ErrorLogs and reported as false, while testCsv only
 * prints to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using System.IO;
using System.Globalization;
using WatchTestSystem.Utils.csv.model;
using static WatchTestSystem.Utils.utils.UtilsTools;
using WatchTestSystem.Utils.param;
using Microsoft.Win32;

namespace WatchTestSystem.Utils.csv
{
    public class myCsvHelper
    {
        /// <summary>
        /// Ensures testdata\&lt;yyyyMMddHH&gt;\fileName exists under the working directory,
        /// creating it empty if needed, then reads the header and the first Foo record and prints
        /// it; an empty file prints nothing. Any exception is printed and swallowed.
        /// </summary>
        public static void testCsv(string fileName)
        {
            try
            {
                // The path is relative to the process's current working directory, so it depends
                // on where the program was started.
                string dir = Directory.GetCurrentDirectory();
                dir += "\\testdata";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                if (!string.IsNullOrEmpty(dir))
                {
                    // The yyyyMMddHH format gives a ten-digit folder name, so each hour gets its
                    // own folder.
                    dir = dir + "\\" + DateTime.Now.ToString("yyyyMMddHH");
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    dir =  dir + @"\"+fileName;
                    if (!File.Exists(dir))
                    {
                        // File.Create returns an open stream; closing it at once lets the
                        // StreamReader below open the file.
                        File.Create(dir).Close();
                    }
                    if (File.Exists(dir))
                    {
                        StreamReader sr = new StreamReader(dir);
                        using (var csv = new CsvReader(sr, System.Globalization.CultureInfo.InvariantCulture, false))
                        {
                            // The first Read plus ReadHeader take row one as the header, and the
                            // second Read moves to the first data row; a new empty file fails the
                            // first Read, so nothing is printed.
                            if (csv.Read() && csv.ReadHeader() && csv.Read())
                            {
                                var record = csv.GetRecord<Foo>();
                                if (record != null)
                                    Console.WriteLine(record.Constant1 ?? "");
                            }
                        }
                        sr.Dispose();
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// Appends records to dir\&lt;yyyyMMdd&gt;\fileName. A new file gets a header row; appends
        /// to an existing file go without one. Returns false on an empty or null dir or on any
        /// exception, which is logged.
        /// </summary>
        public static bool WriteTestRecord<T> (string dir, string fileName, List<T> testResult)
        {
            try
            {
                // The null-coalescing check treats null the same as an empty string, so neither
                // reaches Directory.Exists.
                if ((dir ?? "").Length == 0)
                {
                    return false;
                }
                if (!Directory.Exists(dir))
                {
                    // CreateDirectory also creates any missing parent folders in the path.
                    Directory.CreateDirectory(dir);
                }
                if (!string.IsNullOrEmpty(dir))
                {
                    // One subfolder per day, for example 20240105 for the 5th of January 2024.
                    dir = dir + @"\" + DateTime.Now.ToString("yyyyMMdd");
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    // fileName is joined as given, so it may hold a relative subpath or an
                    // extension of the caller's choice.
                    dir = dir + @"\" + fileName;
                    if (!File.Exists(dir))
                    {
                        // Whether the file exists is what decides between writing a header and
                        // appending: a new file gets a header row built from the members of T,
                        // then the records.
                        using (var writer = new StreamWriter(dir))
                        using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture,false))
                        {
                            csv.WriteRecords(testResult);
                        }
                        return true;
                    }
                    // Leaving out the header on append stops a second header row appearing in the
                    // middle of the file.
                    var csv_option = new CsvConfiguration(CultureInfo.InvariantCulture);
                    csv_option.HasHeaderRecord = false;
                    // FileMode.Append opens the existing file positioned at its end, so earlier
                    // rows are kept.
                    using (var stream = File.Open(dir, FileMode.Append))
                    using (var writer = new StreamWriter(stream))
                    using (var csv = new CsvWriter(writer, csv_option, false))
                    {
                        csv.WriteRecords(testResult);
                    }
                    return true;
                }
                return false;

            }
            catch(Exception ex)
            {
                // IO failures, for example a file held open by another program, end up here and
                // are returned as false instead of being thrown.
                ErrorLogs(ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Same as WriteTestRecord but writes directly into dir with no dated subfolder.
        /// </summary>
        public static bool WriteTestRecordNoTimeDir<T>(string dir, string fileName, List<T> testResult)
        {
            try
            {
                if ((dir ?? "").Length == 0)
                {
                    return false;
                }
                // The same folder creation as WriteTestRecord, but no dated subfolder is added, so
                // every call with the same dir and fileName writes to one file.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                if (!string.IsNullOrEmpty(dir))
                {
                    dir = dir + @"\" + fileName;
                    // As in WriteTestRecord, a missing file gets a header and later calls append
                    // rows without one, so every call must use the same T to keep the columns
                    // aligned.
                    if (!File.Exists(dir))
                    {
                        using (var writer = new StreamWriter(dir))
                        using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture, false))
                        {
                            csv.WriteRecords(testResult);
                        }
                        return true;
                    }
                    var csv_option = new CsvConfiguration(CultureInfo.InvariantCulture);
                    csv_option.HasHeaderRecord = false;
                    using (var stream = File.Open(dir, FileMode.Append))
                    using (var writer = new StreamWriter(stream))
                    using (var csv = new CsvWriter(writer, csv_option, false))
                    {
                        csv.WriteRecords(testResult);
                    }
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                ErrorLogs(ex.ToString());
                return false;
            }

        }


    }
}
