/*
 * Holds the database connection URL. Clone makes a memberwise copy, which fully copies the single
 * string field.
 */
namespace WatchTestSystem.Utils.param.JSON
{
    using System;
    using WatchTestSystem;

    [Serializable]
    public class mongoDbConfig:ICloneable
    {

        public string dbUrl { get; set; }

        public mongoDbConfig()
        {
        }

        public void initDefault()
        {
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
