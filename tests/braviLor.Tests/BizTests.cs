/*
 * Checks braviLorBase01's yearly counter and its two delete methods, and also the delete in
 * tsbPrePayDtlService, against the Database passed to the constructor. Each test works under its
 * own years (3001 and 3002, 301, 302, 303), so rows left by other tests don't change its results.
 */
using System.Data;
using System.Linq;
using braviLor.Biz;
using braviLor.Domain;
using Xunit;

/// <summary>
/// Test classes in the same xUnit collection never run in parallel, so tests sharing this database
/// don't interleave.
/// </summary>
[Collection("database")]
public class BizTests
{
    private readonly Database _db;

    public BizTests(Database db) => _db = db;

    private static int[] ActApplyNos(string table, int year) =>
        Database.Sql($"SELECT acmno FROM {table} WHERE acmyear = @p0", year).Rows.Cast<DataRow>().Select(r => (int)r["acmno"]).ToArray();

    [Fact]
    public void SystemNumberCountsEachYearFromOne()
    {
        var biz = new braviLorBase01();
        // Each year keeps its own count: the second call for 3001 gives 2, and the first call for
        // 3002 starts again at 1.
        Assert.Equal(1, biz.getSystemNo(3001, _db.ConnectionString));
        Assert.Equal(2, biz.getSystemNo(3001, _db.ConnectionString));
        Assert.Equal(1, biz.getSystemNo(3002, _db.ConnectionString));
    }

    [Fact]
    public void DeleteTakesOnlyTheRowMatchingAllFiveKeys()
    {
        using var repository = _db.Repository();
        repository.Insert(Database.Detail(301, 1));
        repository.Insert(Database.Detail(301, 1, decideNo: 2));
        // The other two rows differ from the first only in cysalinDecideNo or cysalinPrePayNo, so
        // the delete must match both keys to take just the first row.
        repository.Insert(Database.Detail(301, 1, prePayNo: 2));

        new braviLorBase01().Del_cysalinPrePayDtl(301, 1, 1, 301, 1);

        var left = repository.Select(new cysalinPrePayDtl { cysalinYear = 301 });
        // The comparison is ordered, so the remaining rows must come back in the order they were
        // inserted.
        Assert.Equal(new[] { "2-1", "1-2" }, left.Select(r => r.cysalinDecideNo + "-" + r.cysalinPrePayNo));
    }

    [Fact]
    public void DeleteNoTriggerTakesTheActRowsOfCaseApplicationsOnly()
    {
        using var repository = _db.Repository();
        foreach (int applyNo in new[] { 1, 2 })
        {
            repository.Insert(Database.Detail(302, applyNo));
            // Only apply 1 is marked "Case", so only its actpay and actpayvisa rows may be
            // removed. The act rows of apply 2 stay even though its detail row is deleted too.
            Database.Sql("INSERT INTO tsbapply VALUES (@p0, @p1, @p2)", 302, applyNo, applyNo == 1 ? "Case" : "Other");
            Database.Sql("INSERT INTO actpay VALUES (@p0, @p1, @p0, 1)", 302, applyNo);
            Database.Sql("INSERT INTO actpayvisa VALUES (@p0, @p1, @p0, 1, 1, 1, 1, 1, 1, 1, @p1)", 302, applyNo);
        }

        new braviLorBase01().Del_cysalinPrePayDtl_NoTrigger(302, 1, 1, 302, 1);
        new braviLorBase01().Del_cysalinPrePayDtl_NoTrigger(302, 2, 1, 302, 1);

        Assert.Empty(repository.Select(new cysalinPrePayDtl { cysalinYear = 302 }));
        Assert.Equal(new[] { 2 }, ActApplyNos("actpay", 302));
        Assert.Equal(new[] { 2 }, ActApplyNos("actpayvisa", 302));
    }

    [Fact]
    public void ServiceDeletesTheRowMatchingAllSevenKeysAndCountsIt()
    {
        using var repository = _db.Repository();
        repository.Insert(Database.Detail(303, 1));
        repository.Insert(Database.Detail(303, 1, applySeq: 2));
        repository.Insert(Database.Detail(303, 1, decideNo: 2));
        var service = new tsbPrePayDtlService(_db.ConnectionString, "System.Data.SqlClient");

        Assert.Equal(1, service.DeleteDataByKeys(303, 303, 1, 1, 1, 1, 1));
        // Repeating the delete finds no row and returns 0. The rows that differ in cysalinApplySeq
        // or cysalinDecideNo remain.
        Assert.Equal(0, service.DeleteDataByKeys(303, 303, 1, 1, 1, 1, 1));
        Assert.Equal(2, repository.Select(new cysalinPrePayDtl { cysalinYear = 303 }).Count);
    }
}
