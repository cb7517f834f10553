/*
 * Maps a table name to its conversion class. Only the exact, case-sensitive name "Sotugyo" is
 * recognised; any other name throws ArgumentException.
 */
using System;
using FeeKiriToDotNetConvert.Cls;
using FeeClassCDPatch.Convert;

namespace FeeKiriToDotNetConvert.Convert
{
    public class ConvertFactory
    {
        public AbstractPatch CreateInstance(ClsParameter param)
        {
            string tableName = param.TableName;

            if (tableName == "Sotugyo")
                return new ConvSotugyo(param);

            throw new ArgumentException("選択したテーブルが見つかりません");
        }
    }
}
