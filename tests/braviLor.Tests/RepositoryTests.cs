/*
 * Runs repository calls against the shared collection fixture, so rows from every test stay in one
 * database. Each test therefore writes its own cysalinYear (201 to 205) and filters by it. Without
 * that, one test's rows would land in another's results.
 */
using System;
using System.Linq;
using braviLor.Domain;
using Xunit;

[Collection("database")]
public class RepositoryTests
{
    private readonly Database _db;

    public RepositoryTests(Database db) => _db = db;

    [Fact]
    public void InsertedRowsReadBackByKeyAndAllWithNullKeys()
    {
        var full = Database.Detail(201, 1);
        full.cysalinPayeeName = "payee";
        full.cysalinMoney = -1234.56m;
        full.cysalinExchMakeDate = new DateTime(2026, 12, 13, 10, 30, 15);
        full.FK_VisaNo = 9;
        full.FK_DetailNo = 10;
        var other = Database.Detail(202, 1);
        using var repository = _db.Repository();
        Assert.Equal(1, repository.Insert(full));
        Assert.Equal(1, repository.Insert(other));

        // A key-only entity matches just the inserted row, and every property must round-trip,
        // including the negative decimal and the time of day.
        cysalinPrePayDtl read = Assert.Single(repository.Select(Database.Detail(201, 1)));
        foreach (var property in typeof(cysalinPrePayDtl).GetProperties())
            Assert.Equal(property.GetValue(full), property.GetValue(read));

        // An entity with every key null selects all rows. Contains is used because rows from other
        // tests may also be present.
        var all = repository.Select(new cysalinPrePayDtl());
        Assert.Contains(all, r => r.cysalinYear == 201);
        Assert.Contains(all, r => r.cysalinYear == 202);
    }

    [Fact]
    public void SelectAnyTakesTheCallersSelectWhereAndOrder()
    {
        using var repository = _db.Repository();
        foreach (int applyNo in new[] { 1, 2, 3 })
        {
            var row = Database.Detail(203, applyNo);
            row.cysalinMemo = "memo";
            repository.Insert(row);
        }

        // The select list returns only cysalinApplyNo, and @cysalinYear is bound from the entity.
        // For applyNo 1, 2 and 3, the where clause keeps 2 and 3 and the order clause yields 3
        // then 2.
        var rows = repository.SelectAny(new cysalinPrePayDtl { cysalinYear = 203 }, "A.cysalinApplyNo",
            "A.cysalinYear = @cysalinYear AND A.cysalinApplyNo > 1", "A.cysalinApplyNo DESC");

        Assert.Equal(new int?[] { 3, 2 }, rows.Select(r => r.cysalinApplyNo));
        // Columns left out of the select list come back null, even though memo was stored.
        Assert.All(rows, r => Assert.Null(r.cysalinMemo));
    }

    [Fact]
    public void UpdateTakesTheCallersSetAndWhereAndLeavesOtherRows()
    {
        using var repository = _db.Repository();
        repository.Insert(Database.Detail(204, 1));
        repository.Insert(Database.Detail(204, 2));

        int count = repository.Update(new cysalinPrePayDtl { cysalinYear = 204, cysalinMemo = "changed" },
            "cysalinMemo = @cysalinMemo", "A.cysalinApplyNo = 2");

        Assert.Equal(1, count);
        var rows = repository.Select(new cysalinPrePayDtl { cysalinYear = 204 });
        // Exactly one memo changes; the expected order is applyNo 1 then 2.
        Assert.Equal(new[] { null, "changed" }, rows.Select(r => r.cysalinMemo));
        // cysalinDecideNo keeps its inserted value of 1, so columns outside the set clause are
        // left alone.
        Assert.Equal(new int?[] { 1, 1 }, rows.Select(r => r.cysalinDecideNo));
    }

    [Fact]
    public void DeleteTakesTheCallersWhere()
    {
        using var repository = _db.Repository();
        repository.Insert(Database.Detail(205, 1));
        repository.Insert(Database.Detail(205, 2));

        Assert.Equal(1, repository.Delete(new cysalinPrePayDtl { cysalinYear = 205 }, "A.cysalinApplyNo = 1"));

        // Only the applyNo 1 row was deleted, so the single row left for year 205 is applyNo 2.
        Assert.Equal(2, Assert.Single(repository.Select(new cysalinPrePayDtl { cysalinYear = 205 })).cysalinApplyNo);
    }
}
