using System;
using MongoDB.Bson;

namespace WatchTestSystem.Data.Models
{
    /// <summary>
    /// An operator account, stored in the "UserInfoItem" collection. Password holds the SHA1 text
    /// of the password; LastLoginTime is the text of LastLoginTimeStore, which login writes back.
    /// </summary>
    public class UserInfoItem
    {
        private DateTime _lastLoginTimeStore;

        public ObjectId _id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// "SuperAdmin", "Admin", or anything else for a normal operator.
        /// </summary>
        public string UserAuth { get; set; }
        public DateTime LastCreateTimeStore { get; set; }
        public DateTime LastLoginTimeStore
        {
            get { return _lastLoginTimeStore; }
            set
            {
                _lastLoginTimeStore = value;
                LastLoginTime = value.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        public string LastLoginTime { get; set; }

        public void copy(UserInfoItem other)
        {
            _id = other._id;
            UserName = other.UserName;
            Password = other.Password;
            UserAuth = other.UserAuth;
            LastCreateTimeStore = other.LastCreateTimeStore;
            LastLoginTimeStore = other.LastLoginTimeStore;
            LastLoginTime = other.LastLoginTime;
        }

        public UserType getUserType()
        {
            if (string.Equals(UserAuth, "SuperAdmin", StringComparison.OrdinalIgnoreCase))
            {
                return UserType.USER_ADMIN_SUPER;
            }
            if (string.Equals(UserAuth, "Admin", StringComparison.OrdinalIgnoreCase))
            {
                return UserType.USER_ADMIN;
            }
            return UserType.USER_NORMAL;
        }
    }
}
