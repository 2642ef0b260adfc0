/*
 * Builds the default per-unit current-check settings: defaultParamItem appends one
 * currentCheckItem for each of MutiCheckParamManager2.UINT_COUNT units, all with identical values
 * and IsCheck on. The list starts empty and the method never clears it, so each call appends
 * another full set.
 */
using System.Collections.Generic;

namespace WatchTestSystem.Utils.param.JSON
{
    public class currentCheckConfig : paramItemBase
    {
        public List<currentCheckItem> itemList;

        public currentCheckConfig()
        {
            itemList = new List<currentCheckItem>();
        }

        public void defaultParamItem()
        {
            //创建15个默认param
            for (int i = 0; i < MutiCheckParamManager2.UINT_COUNT; i++)
            {
                // Each pass creates a separate object, so a later edit to one unit's item leaves
                // the other units unchanged.
                currentCheckItem currentItem = new currentCheckItem()
                {
                    minValue = 0,
                    midValue = 100,
                    maxValue = 0.02,
                    TimeTest = 1,
                    WaitTime = 0.05,
                    TimeVolt = 3.3,
                    startWaitTime = 1,
                    InShortCurrent = 2000,
                    InShortCurrentCheckTime = 50,
                    startWaitTimeDateV2 = 1,
                    scanTime = 250,
                    PowerUpTimeDiv = 0,
                    IsCheck = true,
                };

                itemList.Add(currentItem);
            }
           
        }
    }
}
