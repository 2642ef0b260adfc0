/*
 * Holds an ordered list of command entries, each a command string with an integer delay, which
 * ParamManager loads from and saves to blueConfig.json. Clone makes a deep copy by a JSON round
 * trip, so the copy shares neither the list nor any item with the source.
 */
using System;
using System.Collections.Generic;

namespace WatchTestSystem.Utils.param.JSON
{
    [Serializable]
    public class blueConfiItem
    {

        public string cmd {
            get;set;
        }
        public int delay {
            get;set;
        }

        public void initBlueItem()
        {
           
        }
    }

    [Serializable]
    public class blueConfig :  System.ICloneable
    {
        public List<blueConfiItem> itemList;
        public blueConfig()
        {
            itemList = new List<blueConfiItem>();
        }
        public object Clone()
        {
            object cloneobj;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(this);
            cloneobj = Newtonsoft.Json.JsonConvert.DeserializeObject<blueConfig>(json);
            return cloneobj;
        }
    }
}
