/*
 * Implements the database operations as a singleton over the shared MongoDBManager, storing users
 * and test history in collections named after their item types. Most methods build a filter and
 * make one manager call. The user writes and all history methods turn any exception into false, 0
 * or null; login and the user lookups let exceptions through. Both history queries take their
 * conditions from GetFilters and repeat the error-name check in memory. Oper_addHistoryInfo
 * assembles a history record and saves it through Oper_addHistoryStoreItem.
 */
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WatchTestSystem.Data.Models;
using WatchTestSystem.Utils.utils;
namespace WatchTestSystem.Data
{
    public class LocalDatabaseOper : SingletonBase<LocalDatabaseOper>, IDatabaseOper
    {
        /// <summary>
        /// Looks up users by exact name and checks only the first match. The supplied plain
        /// password goes through UtilsTools.getSHA1PasswordString and is compared with the stored
        /// value. On a match, the stored record is passed to loginInfo.copy and then only the
        /// LastLoginTime field is written back. That write is keyed by loginInfo._id, so it depends
        /// on copy bringing over the stored id. An unknown name or a wrong password returns false
        /// and writes nothing.
        /// </summary>
        public bool Oper_login(UserInfoItem loginInfo)
        {
            FilterDefinition<UserInfoItem> qureyFilter = Builders<UserInfoItem>.Filter.Where(e=>e.UserName.CompareTo(loginInfo.UserName)==0);

            IList<UserInfoItem> items= SingletonBase<MongoDBManager>.GetInstance().GetDocumentsByFilter<UserInfoItem>(typeof(UserInfoItem).Name, qureyFilter);
            if (items.Count == 0)
            {
                return false;
            }
            string localPassword = UtilsTools.getSHA1PasswordString(loginInfo.Password);
            if(localPassword.CompareTo(items[0].Password)==0)
            {
                loginInfo.copy(items[0]);
                loginInfo.LastLoginTimeStore = DateTime.Now;
                SingletonBase<MongoDBManager>.GetInstance().Update<UserInfoItem>(typeof(UserInfoItem).Name, loginInfo._id.ToString(), "LastLoginTime", loginInfo.LastLoginTime);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when at least one user has exactly this name; it fetches the matching
        /// documents only to count them.
        /// </summary>
        public bool Oper_getUserByName(string userName)
        {
            FilterDefinition<UserInfoItem> qureyFilter = Builders<UserInfoItem>.Filter.Where(e => e.UserName.CompareTo(userName) == 0);
            if (SingletonBase<MongoDBManager>.GetInstance().GetDocumentsByFilter<UserInfoItem>(typeof(UserInfoItem).Name, qureyFilter).Count == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns every user with exactly this name, duplicates included, wrapped in a bindable
        /// collection.
        /// </summary>
        public ObservableCollection<UserInfoItem> Oper_getUserByNameInfo(string userName)
        {
            FilterDefinition<UserInfoItem> qureyFilter = Builders<UserInfoItem>.Filter.Where(e => e.UserName.CompareTo(userName) == 0);
            return new ObservableCollection<UserInfoItem>(SingletonBase<MongoDBManager>.GetInstance().GetDocumentsByFilter<UserInfoItem>(typeof(UserInfoItem).Name, qureyFilter));
        }
        public ObservableCollection<UserInfoItem> Oper_getAllUser()
        {
           
            return new ObservableCollection<UserInfoItem>(SingletonBase<MongoDBManager>.GetInstance().GetAllDocuments<UserInfoItem>(typeof(UserInfoItem).Name));
        }
        public bool Oper_addUser(UserInfoItem loginInfo)
        {
            try
            {
                SingletonBase<MongoDBManager>.GetInstance().Insert<UserInfoItem>(typeof(UserInfoItem).Name, loginInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes loginInfo back under its _id; any exception, including one from a null _id,
        /// returns false.
        /// </summary>
        public bool Oper_updateUser(UserInfoItem loginInfo)
        {
            try
            {
                SingletonBase<MongoDBManager>.GetInstance().UpdateReplaceOne<UserInfoItem>(typeof(UserInfoItem).Name, loginInfo._id.ToString(), loginInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool Oper_deleteUser(UserInfoItem loginInfo)
        {
            try
            {
                SingletonBase<MongoDBManager>.GetInstance().Delete<UserInfoItem>(typeof(UserInfoItem).Name, loginInfo._id.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Counts the records that match the same filter and sort as Oper_getTestResultInfo,
        /// fetched through GetAllDocumentsByFilter with the paging arguments passed on. When an
        /// error is selected, a record is counted only if its error list holds an entry named
        /// exactly TestError, which repeats the database-side check. Any exception yields 0, which
        /// callers cannot tell apart from no matches.
        /// </summary>
        public int Oper_TestResultCount(ScanTestResultParam scanParam, int pageSize, int pageIndex, string timeFeildName)
        {
            try
            {
                FilterDefinitionBuilder<HistoryStoreItem> builder = new FilterDefinitionBuilder<HistoryStoreItem>();
                IEnumerable<FilterDefinition<HistoryStoreItem>> filters = GetFilters(scanParam, builder);
                var filter = Builders<HistoryStoreItem>.Filter.And(filters);
                // Sorts descending on whatever field name the caller passes, so a time field lists
                // the newest records first.
                var sort = Builders<HistoryStoreItem>.Sort.Descending(timeFeildName);

                IList<HistoryStoreItem> items = SingletonBase<MongoDBManager>.GetInstance().GetAllDocumentsByFilter<HistoryStoreItem>(typeof(HistoryStoreItem).Name, filter, sort, pageIndex, pageSize);
                UtilsTools.DebugLogs(string.Format("find pageSize:{0},pageIndex:{1} count:{2}", pageSize, pageIndex, items.Count));
                if(scanParam.ErrorSelectIndex!=0)
                {
                    ObservableCollection<HistoryStoreItem> ecollection = new ObservableCollection<HistoryStoreItem>();
                    foreach(var iteminfo in items)
                    {
                        if(iteminfo.errorTestResultList.Find(x=>x.TestName.CompareTo(scanParam.TestError)==0)!=null)
                        {
                            ecollection.Add(iteminfo);
                        }
                    }
                    return ecollection.Count;
                }
                return  items.Count;
            }
            catch (Exception)
            {
                return 0;
            }
        }
      
        /// <summary>
        /// Builds the conditions that are ANDed into one query. The list starts with an _id-exists
        /// condition, so it is never empty; when no criterion is set, the query matches every
        /// record. A null or empty string adds no condition. The MAC is a substring match, so
        /// "A1B2" matches "00A1B2C3", while user and result must match exactly. The time range is
        /// inclusive at both ends and checks only StartTime.
        /// </summary>
        private IEnumerable<FilterDefinition<HistoryStoreItem>> GetFilters(ScanTestResultParam request, FilterDefinitionBuilder<HistoryStoreItem> filterBuilder)
        {
            var filters = new List<FilterDefinition<HistoryStoreItem>> { filterBuilder.Exists("_id", true) };
            if (!string.IsNullOrEmpty(request.MacAddr))
            {
                filters.Add(filterBuilder.Where(x => x.watchMac.Contains(request.MacAddr)));
            }

            if (!string.IsNullOrEmpty(request.TestUser))
            {
                filters.Add(filterBuilder.Where(x => x.testUserName.CompareTo(request.TestUser)==0));
            }
            if (!string.IsNullOrEmpty(request.TestResult))
            {
                filters.Add(filterBuilder.Where(x => x.testResult.CompareTo(request.TestResult) == 0));
            }
            if (request.IsUseTime)
            {
                filters.Add(filterBuilder.Where(x => x.StartTime>= request.StartTimeDT&&x.StartTime<=request.EndTimeDT));
                

            }
            // A nonzero ErrorSelectIndex turns the error filter on; only TestError is compared,
            // never the index itself.
            if (request.ErrorSelectIndex != 0)
            {
                filters.Add(filterBuilder.Where(x => x.errorTestResultList.Any(e => e.TestName == request.TestError)));
            }
            return filters;
        }
        /// <summary>
        /// Runs the same query as the count method but fetches one page through
        /// GetPagedDocumentsByFilter, so the in-memory error check sees only that page. Returns
        /// null on any exception, so callers must check for null.
        /// </summary>
        public ObservableCollection<HistoryStoreItem> Oper_getTestResultInfo(ScanTestResultParam scanParam, int pageSize, int pageIndex, string timeFeildName)
        {
            try
            {
                FilterDefinitionBuilder<HistoryStoreItem> builder = new FilterDefinitionBuilder<HistoryStoreItem>();
                IEnumerable<FilterDefinition<HistoryStoreItem>> filters= GetFilters(scanParam, builder);
                var filter = Builders<HistoryStoreItem>.Filter.And(filters);
                var sort = Builders<HistoryStoreItem>.Sort.Descending(timeFeildName);
               
                IList<HistoryStoreItem> items = SingletonBase<MongoDBManager>.GetInstance().GetPagedDocumentsByFilter<HistoryStoreItem>(typeof(HistoryStoreItem).Name, filter,sort, pageIndex,pageSize);
                UtilsTools.DebugLogs(string.Format("find pageSize:{0},pageIndex:{1} count:{2}", pageSize, pageIndex, items.Count));

                if (scanParam.ErrorSelectIndex != 0)
                {
                    ObservableCollection<HistoryStoreItem> ecollection = new ObservableCollection<HistoryStoreItem>();
                    foreach (var iteminfo in items)
                    {
                        if (iteminfo.errorTestResultList.Find(x => x.TestName.CompareTo(scanParam.TestError) == 0) != null)
                        {
                            ecollection.Add(iteminfo);
                        }
                    }
                    return ecollection;
                }
                return new ObservableCollection<HistoryStoreItem>(items);
            }
            catch (Exception)
            {
                return null;
            }
        }


        public bool Oper_addHistoryStoreItem(HistoryStoreItem testResultItem)
        {
            try
            {
                SingletonBase<MongoDBManager>.GetInstance().Insert<HistoryStoreItem>(typeof(HistoryStoreItem).Name, testResultItem);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Oper_delHistoryInfo(HistoryStoreItem paramInfo)
        {
            try
            {
                SingletonBase<MongoDBManager>.GetInstance().Delete<HistoryStoreItem>(typeof(HistoryStoreItem).Name, paramInfo._id.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Builds and stores one history record. Every result whose TestResult is exactly "NOT" is
        /// also put in errorTestResultList, which is the list the error filter in GetFilters
        /// searches; the full list is kept as well. A null list or a null TestResult throws inside
        /// the try and returns false.
        /// </summary>
        public bool Oper_addHistoryInfo(string macAddr,string userName,DateTime startTime,DateTime endTime,string testResult, List<Utils.csv.model.ItemTestResult> testResultList)
        {
            try
            {
                HistoryStoreItem item = new HistoryStoreItem();
                List<Utils.csv.model.ItemTestResult> errorTestList = new List<Utils.csv.model.ItemTestResult>();
                item.testUserName = userName;
                item.watchMac = macAddr;
                item.StartTime = startTime;
                item.EndTime = endTime;
                foreach(var result in testResultList)
                {
                    if(result.TestResult.CompareTo("NOT")==0)
                    {
                        errorTestList.Add(result);
                    }
                }
                item.testResultList = testResultList;
                item.errorTestResultList = errorTestList;
                item.testResult = testResult;
                // Saving goes through the singleton instance, so a failed insert also comes back
                // as false.
                return LocalDatabaseOper.GetInstance().Oper_addHistoryStoreItem(item);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
