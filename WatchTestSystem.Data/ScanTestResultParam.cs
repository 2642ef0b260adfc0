/*
 * Holds the search criteria for the test-history queries, which LocalDatabaseOper reads when it
 * builds its filters. A null or empty string means that criterion is not applied. The time range
 * applies only when IsUseTime is true, and a nonzero ErrorSelectIndex turns on matching by the
 * TestError name.
 */
using System;
using WatchTestSystem.Utils.utils;
namespace WatchTestSystem.Data
{
    public class ScanTestResultParam
    {
        private string _macAddr;
        private string _testUser;
        /// <summary>
        /// Compared with each record's StartTime, inclusive, together with EndTimeDT.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endTimeDT;
        private string _testResult;
        private string _testError;
        /// <summary>
        /// When false, the query ignores both StartTimeDT and EndTimeDT.
        /// </summary>
        private bool _isUseTime;
        /// <summary>
        /// The query only checks whether this is zero or nonzero; it never uses the value as an
        /// index.
        /// </summary>
        private int _errorSelectIndex;
        private int _resultSelectIndex;

        public string MacAddr
        {
            get
            {
                return _macAddr;
            }

            set
            {
                _macAddr = value;
            }
        }

        public string TestUser
        {
            get
            {
                return _testUser;
            }

            set
            {
                _testUser = value;
            }
        }

        public DateTime StartTimeDT
        {
            get
            {
                return _startTime;
            }

            set
            {
                _startTime = value;
            }
        }

        public DateTime EndTimeDT
        {
            get
            {
                return _endTimeDT;
            }

            set
            {
                _endTimeDT = value;
            }
        }

        public string TestResult
        {
            get
            {
                return _testResult;
            }

            set
            {
                _testResult = value;
            }
        }

        public string TestError
        {
            get
            {
                return _testError;
            }

            set
            {
                _testError = value;
            }
        }

        public bool IsUseTime
        {
            get
            {
                return _isUseTime;
            }

            set
            {
                _isUseTime = value;
            }
        }

        public int ErrorSelectIndex { get => _errorSelectIndex; set => _errorSelectIndex = value; }
        public int ResultSelectIndex { get => _resultSelectIndex; set => _resultSelectIndex = value; }

        public ScanTestResultParam()
        {
        }

        /// <summary>
        /// Sets every criterion except ErrorSelectIndex and ResultSelectIndex, which stay 0. The
        /// error filter therefore stays off until ErrorSelectIndex is set afterwards. The supplied
        /// values are written to the debug log.
        /// </summary>
        public ScanTestResultParam(string macAddr, string testUser, bool IsUseTime, DateTime startTime, DateTime endTime, string testResult, string testError)
        {
            this.MacAddr = macAddr;
            this.TestUser = testUser;
            this.StartTimeDT = startTime;
            this.EndTimeDT = endTime;
            this.TestResult = testResult;
            this.IsUseTime = IsUseTime;
            this.TestError = testError;
            UtilsTools.DebugLogs(string.Format("macAddr:{0},testUser:{1},IsUseTime:{2},startTime:{3},testResult:{4},testError:{5}"
                , macAddr, testUser,IsUseTime,startTime.ToString("yyyy-MM-dd HH:mm:ss"), testResult,testError));
        }

    }
}
