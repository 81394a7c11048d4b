/*
 * Reader whose query is the fixed SQL text from _SQL. MakeSQL splices the stored filter and
 * ordering into that text. SelectByKey stores an equality test on the backtick-quoted key column,
 * which DBConnection later turns into double quotes.
 */
using ADOPlus;
using System;
using System.Runtime;


namespace ADOPlus
{
    public abstract class SQLReader : Reader
    {
        protected string _KeyName;

        protected SQLReader(DBConnection aConnection) : base(aConnection)
        {
            // KeyFieldName is abstract and is read from the base constructor, before the subclass
            // constructor body runs, so it must not depend on state that body sets.
            _KeyName = "`" + KeyFieldName + "`";
        }

        protected abstract string _SQL { get; }

        public string KeyName
        {
            get
            {
                return _KeyName;
            }

        }

        public override void SelectByKey(int aKeyValue)
        {
            Close();
            // Close runs first and drops any open reader and old filter. Example: key 7 with
            // KeyFieldName Id gives `Id` = 7.
            _Where = KeyName + " = " + aKeyValue;
        }

        public override string MakeSQL()
        {
            string sql;
            // Keywords are matched on upper-cased text. The filter goes, in this order of
            // preference, into a {%WHERE%} marker, into an existing WHERE (before GROUP BY or
            // ORDER BY, else at the end), before GROUP BY or ORDER BY, or at the end.
            if(_Where != "")
            {
                string baseSQL = _SQL;
                if(baseSQL.IndexOf("{%WHERE%}") >= 0)
                {
                    // The marker is replaced with " and (filter)", so it has to follow an existing
                    // condition.
                    sql = baseSQL.Replace("{%WHERE%}", " and (" + _Where + ")");
                }
                else if(_SQL.ToUpper().IndexOf("WHERE") >= 0)
                {
                    int pos = _SQL.ToUpper().IndexOf("GROUP BY");
                    if(pos < 0) pos = _SQL.ToUpper().IndexOf("ORDER BY");
                    sql = pos >= 0 ? _SQL.Insert(pos, " and (" + _Where + ")\n") : _SQL + " and (" + _Where + ")";
                }
                else if(_SQL.ToUpper().IndexOf("GROUP BY") >= 0)
                {
                    sql = _SQL.Insert(_SQL.ToUpper().IndexOf("GROUP BY"), "\nwhere\n" + _Where + "\n");
                }
                else if(_SQL.ToUpper().IndexOf("ORDER BY") >= 0)
                {
                    sql = _SQL.Insert(_SQL.ToUpper().IndexOf("ORDER BY"), "\nwhere\n" + _Where + "\n");
                }
                else
                {
                    sql = _SQL + "\nwhere\n" + _Where;
                }
            }
            else
            {
                sql = _SQL;
            }

            string tail;
            if(_Order == "")
            {
                tail = "";
            }
            else
            {
                // The ordering is always added at the very end of the text.
                tail = " order by " + _Order;
            }

            return sql + tail;
        }
    }
}
