/*
 * Checks the ClsCommon helpers with fixed inputs and values derived from today. It covers Japanese
 * era and Gregorian date conversion, April-based fiscal years, era lists and short names, and the
 * numeric and text helpers. It also covers the SQL literal builders and DataRow reading with
 * DBNull.
 */
using System;
using System.Data;
using Xunit;

namespace FeeKiriToDotNetConvert.Tests
{
    public class ClsCommonTests
    {
        [Fact]
        public void DatesErasAndFiscalYears()
        {
            // 平成 year 1 is 1989, so 平成24 is 2012.
            Assert.Equal(new DateTime(2012, 10, 31), ClsCommon.WarekiToSeireki("平成24年10月31日"));
            Assert.Equal(new DateTime(2020, 4, 1), ClsCommon.WarekiToSeireki("令和02年4月1日"));
            Assert.Equal("平成24年10月31日", ClsCommon.SeirekiToWareki("2012/10/31"));
            // 2019/05/01 is the first day of 令和; the year is written as a zero-padded 01.
            Assert.Equal("令和01年05月01日", ClsCommon.SeirekiToWareki("2019/05/01"));
            // The slash form drops the era name and keeps a two-digit era year.
            Assert.Equal("24/10/31", ClsCommon.SeirekiToWarekiSlash("2012/10/31"));
            // An era year is read as a year of today's era (令和).
            Assert.Equal(DateTime.Today.ToString("yyyy"), ClsCommon.WarekiYearToSeirekiYear(ClsCommon.GetTodayWarekiYear().ToString()));
            // A four-digit value is returned unchanged.
            Assert.Equal("2013", ClsCommon.WarekiYearToSeirekiYear("2013"));
            Assert.Equal(2019, ClsCommon.IntWarekiYearToSeirekiYear(1));

            // 年度 starts in April.
            Assert.Equal(2012, ClsCommon.GetSeirekiNendo("2013/3/20"));
            Assert.Equal(2013, ClsCommon.GetSeirekiNendo("2013/4/1"));
            // Hyphenated dates are not parsed and give -1.
            Assert.Equal(-1, ClsCommon.GetSeirekiNendo("2013-04-01"));
            // Fiscal year 2019 gives 31 for an April date, still in 平成, and 1 for a March 2020
            // date, in 令和.
            Assert.Equal(31, ClsCommon.GetWarekiNendo("2019/04/30"));
            Assert.Equal(1, ClsCommon.GetWarekiNendo("2020/03/31"));
            DateTime today = DateTime.Today;
            int nendo = today.Month >= 4 ? today.Year : today.Year - 1;
            Assert.Equal(nendo, ClsCommon.GetTodaySeirekiNendo());
            // Passing false gives the fiscal year before the current one.
            Assert.Equal(nendo - 1, ClsCommon.GetTodaySeirekiNendo(false));

            // Today's era is 令和 (R), the one before it 平成 (H).
            ClsCommon.CreateGengoList();
            // 西暦 comes first, then only the current era and the one before it, newest first.
            Assert.Equal(new[] { "西暦", "令和", "平成" }, ClsCommon.GengoList);
            Assert.Equal("令和", ClsCommon.GetTodayGengo());
            Assert.Equal(5, ClsCommon.GetTodayEra());
            // Today's year minus 2018 gives the 令和 year.
            Assert.Equal(today.Year - 2018, ClsCommon.GetTodayWarekiYear());
            Assert.Equal("R", ClsCommon.GetTodayGengoShortName());
            Assert.Equal("S", ClsCommon.GetTodayGengoShortName("1970/01/01"));
            Assert.Equal("H", ClsCommon.GetFormerGengoShortName());
            Assert.Equal("明治", ClsCommon.GetShortNameToGengo("M"));
            // An era year up to today's 令和 year is read as 令和; one beyond it is read as 平成.
            Assert.Equal("R", ClsCommon.GetTaisyoGengoShortName(1));
            Assert.Equal("H", ClsCommon.GetTaisyoGengoShortName(ClsCommon.GetTodayWarekiYear() + 1));

            Assert.Equal("2012-10-31", ClsCommon.GetYmd("2012年10月31日"));
            // Only the 年月日 form is parsed; other input gives an empty string.
            Assert.Equal("", ClsCommon.GetYmd("2012/10/31"));
        }

        [Fact]
        public void TextAndNumbers()
        {
            // Full-width letters, digits, colon, hyphen and ideographic space become half-width;
            // hiragana is left as it is.
            Assert.Equal("ABCabc123:- あ", ClsCommon.abc123ToHankaku("ＡＢＣａｂｃ１２３：－　あ"));
            // Thousands separators are added and the .4 fraction is dropped.
            Assert.Equal("1,234,567", ClsCommon.MoneyFormat(1234567.4));
            Assert.Equal("1200", ClsCommon.GetNumberOnly("¥1,200円"));
            // The minus sign is removed with the other symbols, so the result is positive.
            Assert.Equal(1200, ClsCommon.ConvStrToInt("-¥1,200"));
            Assert.Equal(0, ClsCommon.ConvStrToInt(""));
            Assert.True(ClsCommon.IsNumeric("1,234.5"));
            Assert.False(ClsCommon.IsNumeric("12a"));
            Assert.Equal(-12, ClsCommon.StrToInt("-12"));
            // A decimal string is not an int and gives 0.
            Assert.Equal(0, ClsCommon.StrToInt("1.5"));
            Assert.Equal(1, ClsCommon.GetKeta(0));
            Assert.Equal(4, ClsCommon.GetKeta(2013));
            // Empty input becomes the SQL literal null; other strings are quoted as in SqlEscape.
            Assert.Equal("null", ClsCommon.NullOrInt(""));
            Assert.Equal("5", ClsCommon.NullOrInt("5"));
            Assert.Equal("null", ClsCommon.NullOrString(""));
            Assert.Equal("'a''b'", ClsCommon.NullOrString("a'b"));

            DataTable dt = new DataTable();
            dt.Columns.Add("n", typeof(int));
            dt.Columns.Add("s", typeof(string));
            dt.Rows.Add(DBNull.Value, "x");
            DataRow dr = dt.Rows[0];
            // DBNull reads as default(T): 0 for int, null for string.
            Assert.Equal(0, ClsCommon.ConvertDataRow<int>(dr, "n"));
            Assert.Null(ClsCommon.ConvertDataRow<string>(dr, "n"));
            Assert.Equal("x", ClsCommon.ConvertDataRow<string>(dr, "s"));
            Assert.True(ClsCommon.DBNullChk(dr, "n"));
            Assert.False(ClsCommon.DBNullChk(dr, "s"));
        }
    }
}
