// Stand-in for the maker's ToolsFun library: a per-year counter kept in a table row.
using System;
using System.Data.SqlClient;

namespace ToolsFun
{
    public static class MsDbFun
    {
        /// <summary>
        /// Adds pStep to pNoField of pTable's row for pYear (a new row starts at pStep) on the given
        /// connection and transaction, and returns the new number; pIsCommit commits the transaction.
        /// </summary>
        public static int GetDbTableYearInc(string pTable, string pYearField, int pYear, string pNoField, int pStep,
            bool pIsCommit, ref SqlConnection pConn, ref SqlTransaction pTrans)
        {
            using (var command = new SqlCommand("SELECT " + pNoField + " FROM " + pTable + " WHERE " + pYearField + " = @year", pConn, pTrans))
            {
                command.Parameters.AddWithValue("@year", pYear);
                object current = command.ExecuteScalar();
                int next = current == null ? pStep : Convert.ToInt32(current) + pStep;
                command.CommandText = current == null
                    ? "INSERT INTO " + pTable + " (" + pYearField + ", " + pNoField + ") VALUES (@year, @no)"
                    : "UPDATE " + pTable + " SET " + pNoField + " = @no WHERE " + pYearField + " = @year";
                command.Parameters.AddWithValue("@no", next);
                command.ExecuteNonQuery();
                if (pIsCommit) pTrans.Commit();
                return next;
            }
        }
    }
}
