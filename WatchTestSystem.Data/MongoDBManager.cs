/*
 * Wraps one MongoClient and the "WatchTest" database in a process-wide singleton, with generic
 * helpers where the caller names the collection as a string and gives the document type T. The
 * constructor must finish first. It reloads settings through ParamManager, picks the connection
 * string and opens the database. If no user document has a non-empty UserName, it seeds an admin
 * account. Every later query, insert, update and delete goes through watchTestDB, and methods that
 * take an id string parse it into an ObjectId and match on "_id".
 */
using MongoDB.Bson;
using MongoDB.Driver;
using WatchTestSystem.Utils.param;
using WatchTestSystem.Utils.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using WatchTestSystem.Data.Models;
using System.Collections;
namespace WatchTestSystem.Data
{
    public class MongoDBManager : WatchTestSystem.Utils.utils.SingletonBase<MongoDBManager>
    {

        #region 操作属性
        /// <summary>
        /// Created once in the constructor; GetDatabase lists databases through it, while every
        /// collection access goes through watchTestDB instead.
        /// </summary>
        private MongoClient mongoClient { get; set; }
        /// <summary>
        /// Set true once the client and database handle exist and false when client creation
        /// throws; the driver connects lazily, so true does not show that the server has answered.
        /// </summary>
        public bool connectState { get; set; }

        /// <summary>
        /// Handle to the "WatchTest" database; it is null until the constructor reaches
        /// GetDatabase, and every collection helper dereferences it.
        /// </summary>
        private IMongoDatabase watchTestDB { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// Any exception from settings, client creation or the admin seeding escapes, so the
        /// singleton is not built when the server cannot be reached for the user count.
        /// </summary>
        public MongoDBManager() 
        {
            try
            {
                string dbUrl = "";
                // The address is the dbConfig.dbUrl setting of SerialParam.json.
                ParamManager.GetInstance().readSerialParam();
                // readSerialParam has just reloaded the settings, so this switch sees the file's
                // current value; null and empty both fall back to the built-in local server
                // address, and any other value is used as given.
                switch (ParamManager.GetInstance().SettingConfig.dbConfig.dbUrl)
                {
                    case null:
                        dbUrl = ("mongodb://127.0.0.1:27017");
                        break;
                    case "":
                        dbUrl = ("mongodb://127.0.0.1:27017");
                        break;
                    default:
                        dbUrl = ParamManager.GetInstance().SettingConfig.dbConfig.dbUrl;
                        ParamManager.GetInstance().SettingConfig.dbConfig.dbUrl = dbUrl;
                        break;
                }
                // MongoClient parses the connection string here, so a malformed dbUrl throws and
                // lands in the catch below.
                mongoClient = new MongoClient(dbUrl);
                if (mongoClient != null)
                {
                    this.connectState = true;
                }
                else
                {
                    this.connectState = false;
                }
            }
            catch (Exception)
            {
                this.connectState = false;
                throw;
            }
            // Stops before GetDatabase when no client was created.
            if (!this.connectState) return;
            // GetDatabase creates nothing on the server; the database only appears with its first
            // write.
            watchTestDB = mongoClient.GetDatabase("WatchTest");
            if (watchTestDB == null) this.connectState = false;
            else this.connectState = true;
            try
            {
             // Counts UserInfoItem documents whose UserName is non-empty; this is the first call
             // that needs the server, so connection errors surface here.
             var filter = Builders<UserInfoItem>.Filter.Where(e=>e.UserName.Length>0);
                var userCount = this.GetCount<UserInfoItem>(typeof(UserInfoItem).Name, filter);
                // Seeding happens only when no such user exists, so restarting against a populated
                // database adds no second admin.
                if (userCount==0)
                {
                    // The default password goes through UtilsTools.getSHA1PasswordString, so the
                    // stored Password field holds that helper's output rather than the literal.
                    string passWord = UtilsTools.getSHA1PasswordString("123456");
                    UserInfoItem userInfo = new UserInfoItem
                    {
                        UserName = "admin",
                        UserAuth = "Admin",
                        Password = passWord,
                        LastCreateTimeStore = DateTime.Now,
                        LastLoginTimeStore = DateTime.Now
                    };
                    // The collection name is the type name, the same one GetCount used above, so
                    // the seeded user is found on the next start.
                    this.Insert(typeof(UserInfoItem).Name, userInfo);
                }
            }
            catch (Exception)
            {

                throw;
            }


        }

        #endregion

        #region 内部方法
        /// <summary>
        /// cmdText is converted implicitly to a JSON command, such as the MongoCommand constants,
        /// and runs against the WatchTest database; the server's reply comes back as a raw
        /// BsonDocument.
        /// </summary>
        public BsonDocument RunCommand(string cmdText)
        {
            return watchTestDB.RunCommand<BsonDocument>(cmdText, null, default);
        }

        /// <summary>
        /// Asks the server through the client for one BsonDocument per database, without using
        /// watchTestDB.
        /// </summary>
        public IList<BsonDocument> GetDatabase()
        {
            return mongoClient.ListDatabases(default).ToList(default);
        }

        /// <summary>
        /// Counts every match on the server and reports whether the count is at least one; an empty
        /// filter gives true for any non-empty collection.
        /// </summary>
        public bool IsExistDocument<T>(string documentname, FilterDefinition<T> filter)
        {
            var result = watchTestDB.GetCollection<T>(documentname).Count(filter, null, default);
            if (result > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the number of matching documents in the named collection, which is 0 for a
        /// collection that does not exist.
        /// </summary>
        public long GetCount<T>(string documentname, FilterDefinition<T> filter)
        {
            var result = watchTestDB.GetCollection<T>(documentname).Count(filter, null, default);
            return result;
        }
        #endregion

        #region 查询


        /// <summary>
        /// ObjectId.Parse throws FormatException for a string that is not 24 hex digits, before any
        /// query runs; when nothing matches, the result is default(T), null for reference types.
        /// </summary>
        public T GetDocumentById<T>(string documentname, string id)
        {

            var objid = ObjectId.Parse(id);
            FilterDefinition<T> filter = Builders<T>.Filter.Eq("_id", objid);
            T result = watchTestDB.GetCollection<T>(documentname).Find(filter).FirstOrDefault(default);

            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        /// /// 
        /// <typeparam name="T"></typeparam>
        /// <param name="documentname"></param>
        /// <param name="id"></param>
        /// <param name="fields">Builders<T>.Projection.Include(x => x.UserName)
                ///  .Exclude(x => x.Password);
                /// Projection.Include(e => e.Num).Exclude(e=>e.id);</param>
        /// <returns></returns>
        public T GetDocumentById<T>(string documentname, string id, ProjectionDefinition<T> fields)
        {
            var objid = ObjectId.Parse(id);
           FilterDefinition<T> filter = Builders<T>.Filter.Eq("_id", objid);
            // Project<T> deserializes the trimmed document back into T, so excluded fields hold
            // T's default values rather than the stored ones.
            T result = watchTestDB.GetCollection<T>(documentname).Find(filter).Project<T>(fields).FirstOrDefault(default);
            return result;
        }
        /// <summary>
        /// Takes any filter instead of an id; only the first match in server order is returned, or
        /// default(T) when none.
        /// </summary>
        public T GetDocumentByUserFilter<T>(string documentname, FilterDefinition<T> filter, ProjectionDefinition<T> fields)
        {
            T result = watchTestDB.GetCollection<T>(documentname).Find(filter).Project<T>(fields).FirstOrDefault(default);
            return result;
        }

        /// <summary>
        /// The empty filter loads the whole collection into memory at once.
        /// </summary>
        public IList<T> GetAllDocuments<T>(string documentname)
        {

            FilterDefinition<T> filter = Builders<T>.Filter.Empty;
            var document = watchTestDB.GetCollection<T>(documentname).Find(filter).ToList(default);
            return document;
        }


        public IList<T> GetAllDocuments<T>(string documentname, ProjectionDefinition<T> fields)
        {
            FilterDefinition<T> filter = Builders<T>.Filter.Empty;
            var document = watchTestDB.GetCollection<T>(documentname).Find(filter).Project<T>(fields).ToList(default);
            return document;
        }


        public IList<T> GetDocumentsByFilter<T>(string documentname, string property, string value)
        {
            // Eq with a string value matches only fields stored as that exact string; a field
            // holding the number 5 does not match "5".
            FilterDefinition<T> filter = Builders<T>.Filter.Eq(property, value);
            var document = watchTestDB.GetCollection<T>(documentname).Find(filter).ToList(default);
            return document;
        }
        /// <summary>
        /// Runs the caller's filter unchanged and returns all matches as one list.
        /// </summary>
        public IList<T> GetDocumentsByFilter<T>(string documentname, FilterDefinition<T> filter)
        {
            var document = watchTestDB.GetCollection<T>(documentname).Find(filter).ToList(default);
            return document;
        }

        public IList<T> GetDocumentsByFilter<T>(string documentname, string property, string value, ProjectionDefinition<T> fields)
        {
            // Same string match as above, with each result trimmed by fields before being
            // deserialized into T.
            FilterDefinition<T> filter = Builders<T>.Filter.Eq(property, value);
            var document = watchTestDB.GetCollection<T>(documentname).Find(filter).Project<T>(fields).ToList(default);
            return document;
        }

        public IList<T> GetDocumentsByFilter<T>(string documentname, FilterDefinition<T> filter, ProjectionDefinition<T> fields)
        {

            var document = watchTestDB.GetCollection<T>(documentname).Find(filter).Project<T>(fields).ToList(default);
            return document;
        }


        /// <summary>
        /// 
        /// </summary>
        /// /// 
        /// <typeparam name="T"></typeparam>
        /// <param name="documentname"></param>
        /// <param name="filter">Builders<BsonDocument>.Filter.Eq("Code", friuts[i]["Code"])</param>
        /// filter = Builders<Person>.Filter.Where(x => x.BirthDate.Mont == 12);
        ///  Builders<T>.Filter.Eq(x => x.Age, 25)
        /// <param name="fields">"{PipelineId: 1,PipelineName: 1,Passwd: 1}"
        ///  Builders<T>.Projection.Include(x => x.UserName)
        ///  .Exclude(x => x.Password);</param>
        /// Projection.Include(e => e.Num).Exclude(e=>e.id);
        /// <param name="sort"> Builders<T>.Sort.Ascending(e => e.id).Descending(e => e.Age)</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IList<T> GetPagedDocumentsByFilter<T>(string documentname, FilterDefinition<T> filter, ProjectionDefinition<T> fields, SortDefinition<T> sort, int pageIndex, int pageSize)
        {
            IList<T> document;
            // A zero in either pageIndex or pageSize turns paging off and returns every match,
            // still projected and sorted.
            if (pageIndex != 0 && pageSize != 0)
            {
                // pageIndex is 1-based: pageIndex 3 with pageSize 10 skips 20 and returns
                // documents 21 to 30; the server sorts before applying skip and limit, so pages
                // follow the sort order.
                document = watchTestDB.GetCollection<T>(documentname).Find(filter).Project<T>(fields).Sort(sort).Skip(pageSize * (pageIndex - 1)).Limit(pageSize).ToList(default);
            }
            else
            {
                document = watchTestDB.GetCollection<T>(documentname).Find(filter).Project<T>(fields).Sort(sort).ToList(default);
            }

            return document;
        }
        public IList<T> GetPagedDocumentsByFilter<T>(string documentname, FilterDefinition<T> filter, SortDefinition<T> sort, int pageIndex, int pageSize)
        {
            // Here pageIndex is 0-based and has no zero check: pageIndex 0 with pageSize 10 gives
            // documents 1 to 10, and pageIndex 2 skips 20; pageSize 0 becomes Limit(0), which the
            // server treats as no limit.
            IList<T> document = watchTestDB.GetCollection<T>(documentname).Find(filter).Sort(sort).Skip(pageSize * pageIndex).Limit(pageSize).ToList(default);
            return document;
        }

        public IList<T> GetAllDocumentsByFilter<T>(string documentname, FilterDefinition<T> filter, SortDefinition<T> sort, int pageIndex, int pageSize)
        {
            // Returns every match of filter in server order as one list.
            IList<T> document = watchTestDB.GetCollection<T>(documentname).Find(filter).ToList(default);
            return document;
        }


        /// <summary>
        /// 一页取多少
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="documentname"></param>
        /// <param name="filter"></param>
        /// <param name="pageIndex"></param
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IList<T> GetPagedDocumentsByFilter<T>(string documentname, FilterDefinition<T> filter, int pageIndex, int pageSize)
        {
            IList<T> document;
            // Same zero rule and 1-based index as above; with no sort, page boundaries follow the
            // server's natural order, which is not guaranteed to stay the same between calls.
            if (pageIndex != 0 && pageSize != 0)
            {
                document = watchTestDB.GetCollection<T>(documentname).Find(filter).Skip(pageSize * (pageIndex - 1)).Limit(pageSize).ToList(default);
            }
            else
            {
                document = watchTestDB.GetCollection<T>(documentname).Find(filter).ToList(default);
            }
            return document;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="documentname"></param>
        /// <param name="sort">Builders<T>.Sort.Descending(e => e.id);  排序</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IList<T> GetPagedDocumentsByFilter<T>(string documentname, SortDefinition<T> sort, int pageIndex, int pageSize)
        {
            IList<T> document;
            FilterDefinition<T> filter = Builders<T>.Filter.Empty;
            // Pages the whole collection by the given sort: pageIndex 2 with pageSize 25 skips 25
            // and returns documents 26 to 50.
            if (pageIndex != 0 && pageSize != 0)
            {
                document = watchTestDB.GetCollection<T>(documentname).Find(filter).Sort(sort)
                                                                    .Skip(pageSize * (pageIndex - 1)).Limit(pageSize).ToList(default);
            }
            else
            {
                document = watchTestDB.GetCollection<T>(documentname).Find(filter).Sort(sort)
                                               .ToList(default);
            }


            return document;
        }
        /// <summary>
        /// 分页查询，
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="documentname"></param>
        /// <param name="pageIndex">从第几页开始</param>
        /// <param name="pageSize">一共多少条</param>
        /// <returns></returns>
        public IList<T> GetPagedDocumentsByFilter<T>(string documentname, int pageIndex, int pageSize)
        {
            IList<T> document;
            FilterDefinition<T> filter = Builders<T>.Filter.Empty;
            // No filter and no sort; 0 for either argument returns the whole collection.
            if (pageIndex != 0 && pageSize != 0)
            {
                document = watchTestDB.GetCollection<T>(documentname).Find(filter)
                                                                    .Skip(pageSize * (pageIndex - 1)).Limit(pageSize).ToList(default);
            }
            else
            {
                document = watchTestDB.GetCollection<T>(documentname).Find(filter)
                                               .ToList(default);
            }


            return document;
        }

        #endregion

        #region 插入

        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T">文档类型</typeparam>
        /// <param name="documentName"></param>
        /// <param name="document"></param>
        public void Insert<T>(string documentName, T document)
        {
            try
            {
                // A duplicate-key write error becomes an Exception with a fixed message, and other
                // write errors are rewrapped keeping only their message, so callers catch
                // Exception, not MongoWriteException.
                watchTestDB.GetCollection<T>(documentName).InsertOne(document, null, default);
            }
            catch (MongoWriteException wex)
            {
                if (wex.WriteError != null && wex.WriteError.Category == ServerErrorCategory.DuplicateKey)
                {
                    throw new Exception("插入重复的键！");
                }
                throw new Exception(wex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public void InsertMany<T>(string documentname, IList<T> documents)
        {
            try
            {
                // All documents go in one call with the driver's default options, under which
                // insertion stops at the first failing document.
                watchTestDB.GetCollection<T>(documentname).InsertMany(documents, null, default);
            }
            catch (MongoWriteException wex)
            {
                if (wex.WriteError != null && wex.WriteError.Category == ServerErrorCategory.DuplicateKey)
                {
                    throw new Exception("插入重复的键！");
                }
                throw new Exception(wex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region 修改

        /// <summary>
        /// Updates one.
        /// </summary>
        public void UpdateReplaceOne<T>(string documentname, string id, T replacement)
        {
          // Replaces the whole stored document matched by _id; with no options there is no upsert,
          // so an unknown id changes nothing and raises no error.
          var objid = ObjectId.Parse(id);
            var filter = Builders<T>.Filter.Eq("_id", objid);
            watchTestDB.GetCollection<T>(documentname).ReplaceOne(filter, replacement, (ReplaceOptions)null, default);
        }

        public void UpdateReplaceOne<T>(string documentname, FilterDefinition<T> filter, T replacement)
        {
            // Only the first document matching filter is replaced.
            watchTestDB.GetCollection<T>(documentname).ReplaceOne(filter, replacement, (ReplaceOptions)null, default);
        }

        public void Update<T>(string documentname, string id, string property, string value)
        {
           
            var objid = ObjectId.Parse(id);
            FilterDefinition<T> filter = Builders<T>.Filter.Eq("_id", objid);
            // Set stores value as a string, so a field that held a number holds a string
            // afterwards; a missing field is added.
            UpdateDefinition<T> update = Builders<T>.Update.Set(property, value);
            watchTestDB.GetCollection<T>(documentname).UpdateOne(filter, update);
        }

        public void Update<T>(string documentname, FilterDefinition<T> filter, UpdateDefinition<T> update)
        {
            // UpdateOne changes at most the first match, and a miss is not reported because the
            // result is discarded.
            watchTestDB.GetCollection<T>(documentname).UpdateOne(filter, update);
        }

        public void UpdateMany<T>(string documentname, FilterDefinition<T> filter, UpdateDefinition<T> update)
        {
            // Applies update to every document that matches filter.
            watchTestDB.GetCollection<T>(documentname).UpdateMany(filter, update, null, default);
        }

        #endregion

        #region 删除
        public void Delete<T>(string documentname, string id)
        {
         
            var objid =  ObjectId.Parse(id);
            FilterDefinition<T> filter = Builders<T>.Filter.Eq("_id", objid);
            // Removes the document with that _id; an invalid id string throws before any server
            // call.
            watchTestDB.GetCollection<T>(documentname).DeleteOne(filter);
        }

        public void Delete<T>(string documentname, string property, string value)
        {
            FilterDefinition<T> filter = Builders<T>.Filter.Eq(property, value);
            // DeleteOne removes at most one document even when several share the value.
            watchTestDB.GetCollection<T>(documentname).DeleteOne(filter);
        }

        public void DeleteMany<T>(string documentname, string property, string value)
        {
            FilterDefinition<T> query = Builders<T>.Filter.Eq(property, value);
            // Removes every document whose field equals the string value.
            watchTestDB.GetCollection<T>(documentname).DeleteMany(query, default);
        }

        public void DeleteMany<T>(string documentname, FilterDefinition<T> filter)
        {
            // An empty filter here removes every document in the collection.
            watchTestDB.GetCollection<T>(documentname).DeleteMany(filter, default);
        }


        #endregion

        #region linq
        public IQueryable<T> GetQueryable<T>(string collName)
        {
            try
            {
                // AsQueryable builds the query without contacting the server; the query runs on
                // enumeration, outside this try, so server errors reach the caller there while
                // errors building it give null here.
                return this.GetCollection<T>(collName).AsQueryable();
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region  MongoDB collection state
        /// <summary>
        /// Collection lookup used by GetQueryable; it creates nothing on the server.
        /// </summary>
        private IMongoCollection<T> GetCollection<T>(string collName)
        {
            var collection = watchTestDB.GetCollection<T>(collName);
            return collection;
        }

        /// <summary>
        /// JSON command texts ready to pass to RunCommand.
        /// </summary>
        public sealed class MongoCommand
        {
            public const string ListDatabases = "{listDatabases:1}";
            public const string ListCommands = "{ listCommands: 1 }";
        }
        #endregion

    }

}
