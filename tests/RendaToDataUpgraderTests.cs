using GallaTor.Data;
using Lordaren.Core.Data;
using SqlServerStandIn;
using Xunit;

namespace Lordaren.Belterex.Data.Tests;

/// <summary>The upgrade through RendaToDataUpgrader on the SQL Server stand-in, set up as the example sets it up.</summary>
public class RendaToDataUpgraderTests
{
    /// <summary>
    /// Log lines are compared with this exact text to find and count shrinks.
    /// </summary>
    private const string Shrink = "DBCC SHRINKDATABASE (0)";

    private readonly SqlServerStandIn.SqlServerStandIn standIn = new();
    private readonly DBStore store = ExampleSetup.StandInStore();
    /// <summary>
    /// Starting versions of the neighbour databases. RendaTo has no entry, so the upgrade starts
    /// from 0 unless a test adds one. The upgrader writes RendaTo's reached version back here, and
    /// tests read it after Upgrade.
    /// </summary>
    private readonly VersionDbDictionary versions = new()
    {
        [LordarenDatabases.Elevage] = 18,
        [LordarenDatabases.InfraElevage] = 1,
        [LordarenDatabases.BelterexCpb] = 2,
        [LordarenDatabases.BelterexPerf] = 8
    };

    private StandInDatabase RendaTo => standIn.Database("RendaTo");

    /// <summary>
    /// Only the statement texts; tests that need InTransaction read RendaTo.Log directly.
    /// </summary>
    private List<string> Log => RendaTo.Log.Select(statement => statement.Text).ToList();

    /// <summary>Fills EdeOld (from example/edeold.sql unless told otherwise), then upgrades RendaTo.</summary>
    private int Upgrade(string? edeOldSql = null)
    {
        // The services are built for each call and disposed once Upgrade returns.
        using var services = ExampleSetup.Services(standIn, store);
        // Null means edeold.sql read from the working directory; any other string, empty included,
        // is run as given.
        ExampleSetup.RunScript(services, LordarenDatabases.EdeOld, edeOldSql ?? File.ReadAllText("edeold.sql"));
        return new RendaToDataUpgrader(versions, services).Upgrade();
    }

    [Fact]
    public void FullUpgrade_FromEmptyRendaTo_ReachesTwentyWithTheOldRows()
    {
        // Names the Elevage catalog ElevageProd, which the synonym targets checked below must
        // carry.
        store[LordarenDatabases.Elevage] = "Data Source=standin;Initial Catalog=ElevageProd";

        // No version recorded for RendaTo counts as version 0.
        Assert.Equal(20, Upgrade());

        Assert.Equal(20, versions[LordarenDatabases.RendaTo]);
        var edeOld = standIn.Database("EdeOld");
        foreach (var table in new[] { "belterex.ABO_INTERNET", "belterex.BOV", "belterex.CHESPR", "belterex.SKB" })
            Assert.Equal(edeOld.Tables[table].Rows, RendaTo.Tables[table].Rows);
        // COF is read by its named columns and its computed column is left to the server.
        Assert.Equal(edeOld.Tables["belterex.COF"].Rows.Select(row => row.Append(null)), RendaTo.Tables["belterex.COF"].Rows);
        var log = Log;
        Assert.Contains("CREATE SYNONYM [remote].[ref_TYPE_ABO_INTERNET] FOR [ElevageProd].[ref].[TYPE_ABO_INTERNET]", log);
        Assert.Contains("CREATE SYNONYM [remote].[belterex_FG] FOR [BelterexCpb].[belterex].[FG]", log);
        Assert.Contains("CREATE ROLE r_ReadData", log);
        Assert.Contains("CREATE ROLE r_ManageData", log);
        // Queue order: each schema before what is made in it, the roles before their grants.
        Assert.True(log.IndexOf("CREATE SCHEMA [remote] AUTHORIZATION [dbo]") < log.FindIndex(s => s.StartsWith("CREATE SYNONYM")));
        Assert.True(log.IndexOf("CREATE SCHEMA [belterex] AUTHORIZATION [dbo]") < log.FindIndex(s => s.StartsWith("CREATE TABLE")));
        Assert.True(log.IndexOf("CREATE ROLE r_ReadData") < log.IndexOf("GRANT SELECT ON SCHEMA::[dbo] TO r_ReadData"));
        // The same count the resume from 17 sees.
        Assert.Equal(3, log.Count(s => s == Shrink));
    }

    [Fact]
    public void Resume_FromSeventeen_RunsTheLastThreeStepsEachFollowedByAShrink()
    {
        versions[LordarenDatabases.RendaTo] = 17;

        Assert.Equal(20, Upgrade());

        var log = Log;
        // From 17 the log opens with the first step's procedure drop, before any shrink.
        Assert.Equal("DROP PROCEDURE IF EXISTS [belterex].[sp_SPTBAF_VS_MVT]", log[0]);
        var shrinks = Enumerable.Range(0, log.Count).Where(i => log[i] == Shrink).ToList();
        Assert.Equal(3, shrinks.Count);
        // The statement after each shrink opens the next step: the first shrink is followed by the
        // index drop, the second by the procedure change, and the third ends the log.
        Assert.StartsWith("DROP INDEX IF EXISTS [PERSID_idx2]", log[shrinks[0] + 1]);
        Assert.StartsWith("ALTER PROCEDURE belterex.sp_SPGLAF_VS_MVT", log[shrinks[1] + 1]);
        Assert.Equal(log.Count - 1, shrinks[2]);
        // Shrinks run outside any transaction.
        Assert.All(shrinks, i => Assert.False(RendaTo.Log[i].InTransaction));
        Assert.Empty(RendaTo.Tables);
    }

    [Fact]
    public void Refusal_NeighbourBelowTheStepsVersion_StopsBeforeThatStep()
    {
        // Step 0003→0004 needs Elevage at 4, so the steps up to version 3 commit and then the
        // upgrade is refused.
        versions[LordarenDatabases.Elevage] = 3;

        var error = Assert.Throws<InvalidOperationException>(() => Upgrade());

        Assert.Equal("Migrate0003To0004 requires Elevage at version 4 or later, found 3.", error.Message);
        // RendaTo keeps version 3 and the BOVIDE table from the steps that committed.
        Assert.Equal(3, versions[LordarenDatabases.RendaTo]);
        Assert.Contains("belterex.BOVIDE", RendaTo.Tables.Keys);
        // No statement of the refused step reaches the log.
        Assert.DoesNotContain(Log, s => s.Contains("dbo_TIERS") || s.Contains("RFCOPO"));
    }

    [Fact]
    public void Refusal_MissingNeighbour_IsRefusedEvenWhenNoVersionIsRequired()
    {
        versions[LordarenDatabases.RendaTo] = 10;
        // The step asks for version 0, so only the missing entry causes the refusal, reported as
        // "found none".
        versions.Remove(LordarenDatabases.Elevage);

        var error = Assert.Throws<InvalidOperationException>(() => Upgrade());

        Assert.Equal("Migrate0010To0011 requires Elevage at version 0 or later, found none.", error.Message);
        Assert.Equal(10, versions[LordarenDatabases.RendaTo]);
        // The refusal comes before any statement runs.
        Assert.Empty(RendaTo.Log);
    }

    [Theory]
    [InlineData("", null, "Invalid object name 'belterex.ABO_INTERNET'")]
    [InlineData("CREATE TABLE belterex.ABO_INTERNET (Cheptel char(8)); INSERT INTO belterex.ABO_INTERNET VALUES ('67001001');",
        null, "number of supplied values does not match")]
    // SQL Server takes no identifier of over 128 characters, so the synonym into this Elevage does not parse.
    [InlineData(null, 129, "is too long")]
    public void OldData_AFailureInTheStep_RollsTheWholeStepBack(string? edeOldSql, int? elevageNameLength, string cause)
    {
        versions[LordarenDatabases.RendaTo] = 0;
        // 129 characters builds a catalog name just past the 128-character identifier limit.
        if (elevageNameLength is int length)
            store[LordarenDatabases.Elevage] = "Data Source=standin;Initial Catalog=" + new string('E', length);

        var error = Assert.Throws<InvalidOperationException>(() => Upgrade(edeOldSql));

        Assert.StartsWith("Migrate0000To0001 failed: ", error.Message);
        Assert.Contains(cause, error.Message);
        Assert.Equal(0, versions[LordarenDatabases.RendaTo]);
        Assert.Empty(RendaTo.Tables);
        // After the rollback, RendaTo's log and tables are both empty.
        Assert.Empty(RendaTo.Log);
    }

    [Fact]
    public void AfterCommit_TheRebuildOfSkbIndexesRunsOnceTheStepHasCommitted()
    {
        versions[LordarenDatabases.RendaTo] = 10;
        versions.Remove(LordarenDatabases.BelterexPerf); // the upgrade stops after 0010→0011

        var error = Assert.Throws<InvalidOperationException>(() => Upgrade());

        Assert.StartsWith("Migrate0011To0012 requires BelterexPerf", error.Message);
        Assert.Equal(11, versions[LordarenDatabases.RendaTo]);
        var log = RendaTo.Log;
        // DISABLE runs inside the step's transaction. REBUILD is the last logged statement and
        // runs outside it, after the commit.
        var disable = log.FindIndex(s => s.Text.Contains(" DISABLE;"));
        var rebuild = log.FindIndex(s => s.Text.Contains(" REBUILD;"));
        Assert.True(log[disable].InTransaction);
        Assert.Equal(log.Count - 1, rebuild);
        Assert.False(log[rebuild].InTransaction);
        Assert.Equal(3, RendaTo.Tables["belterex.SKB"].Rows.Count);
    }
}
