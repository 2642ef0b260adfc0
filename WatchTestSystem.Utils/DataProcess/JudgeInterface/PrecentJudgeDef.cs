using System;
using WatchTestSystem.Utils.utils;

namespace WatchTestSystem.Utils.DataProcess.JudgeInterface
{
    /// <summary>
    /// Judging against a learned reference average; as with functionBase, true means FAIL.
    /// </summary>
    public class PrecentJudgeDef
    {
        /// <summary>
        /// Gray value (a boxed long): passes when above precent % of the reference average.
        /// </summary>
        public bool _50_compare_signal(object current, double reference, int precent)
        {
            try
            {
                return !((long)current > reference * precent / 100.0);
            }
            catch (Exception)
            {
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }

        /// <summary>
        /// TP value (a boxed UInt16): passes within plus or minus precent % of the reference average.
        /// </summary>
        public bool _upDonwPre_compare_signal_ushort(object current, double reference, int precent)
        {
            try
            {
                return !(Math.Abs((UInt16)current - reference) <= reference * precent / 100.0);
            }
            catch (Exception)
            {
                throw new BaseException(ERROR_CODE.COMPARE_ERROR, null, null, "比较数据时出现错误");
            }
        }
    }
}
