using FeeKiriToDotNetConvert.Cls;
using System;
using System.Windows.Forms;
using FeeKiriToDotNetConvert.Convert;
using FeeKiriToDotNetConvert.Lib;
using Microsoft.VisualBasic;

namespace FeeClassCDPatch.Convert
{
    public class ConvSotugyo : AbstractPatch
    {

        public ConvSotugyo(ClsParameter param) : base(param)
        {

        }

        protected override void CreateColumn()
        {
            // The column list is empty, because this patch only sets a single fixed value.
            this.columns = new string[] { };
        }

        protected override string CreateSQL(string val)
        {
            // There is no WHERE clause, so every row in the table gets the same Katei value; the
            // value is passed through ClsDbSql.SqlEscape before it is put into the SQL.
            return "   UPDATE " + this._param.TableName + " SET Katei = " + ClsDbSql.SqlEscape(val);
        }


    }
}
