/*
 * Checks the database layer's user and history operations against a MongoDB server that the
 * MongoStandIn fixture starts. xUnit creates the fixture once for the "mongo" collection before
 * the first DatabaseTests test and disposes it after the last one. The fixture writes the server's
 * address into SerialParam.json, so the LocalDatabaseOper singleton reached through Db connects
 * there. Data the tests add stays for the server's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WatchTestSystem.Data;
using WatchTestSystem.Data.Models;
using WatchTestSystem.Utils.csv.model;
using WatchTestSystem.Utils.utils;
using Xunit;

namespace WatchTestSystem.Tests
{
    /// <summary>
    /// Starts the stand-in MongoDB server (stubs/mongodb) on a free port and points the
    /// dbConfig.dbUrl setting at it before MongoDBManager is first made.
    /// </summary>
    public class MongoStandIn : IDisposable
    {
        private readonly Process server;

        public MongoStandIn()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one directory per pass from the test binaries' folder until an ancestor holds
            // stubs/mongodb.
            while (!Directory.Exists(Path.Combine(root, "stubs", "mongodb")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            // Port 0 is passed to server.js. Both streams are redirected so the chosen port can be
            // read and the server told to stop.
            server = Process.Start(new ProcessStartInfo("node", "server.js 0")
            {
                WorkingDirectory = Path.Combine(root, "stubs", "mongodb"),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // The first line the server prints must carry the port as its second space-separated
            // word.
            string port = server.StandardOutput.ReadLine().Split(' ')[1];
            // serverSelectionTimeoutMS=5000 makes the driver give up after five seconds if the
            // server cannot be reached.
            UtilsTools.WriteLoaclFile("SerialParam.json", "{\"dbConfig\":{\"dbUrl\":\"mongodb://127.0.0.1:" + port + "/?serverSelectionTimeoutMS=5000\"}}");
        }

        public void Dispose()
        {
            // Closing standard input lets the server end by itself. If it is still running after
            // 3000 ms, it is killed.
            server.StandardInput.Close();
            if (!server.WaitForExit(3000))
            {
                server.Kill();
            }
        }
    }

    /// <summary>
    /// Classes marked [Collection("mongo")] share one MongoStandIn, and xUnit runs them one after
    /// another rather than in parallel.
    /// </summary>
    [CollectionDefinition("mongo")]
    public class MongoCollection : ICollectionFixture<MongoStandIn>
    {
    }

    [Collection("mongo")]
    public class DatabaseTests
    {
        private static LocalDatabaseOper Db => LocalDatabaseOper.GetInstance();

        [Fact]
        public void Login_AsTheSeededAdmin_ChecksThePassword_AndRecordsTheLoginTime()
        {
            var admin = new UserInfoItem { UserName = "admin", Password = "123456" };
            // The admin user with password 123456 must already be in the database. A successful
            // login also sets LastLoginTime on the object passed, and the stored time must equal
            // it.
            Assert.True(Db.Oper_login(admin));
            Assert.Equal(UserType.USER_ADMIN, admin.getUserType());
            Assert.Equal(admin.LastLoginTime, Db.Oper_getUserByNameInfo("admin")[0].LastLoginTime);

            Assert.False(Db.Oper_login(new UserInfoItem { UserName = "admin", Password = "654321" }));
            Assert.False(Db.Oper_login(new UserInfoItem { UserName = "nobody", Password = "123456" }));
        }

        [Fact]
        public void User_IsAddedFoundUpdatedListedAndDeleted()
        {
            // The password is stored as its SHA1 string, yet login below is given the plain text,
            // so Oper_login hashes what it receives before comparing.
            var user = new UserInfoItem { UserName = "op1", Password = UtilsTools.getSHA1PasswordString("pw1"), UserAuth = "User", LastCreateTimeStore = DateTime.Now };
            Assert.True(Db.Oper_addUser(user));
            // Oper_getUserByName only reports whether the name exists, while
            // Oper_getUserByNameInfo returns the matching records.
            Assert.True(Db.Oper_getUserByName("op1"));
            Assert.True(Db.Oper_login(new UserInfoItem { UserName = "op1", Password = "pw1" }));

            UserInfoItem stored = Db.Oper_getUserByNameInfo("op1").Single();
            stored.Password = UtilsTools.getSHA1PasswordString("pw2");
            Assert.True(Db.Oper_updateUser(stored));
            Assert.True(Db.Oper_login(new UserInfoItem { UserName = "op1", Password = "pw2" }));
            Assert.Contains(Db.Oper_getAllUser(), u => u.UserName == "admin");
            Assert.Contains(Db.Oper_getAllUser(), u => u.UserName == "op1");

            Assert.True(Db.Oper_deleteUser(stored));
            Assert.False(Db.Oper_getUserByName("op1"));
        }

        private static List<ItemTestResult> Results(params string[] outcomes)
        {
            // Names results item0, item1 and so on in order, each with value "1" and the given
            // outcome, so a failed item can be searched for by name.
            return outcomes.Select((r, i) => new ItemTestResult { TestName = "item" + i, TestResult = r, TestValue = "1" }).ToList();
        }

        [Fact]
        public void History_IsPagedAndCountedByEachFilter()
        {
            DateTime day = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Local);
            // Three records on consecutive days from a fixed morning: AA:01 passes, AA:02 fails on
            // item1 and BB:03 fails on item0.
            Assert.True(Db.Oper_addHistoryInfo("AA:01", "ann", day, day.AddMinutes(1), "OK", Results("OK", "OK")));
            Assert.True(Db.Oper_addHistoryInfo("AA:02", "bob", day.AddDays(1), day.AddDays(1).AddMinutes(1), "NOT", Results("OK", "NOT")));
            Assert.True(Db.Oper_addHistoryInfo("BB:03", "ann", day.AddDays(2), day.AddDays(2).AddMinutes(1), "NOT", Results("NOT", "OK")));

            var all = new ScanTestResultParam { MacAddr = "", TestUser = "", TestResult = "" };
            // The arguments after the filter are page size, page number and sort field, and newer
            // records come first. Only the fixed day's month is kept because the store can hold
            // other records.
            var history = Db.Oper_getTestResultInfo(all, 10, 0, "StartTime").Where(h => h.StartTime.Year == 2026 && h.StartTime.Month == 3).ToList();
            Assert.Equal(new[] { "BB:03", "AA:02", "AA:01" }, history.Select(h => h.watchMac));
            // Only failed items go into errorTestResultList, so AA:02 has one entry.
            Assert.Single(history.Single(h => h.watchMac == "AA:02").errorTestResultList);

            // MAC matching is by substring: "AA:" matches two records, and ":0" in the lines below
            // matches all three.
            Assert.Equal(2, Db.Oper_TestResultCount(new ScanTestResultParam { MacAddr = "AA:" }, 10, 0, "StartTime"));
            Assert.Equal(2, Db.Oper_TestResultCount(new ScanTestResultParam { TestUser = "ann" }, 10, 0, "StartTime"));
            Assert.Equal(2, Db.Oper_TestResultCount(new ScanTestResultParam { TestResult = "NOT", MacAddr = ":0" }, 10, 0, "StartTime"));
            // With ErrorSelectIndex 1 the filter counts records in which the named item failed,
            // and item0 failed only in BB:03.
            Assert.Equal(1, Db.Oper_TestResultCount(new ScanTestResultParam { MacAddr = ":0", ErrorSelectIndex = 1, TestError = "item0" }, 10, 0, "StartTime"));
            // The window runs from noon of the first day to three days later, so it leaves out
            // AA:01, which starts that morning.
            Assert.Equal(2, Db.Oper_TestResultCount(new ScanTestResultParam { MacAddr = ":0", IsUseTime = true, StartTimeDT = day.AddHours(12), EndTimeDT = day.AddDays(3) }, 10, 0, "StartTime"));

            var page = Db.Oper_getTestResultInfo(new ScanTestResultParam { MacAddr = ":0" }, 2, 1, "StartTime");
            // Page 1 of size 2 skips the two newest matches and leaves only AA:01, so the page
            // argument counts pages, not rows.
            Assert.Equal(new[] { "AA:01" }, page.Select(h => h.watchMac));
            page = Db.Oper_getTestResultInfo(new ScanTestResultParam { MacAddr = ":0", ErrorSelectIndex = 1, TestError = "item1" }, 1, 0, "StartTime");
            // item1 failed only in AA:02.
            Assert.Equal(new[] { "AA:02" }, page.Select(h => h.watchMac));

            HistoryStoreItem first = Db.Oper_getTestResultInfo(new ScanTestResultParam { MacAddr = "AA:01" }, 10, 0, "StartTime").Single();
            // The record is deleted as read back, and afterwards no record with that MAC remains.
            Assert.True(Db.Oper_delHistoryInfo(first));
            Assert.Equal(0, Db.Oper_TestResultCount(new ScanTestResultParam { MacAddr = "AA:01" }, 10, 0, "StartTime"));
        }
    }
}
