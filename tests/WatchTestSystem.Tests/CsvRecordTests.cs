/*
 * Writes test records and reads a CSV back through myCsvHelper, checking the files on disk.
 * Records land in a per-day folder under the given directory, and the header is written only when
 * the file is new. testCsv reads a file from a per-hour folder under the working directory and
 * prints one field of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WatchTestSystem.Utils.csv;
using WatchTestSystem.Utils.csv.model;
using Xunit;

namespace WatchTestSystem.Tests
{
    public class CsvRecordTests
    {
        [Fact]
        public void TestRecord_WritesTheHeaderOnce_ThenAppendsRows()
        {
            // A fresh, unique folder under the temp path, so no earlier file can already hold a
            // header.
            string dir = Path.Combine(Path.GetTempPath(), "csv" + Guid.NewGuid().ToString("N"));
            var row = new List<ItemTestResult> { new ItemTestResult { groupName = "g", TestName = "电流", TestValue = "1.5", TestResult = "OK" } };
            Assert.True(myCsvHelper.WriteTestRecord(dir, "r.csv", row));
            Assert.True(myCsvHelper.WriteTestRecord(dir, "r.csv", row));

            // The helper files records under a folder named for the current day in yyyyMMdd form.
            string file = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd"), "r.csv");
            string[] lines = File.ReadAllLines(file);
            // The file holds one header line plus one row per call: the second call appends
            // without repeating the header.
            Assert.Equal(3, lines.Length);
            // The header's first cell is "组名".
            Assert.StartsWith("组名", lines[0]);
            Assert.Equal(lines[1], lines[2]);
            Assert.Contains("1.5", lines[1]);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TestCsv_PrintsTheFirstRecordOfItsFile()
        {
            // testCsv looks for the file under testdata, in a folder named for the current hour,
            // so the test creates it there.
            string dir = Path.Combine(Directory.GetCurrentDirectory(), "testdata", DateTime.Now.ToString("yyyyMMddHH"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "foo.csv"), "Identifier,name,IsBool,Constant\n1,a,yes,C-42\n");
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is captured to read what testCsv prints. The finally block restores
            // it even if testCsv throws.
            Console.SetOut(output);
            try
            {
                myCsvHelper.testCsv("foo.csv");
            }
            finally
            {
                Console.SetOut(console);
            }
            // Only the Constant field of the first record, "C-42", is printed.
            Assert.Equal("C-42", output.ToString().Trim());
            File.Delete(Path.Combine(dir, "foo.csv"));
        }

        [Fact]
        public void TestRecord_WithoutFolder_IsRefused()
        {
            // An empty folder gives false even when the record list is empty.
            Assert.False(myCsvHelper.WriteTestRecord("", "r.csv", new List<ItemTestResult>()));
        }
    }
}
