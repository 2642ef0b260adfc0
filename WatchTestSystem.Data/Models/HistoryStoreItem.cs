using System;
using System.Collections.Generic;
using MongoDB.Bson;
using WatchTestSystem.Utils.csv.model;

namespace WatchTestSystem.Data.Models
{
    /// <summary>
    /// One watch's test record, stored in the "HistoryStoreItem" collection; errorTestResultList
    /// holds the items of testResultList whose result is "NOT".
    /// </summary>
    public class HistoryStoreItem
    {
        public ObjectId _id { get; set; }
        public string watchMac { get; set; }
        public string testUserName { get; set; }
        public string testResult { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public List<ItemTestResult> testResultList { get; set; }
        public List<ItemTestResult> errorTestResultList { get; set; }
    }
}
