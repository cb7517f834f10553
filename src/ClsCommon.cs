/*
 * Static helpers that convert between Japanese era (和暦) and Western dates and years, work out the
 * April-to-March fiscal year, map eras to one-letter short names, turn full-width text into
 * half-width, read DataRow values and build SQL literal text. Every era calculation formats or
 * parses through GetCultureInfo, which returns a ja-JP culture whose calendar is JapaneseCalendar,
 * so "gg" gives the era name and "yy" the year within the era. Short era years become Western
 * years by adding the gap between today's Western year and today's era year, so results depend on
 * the day the code runs. GengoList stays null until CreateGengoList fills it. Some failed
 * conversions return 0, -1 or an empty string, but the methods that call Parse or ParseExact throw
 * on bad input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Globalization;
using System.Data;
using Microsoft.VisualBasic;
using FeeKiriToDotNetConvert.Lib;

namespace FeeKiriToDotNetConvert
{
    public class ClsCommon
    {
        /// <summary>
        /// Each CreateGengoList call replaces this with a new list. After index 0 it holds the era
        /// names from the Japanese calendar, except 明治, 大正 and 昭和.
        /// </summary>
        public static List<string> GengoList;
        //元号付き年月日を西暦日付に変換
        public static DateTime WarekiToSeireki(string target)
        {
            // The text must be the era name, then the era year, then month and day, as in
            // 平成24年10月31日. The Japanese calendar turns the era year into the Western date, and any
            // other shape makes ParseExact throw.
            return DateTime.ParseExact(target, "ggyy年M月d日", ClsCommon.GetCultureInfo());
        }

        public static string WarekiYearToSeirekiYear(string strY)
        {
            int intY = ClsCommon.StrToInt(strY);
            if (ClsCommon.GetKeta(intY) < 4)
            {
                // A year with fewer than 4 digits is read as a year of today's era, for example 8
                // becomes 2026 in 令和. Years of 4 digits or more are passed through unchanged.
                intY = intY + DateTime.Today.Year - ClsCommon.GetTodayWarekiYear();
            }
            // Text that is not an integer becomes 0. That has one digit, so it becomes the Western
            // year just before year 1 of today's era. The result is zero-padded to four
            // characters.
            return intY.ToString("0000");

        }
        public static int IntWarekiYearToSeirekiYear(int intY)
        {
            int y = intY;
            if (ClsCommon.GetKeta(y) < 4)
            {
                // This uses the same rule as the string version, for example 1 becomes 2019 in 令和.
                y = intY + DateTime.Today.Year - ClsCommon.GetTodayWarekiYear();
            }
            return y;

        }

        //2012/10/31を平成24年10月31日にして作る
        public static string SeirekiToWareki(string target)
        {
            DateTime d = DateTime.Parse(target);
            // Month and day are zero-padded here, so a month of 3 is written 03. WarekiToSeireki
            // parses the unpadded M/d form.
            return d.ToString("ggyy年MM月dd日", ClsCommon.GetCultureInfo());

        }

        //2012/10/31を24/10/31にして作る
        public static string SeirekiToWarekiSlash(string target)
        {
            DateTime d = DateTime.Parse(target);
            // With JapaneseCalendar, yy is the two-digit era year. The era name is not written, so
            // the result alone does not say which era it belongs to.
            return d.ToString("yy/MM/dd", ClsCommon.GetCultureInfo());

        }

        /// <summary>
        /// 今日の日付が属する西暦年度、または前年度を返す
        /// </summary>
        /// <param name="isKonNendo">今年度か前年度か</param>
        /// <returns></returns>
        public static int GetTodaySeirekiNendo(bool isKonNendo = true)
        {

            DateTime d = DateTime.Today; //2013/4/1
            int intYear = int.Parse(d.ToString("yyyy"));  //2013
            int intMonth = int.Parse(d.ToString("MM"));   //4

            // The fiscal year runs from April to March, so January to March belong to the year
            // that began the previous April. For example, in month 2 of 2014 this returns 2013, or
            // 2012 when isKonNendo is false.
            if (isKonNendo)  //今年度を返す
            {
                if (intMonth >= 4 && intMonth <= 12)  //今年度
                {
                    return intYear;
                }
                else
                {
                    return intYear - 1;
                }
            }
            else //前年度を返す
            {
                if (intMonth >= 4 && intMonth <= 12) //今年度
                {
                    return intYear - 1;
                }
                else
                {
                    return intYear - 2;
                }
            }
        }

        //2013/3/20なら2012を、2013/11/2なら2013を返す
        public static int GetSeirekiNendo(string target)
        {
            DateTime d;
            // Returns -1 when the text does not match year/month/day. White space around the text
            // is allowed. The month is then read from the split text, not from d.
            bool isOk = DateTime.TryParseExact(target, "yyyy/M/d", null, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite, out d);
            string[] targetSepa;
            int seirekiYear = -1;

            if (isOk)
            {
                targetSepa = target.Split('/');
                int month = int.Parse(targetSepa[1]);

                if (4 <= month && month <= 12)
                {
                    seirekiYear = int.Parse(targetSepa[0]);
                }
                else
                {
                    seirekiYear = int.Parse(targetSepa[0]) - 1;
                }
            }

            return seirekiYear;

        }

        //対象日付が属する年度のWarekiYear部分(24)
        public static int GetWarekiNendo(string target)
        {
            DateTime tgtDate = DateTime.Parse(target);
            JapaneseCalendar calendar = new JapaneseCalendar();
            // GetYear gives the year within the era, so the April rule is applied to the era year.
            // For example, era year 24 in month 2 gives 23.
            int year = calendar.GetYear(tgtDate);    //24年のところ
            int month = calendar.GetMonth(tgtDate);

            if (month >= 4 && month <= 12)
            {
                return year;
            }
            else
            {
                return year - 1;
            }

        }

        //全角の英数字・コロン・ハイフン・空白を半角にする
        public static string abc123ToHankaku(string s)
        {
            Regex re = new Regex("[０-９Ａ-Ｚａ-ｚ：－\u3000]+");
            return re.Replace(s, new MatchEvaluator(myReplacer));

        }

        private static string myReplacer(Match m)
        {
            // VbStrConv.Narrow turns each full-width character in the matched run into its
            // half-width form.
            return Strings.StrConv(m.Value, VbStrConv.Narrow, 0);
        }

        //***********************************************
        //元号リストを作成 リストの0番目は西暦 
        public static void CreateGengoList()
        {
            ClsCommon.GengoList = new List<string>();
            ClsCommon.GengoList.Add("西暦");
            DateTimeFormatInfo dtinfo = ClsCommon.GetCultureInfo().DateTimeFormat;

            // The names come from the JapaneseCalendar culture, so the list follows the eras the
            // runtime knows, in the order Calendar.Eras gives them.
            foreach (int era in dtinfo.Calendar.Eras)
            {
                string name = dtinfo.GetEraName(era);
                if (name != "明治" && name != "大正" && name != "昭和")
                {
                    ClsCommon.GengoList.Add(name);
                }
            }
        }

        //今日の日付の元号取得
        public static string GetTodayGengo()
        {
            return DateTime.Today.ToString("gg", ClsCommon.GetCultureInfo());
        }

        //今日の和暦年を返す 27年4月現在今年度を計算するならGetTodayWarekiYear() - 1;
        public static int GetTodayWarekiYear()
        {
            // With the Japanese calendar, yy is the year within the current era, for example 7 in
            // an era's seventh year.
            return int.Parse(DateTime.Today.ToString("yy", ClsCommon.GetCultureInfo()));
        }

        /// <summary>
        /// 日付の元号略称取得 dateが指定されていなければ今日の日付 dateにyyyy/MM/ddで日付を格納
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string GetTodayGengoShortName(string date = "")
        {
            // An empty argument means today. Any other value must match yyyy/MM/dd, or ParseExact
            // throws.
            DateTime tgt_date = date == "" ? DateTime.Today : DateTime.ParseExact(date, "yyyy/MM/dd", null);

            JapaneseCalendar calendar = new JapaneseCalendar();

            int era = calendar.GetEra(tgt_date);

            DateTimeFormatInfo dtinfo = ClsCommon.GetCultureInfo().DateTimeFormat;
            string shortNames = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string retShortName = "";

            // Each letter A to Z is tried as an abbreviated era name. GetEra returns that era's
            // number for a known abbreviation and -1 otherwise. The first letter whose number
            // equals the date's era is returned, or an empty string if no letter matches.
            for (int i = 0; i < shortNames.Length; i++)
            {
                int gengoInt = dtinfo.GetEra(shortNames[i].ToString());
                if (gengoInt == era)
                {
                    retShortName = shortNames[i].ToString();
                    break;
                }
            }

            return retShortName;
        }

        /// <summary>
        /// 元号略称から元号正式名称を返す
        /// </summary>
        /// <param name="shortName"></param>
        /// <returns></returns>
        public static string GetShortNameToGengo(string shortName)
        {
            string retGengo = "";
            // If the lookup throws, the error is shown in a modal dialog and an empty string is
            // returned.
            try
            {
                DateTimeFormatInfo dtinfo = ClsCommon.GetCultureInfo().DateTimeFormat;
                int intGengo = dtinfo.GetEra(shortName);
                retGengo = dtinfo.GetEraName(intGengo);

            }
            catch (Exception e)
            {
                MessageBox.Show("元号アルファベット略称から元号正式名称変換でエラーが発生しました。\n" + e.Message, "変換エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return retGengo;
        }

        public static CultureInfo GetCultureInfo()
        {
            // Builds a new culture on every call, so a caller that changes it affects no other
            // caller. The true argument lets the user's regional settings override the defaults.
            CultureInfo c = new CultureInfo("ja-JP", true);
            c.DateTimeFormat.Calendar = new JapaneseCalendar();
            return c;
        }

        public static string GetFormerGengoShortName()
        {
            JapaneseCalendar calendar = new JapaneseCalendar();
            int intEra = calendar.GetEra(DateTime.Today);
            // The previous era is today's era number minus one. It is matched to a letter the same
            // way as in GetTodayGengoShortName, giving an empty string if no letter matches.
            intEra = intEra - 1;

            DateTimeFormatInfo dtinfo = ClsCommon.GetCultureInfo().DateTimeFormat;
            string shortNames = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string retShortName = "";

            for (int i = 0; i < shortNames.Length; i++)
            {
                int gengoInt = dtinfo.GetEra(shortNames[i].ToString());
                if (gengoInt == intEra)
                {
                    retShortName = shortNames[i].ToString();
                    break;
                }
            }

            return retShortName;
        }

        //1は明治,2は大正 3は昭和 4は平成
        public static int GetTodayEra()
        {
            JapaneseCalendar calendar = new JapaneseCalendar();
            return calendar.GetEra(DateTime.Today);
        }

        public static string MoneyFormat<Type>(Type val)
        {
            // #,0 groups thousands and rounds away any decimals. For example, 1234567.6 gives
            // 1,234,568 in a culture that uses commas.
            return string.Format("{0:#,0}", val);
        }

        public static string GetNumberOnly(string val)
        {
            // Removes every character that is not an ASCII digit, including minus signs and
            // decimal points, so -12.5 becomes 125.
            Regex re = new Regex("[^0-9]");
            return re.Replace(val, "");
        }

        public static int ConvStrToInt(string val)
        {
            int result;
            // TryParse leaves 0 when no digits remain or the digits overflow int, so "abc" gives
            // 0.
            int.TryParse(ClsCommon.GetNumberOnly(val), out result);
            return result;

        }

        public static bool IsNumeric(string stTarget)
        {
            double dResult;
            // NumberStyles.Any with the current culture accepts signs, thousands separators,
            // currency symbols, parentheses and exponents, so "(1,000)" counts as numeric.
            return double.TryParse(
                stTarget,
                System.Globalization.NumberStyles.Any,
                null,
                out dResult
                );
        }

        public static Type ConvertDataRow<Type>(DataRow dr, string columnName)
        {
            Type result;
            // A DBNull column yields default(Type) without calling Field, so 0 for int and null
            // for string.
            if(!dr.IsNull( columnName ))
            {
               result = dr.Field<Type>( columnName );
            }else
            {
                result = default( Type );
            }

            if(result == null)
            {
                return default( Type );
            }else
            {
                return result;
            }
            
        }

        public static int GetKeta(int num)
        {
            int keta;
            // Log10 of 0 is negative infinity, so 0 is given one digit here. Otherwise the integer
            // part of Log10 plus one counts digits: 27 gives 1 + 1 = 2, and 2019 gives 4.
            if ( num == 0 )
            {
                keta = 1;
            }else
            {
                keta = (int)Math.Log10( num ) + 1;
            }
            
            return keta;
        }

        public static int StrToInt(string val)
        {
            int result;
            // Returns 0 when the text is not a valid int.
            int.TryParse( val, out result );
            return result;
        }

        public static bool DBNullChk(DataRow dr,string columnName)
        {
            return dr.IsNull(columnName);
        }
        public static string NullOrInt(string val)
        {
            // Empty text becomes the bare SQL word null. Any other text is returned without
            // quoting.
            if(val == "")
            {
                return "null";
            }else{

                return val;
            }
        }

        public static string NullOrString(string val)
        {
            // Empty text becomes unquoted null, not an empty quoted string.
            if(val == "")
            {
                return "null";
            }else{

                // The value is wrapped in quotes, and each quote inside it is doubled.
                return ClsDbSql.SqlEscape(val);
            }
        }

        public static string GetTaisyoGengoShortName(int taisyoWarekiYear)
        {
            string shortName;
            // An era year larger than today's era year cannot have happened yet in the current
            // era, so it is taken to belong to the previous one. With today's era year 7, 30 gives
            // the former era's letter and 5 the current one.
            if (taisyoWarekiYear > ClsCommon.GetTodayWarekiYear())
            {
                shortName = ClsCommon.GetFormerGengoShortName();
            }else
            {
                shortName = ClsCommon.GetTodayGengoShortName("");
            }

            return shortName;
        }

        public static string GetYmd(string val)
        {

            DateTime result;
            // Month and day may have one or two digits, and white space around the text is
            // allowed. A mismatch returns an empty string. 2012年1月5日 gives 2012-01-05.
            Boolean isOk = DateTime.TryParseExact(val, "yyyy年M月d日",null, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite, out result);

            if(isOk)
            {
                return result.ToString("yyyy-MM-dd");
            }else
            {
                return "";
            }

        }

    }


    /// <summary>
    /// Static fields shared across the program. Both start at 0 until something assigns them.
    /// </summary>
    public class ClsGlobalVar
    {
        public ClsGlobalVar()
        {

        }


        public static int TodayWarekiYear;  //今日の和暦年 27年4月現在今年度を計算するならGetTodayWarekiYear() - 1;

        public static int TodayEra; 
    }
}
