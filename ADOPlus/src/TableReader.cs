using FirebirdSql.Data.FirebirdClient;

namespace ADOPlus
{
    public abstract class TableReader : Reader
    {
        protected TableReader(DBConnection aConnection) : base(aConnection) { }

        public abstract string EntityName { get; }

        public override void SelectByKey(int aKeyValue)
        {
            Close();
            _Where = "`" + KeyFieldName + "`=" + aKeyValue;
        }

        public bool Delete(int aKeyValue)
        {
            return Connection.Execute("delete from `" + EntityName + "` where `" + KeyFieldName + "` = " + aKeyValue.ToString()) == 1;
        }

        /// <summary>
        /// Deletes records where aWhere is true
        /// Example: Delete("active = 0")
        /// </summary>
        /// <param name="aWhere">A clause appended to DELETE after 'WHERE'.</param>
        public int Delete(string aWhere)
        {
            return Connection.Execute("delete from `" + EntityName + "` where " + aWhere);
        }

        protected decimal SumDecimal(string aField, string aWhere)
        {
            return SumDecimal(aField, aWhere, 0);
        }

        protected decimal SumDecimal(string aField, string aWhere, decimal aDefault)
        {
            return Connection.QueryDecimal("Select Sum(`" + aField + "`) from `" + EntityName + "`"
                                          + (aWhere != ""?" where " + aWhere:""), aDefault);
        }


        /// <summary>
        /// Updates all records, shorthand for Update(aSet, "")
        /// Example: Update("active = 0")
        /// </summary>
        /// <param name="aSet">A clause appended to the UPDATE directly after 'SET'.</param>
        public int Update(string aSet)
        {
            return Update(aSet, "");
        }

        /// <summary>
        /// Updates records where aWhere is true
        /// Example: Update("active = 0", "date < '2006-04-01'")
        /// </summary>
        public int Update(string aSet, string aWhere)
        {
            return Connection.Execute("Update `" + EntityName + "` set " + aSet +
                                      (aWhere != "" ? " where " + aWhere : ""));


        }

        public override string MakeSQL()
        {
            return "select " + FieldList +
                    " from \"" + EntityName
                    + "\""

                    + (_Where != "" ? " where " + _Where : "")

                    + (_Order != "" ? " order by " + _Order : "")
                    ;
        }

        public int NewKey()
        {
            return Connection.Generator(EntityName);
        }
    }


}
