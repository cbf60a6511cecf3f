using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.SQLTypes
{
    /// <summary>
    /// Table-valued parameters for the office database's stored procedures.
    /// </summary>
    public static class clsSQLTypes
    {
        /// <summary>A StringList table-valued parameter (one Value column) holding the strings.</summary>
        public static SqlParameter StringListParameter(string parameterName, IEnumerable<string> values)
        {
            var table = new DataTable();
            table.Columns.Add("Value", typeof(string));
            foreach (string value in values)
            {
                table.Rows.Add(value);
            }
            return new SqlParameter(parameterName, SqlDbType.Structured)
            {
                TypeName = "dbo.StringList",
                Value = table
            };
        }
    }
}
