/*
 * Plain settings record for one current-check unit: doubles for minValue, midValue, maxValue and
 * the test timing and voltage, ints for the wait, scan, InShortCurrent and PowerUpTimeDiv values,
 * and the IsCheck flag. currentCheckConfig.defaultParamItem creates one per unit, and the class
 * has no logic of its own.
 */
namespace WatchTestSystem.Utils.param.JSON
{
    public class currentCheckItem
    {
        public double minValue
        {
            get; set;
        }
        public double midValue
        {
            get; set;
        }
        public double maxValue
        {
            get; set;
        }

        public double TimeTest
        {
            get; set;
        }
        public double WaitTime
        {
            get; set;
        }
        public double TimeVolt
        {
            get; set;
        }
        public int startWaitTime
        {
            get; set;
        }
        public int startWaitTimeDateV2
        {
            get; set;
        }
        public int scanTime { get; set; }

        public int InShortCurrent { get; set; }
        public int InShortCurrentCheckTime { get; set; }
        public int PowerUpTimeDiv { get; set; }
        public bool IsCheck { get; set; }

        public void initTestItem()
        {
           
        }
    }
}
