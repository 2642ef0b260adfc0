/*
 * Database operations contract, holding a single login call that returns a bool.
 */
using System.Collections.Concurrent;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Data.Models;

namespace WatchTestSystem.Data
{
    public interface IDatabaseOper
    {
        bool Oper_login(UserInfoItem loginInfo);
    }
}
