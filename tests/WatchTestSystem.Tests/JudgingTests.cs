/*
 * Pins the verdict TestItem.CompareValue gives for each compare type, on items built from JSON the
 * way loaded test items are. Item fills in the limits every case shares: minValue 10, maxValue 20
 * and compareTypePrecent 50. It then adds any extra fields and runs initTestItem before the item
 * is judged. CompareValue returns true when the value fails.
 */
using Newtonsoft.Json;
using WatchTestSystem.Utils.param.JSON;
using WatchTestSystem.Utils.utils;
using Xunit;

namespace WatchTestSystem.Tests
{
    /// <summary>
    /// TestItem.CompareValue as a loaded test item runs it; true means the value fails.
    /// </summary>
    public class JudgingTests
    {
        /// <summary>
        /// extra must begin with a comma, since it is spliced in just before the closing brace.
        /// </summary>
        private static TestItem Item(string compareType, string valueType, string extra = "")
        {
            var item = JsonConvert.DeserializeObject<TestItem>("{\"name\":\"i\",\"compareType\":\"" + compareType + "\",\"valueType\":\"" + valueType +
                "\",\"InterfaceType\":\"BLUE\",\"itemName\":\"i\",\"valueCount\":1,\"minValue\":10,\"maxValue\":20,\"compareTypePrecent\":50" + extra + "}");
            item.initTestItem();
            return item;
        }

        /// <summary>
        /// Traced from the rows: EQUAL and NOT_EQUAL test against minValue 10, MAX passes only
        /// above 20 and MIN only below 10. RANGE takes 15 but not 20, and NONE passes anything.
        /// </summary>
        [Theory]
        [InlineData("EQUAL", 10L, false)]
        [InlineData("EQUAL", 11L, true)]
        [InlineData("NOT_EQUAL", 11L, false)]
        [InlineData("NOT_EQUAL", 10L, true)]
        [InlineData("MAX", 21L, false)]
        [InlineData("MAX", 20L, true)]
        [InlineData("MIN", 9L, false)]
        [InlineData("MIN", 10L, true)]
        [InlineData("RANGE", 15L, false)]
        [InlineData("RANGE", 20L, true)]
        [InlineData("NONE", 99L, false)]
        public void NumericRules_PassAndFail(string compareType, long current, bool fails)
        {
            Assert.Equal(fails, Item(compareType, "INT64_VALUE").CompareValue(0, current, 0));
        }

        [Fact]
        public void StringRule_ComparesWithTheTextLimit()
        {
            // For string values the limit is equalTypeValueMin, not the numeric minValue.
            var item = Item("EQUAL", "string", ",\"equalTypeValueMin\":\"V1.2\"");
            Assert.False(item.CompareValue(0, "V1.2", 0));
            Assert.True(item.CompareValue(0, "V1.3", 0));
        }

        [Fact]
        public void ReferenceRules_JudgeAgainstTheLearnedAverage()
        {
            // With an average of 100 and 50 percent, a gray value must exceed 50: 51 passes and 50
            // fails.
            var gray = Item("GRAY_COMPARE", "GRAY_VALUE", ",\"avgValueStatics\":[100.0]");
            Assert.False(gray.CompareValue(0, 51L, 0));
            Assert.True(gray.CompareValue(0, 50L, 0));

            var tp = Item("TP_COMPARE", "TP_VALUE", ",\"avgValueStatics\":[100.0]");
            // A TP value may be at most 150, the average plus 50 percent. It is passed as a
            // ushort.
            Assert.False(tp.CompareValue(0, (ushort)150, 0));
            Assert.True(tp.CompareValue(0, (ushort)151, 0));

            var leak = Item("LIGHTLEAK_COMPARE", "LIGHTLEAK_VALUE", ",\"avgValueStatics\":[100.0]");
            // A light-leak value must stay below the average of 100: 99 passes and 100 fails.
            Assert.False(leak.CompareValue(0, 99L, 0));
            Assert.True(leak.CompareValue(0, 100L, 0));
        }

        [Fact]
        public void ForcedItem_GivesItsForcedResult()
        {
            // 15 lies inside the range, yet the forced result true is returned, so force overrides
            // the comparison.
            Assert.True(Item("RANGE", "INT64_VALUE", ",\"force\":true,\"forceResult\":true").CompareValue(0, 15L, 0));
        }

        [Fact]
        public void ValueOfTheWrongType_RaisesCompareError()
        {
            // A string given to a 64-bit integer item is not converted; it raises BaseException
            // with code COMPARE_ERROR.
            var ex = Assert.Throws<BaseException>(() => Item("MIN", "INT64_VALUE").CompareValue(0, "text", 0));
            Assert.Equal(ERROR_CODE.COMPARE_ERROR, ex.Code);
        }
    }
}
