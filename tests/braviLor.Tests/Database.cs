/*
 * Shared database fixture for the repository tests. The constructor finds the schema script,
 * starts the TDS server on a temporary file and publishes the connection string both on the
 * instance and in the static DataBaseExt.ConnectionString. The static Sql helper reads only that
 * static value. Dispose stops the server, then deletes the file.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using braviLor.Domain;
using braviLor.Repository;
using MyLibrary;
using SqlServerStandIn;
using Xunit;

/// <summary>Starts the SQL Server stand-in on a free port with a new database and db/schema.sql, as the library's starter would.</summary>
public sealed class Database : IDisposable
{
    private readonly TdsServer _server;
    /// <summary>
    /// A new GUID name gives each fixture its own database file.
    /// </summary>
    private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

    public Database()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "db", "schema.sql"))) root = Path.GetDirectoryName(root);
        // Port 0 asks for any free port, and the chosen one is read back from _server.Port.
        _server = new TdsServer(0, _file, Path.Combine(root, "db", "schema.sql"));
        ConnectionString = $"Server=127.0.0.1,{_server.Port};User ID=sa;Password=sa;Encrypt=false";
        // Registers the provider under the invariant name that Repository passes.
        DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
        DataBaseExt.ConnectionString = ConnectionString;
    }

    public string ConnectionString { get; }

    public cysalinPrePayDtlRepository Repository() => new cysalinPrePayDtlRepository(ConnectionString, "System.Data.SqlClient");

    public void Dispose()
    {
        _server.Dispose();
        File.Delete(_file);
    }

    /// <summary>Runs sql with values bound as @p0, @p1, ...</summary>
    public static DataTable Sql(string sql, params object[] values) =>
        DataBaseExt.SelectQueryData(sql, values.Select((v, i) => new SqlParameter("@p" + i, v)).ToArray());

    /// <summary>
    /// Fills every key column from the arguments; cysalinPrePayYear copies year and
    /// cysalinPayNoMapping copies prePayNo, so Detail(201, 1) sets every key to 1 except the two
    /// years, which are 201.
    /// </summary>
    public static cysalinPrePayDtl Detail(int year, int applyNo, int decideNo = 1, int prePayNo = 1, int applySeq = 1) =>
        new cysalinPrePayDtl
        {
            cysalinYear = year, cysalinApplyNo = applyNo, cysalinDecideNo = decideNo, cysalinPrePayYear = year,
            cysalinPrePayNo = prePayNo, cysalinApplySeq = applySeq, cysalinDecideSeq = 1, cysalinPayNoMapping = prePayNo,
        };
}

[CollectionDefinition("database")]
public class DatabaseCollection : ICollectionFixture<Database> { }
