// Stand-in for the maker's MyLibrary: runs SQL on the connection it holds, and merges a caller's
// select list, set list, where and order parts into a repository's SQL text.
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace MyLibrary
{
    public static class DataBaseExt
    {
        /// <summary>The connection that SelectQueryData uses; the caller sets it.</summary>
        public static string ConnectionString { get; set; }

        public static DataTable SelectQueryData(string pSQL, SqlParameter[] pParameters)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(pSQL, connection))
            {
                command.Parameters.AddRange(pParameters);
                var table = new DataTable();
                new SqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        /// <summary>pSELECT replaces the *, pWHERE is added as AND (...), pORDER replaces the ORDER BY list.</summary>
        public static string SelectExtension(this string pSQL, string pSELECT, string pWHERE, string pORDER)
        {
            int order = pSQL.LastIndexOf("ORDER BY");
            string head = order < 0 ? pSQL : pSQL.Substring(0, order);
            string tail = order < 0 ? "" : pSQL.Substring(order);
            if (!string.IsNullOrWhiteSpace(pSELECT)) head = new Regex(@"\*").Replace(head, m => pSELECT, 1);
            if (!string.IsNullOrWhiteSpace(pORDER)) tail = "ORDER BY " + pORDER + "\n";
            return head.DeleteSqlExtension(pWHERE) + tail;
        }

        /// <summary>pWHERE is added as AND (...).</summary>
        public static string DeleteSqlExtension(this string pSQL, string pWHERE) =>
            string.IsNullOrWhiteSpace(pWHERE) ? pSQL : pSQL + "\nAND (" + pWHERE + ")\n";

        /// <summary>pSET replaces the SET list, pWHERE is added as AND (...).</summary>
        public static string UpdateSqlExtension(this string pSQL, string pSET, string pWHERE)
        {
            if (!string.IsNullOrWhiteSpace(pSET))
                pSQL = new Regex(@"\bSET\b.*?\bFROM\b", RegexOptions.Singleline).Replace(pSQL, m => "SET " + pSET + "\n    FROM", 1);
            return pSQL.DeleteSqlExtension(pWHERE);
        }
    }
}
