// Replaces BaseSqlServerDapperUpgrader of the GallaTor.Data upgrade framework (not served by any registry).
using System.Reflection;
using System.Text.RegularExpressions;
using Dapper;
using Microsoft.Extensions.Logging;

namespace GallaTor.Data.SqlServer;

/// <summary>
/// Brings a database to its newest version by running, one after the other, the steps named
/// MigrateNNNNToMMMM of <see cref="DefineRunningAssembly"/>, from the recorded version on.
/// </summary>
public abstract class BaseSqlServerDapperUpgrader<TWorker, TUpdater>
    where TWorker : SqlServerDapperWorker
    where TUpdater : BaseSqlServerDapperUpdater
{
    private static readonly Regex StepName = new(@"^Migrate(\d{4})To(\d{4})$");

    private readonly Enum dbId;
    private readonly IServiceProvider serviceProvider;
    private readonly int commandTimeout;
    private readonly VersionDbDictionary versions;

    protected BaseSqlServerDapperUpgrader(Enum dbId, IServiceProvider serviceProvider, int commandTimeout, VersionDbDictionary versions)
    {
        this.dbId = dbId;
        this.serviceProvider = serviceProvider;
        this.commandTimeout = commandTimeout;
        this.versions = versions;
    }

    /// <summary>The assembly that holds the steps.</summary>
    public abstract Assembly DefineRunningAssembly();

    /// <summary>
    /// Runs the steps from the recorded version on and records each version reached. A step that
    /// is refused or fails stops the upgrade with an InvalidOperationException naming it.
    /// </summary>
    /// <returns>The version reached.</returns>
    public int Upgrade()
    {
        var worker = (TWorker)Activator.CreateInstance(typeof(TWorker), serviceProvider)!;
        var steps = DefineRunningAssembly().GetTypes()
            .Where(type => !type.IsAbstract && typeof(TUpdater).IsAssignableFrom(type))
            .Select(type => (Type: type, Name: StepName.Match(type.Name)))
            .Where(step => step.Name.Success)
            .ToDictionary(step => int.Parse(step.Name.Groups[1].Value), step => (step.Type, To: int.Parse(step.Name.Groups[2].Value)));
        var version = versions.GetValueOrDefault(dbId);
        while (steps.TryGetValue(version, out var step))
        {
            var updater = (TUpdater)Activator.CreateInstance(step.Type, serviceProvider)!;
            foreach (var (db, required) in updater.NeighborRequirements)
            {
                var known = versions.TryGetValue(db, out var found);
                if (!known || found < required)
                    throw new InvalidOperationException(
                        $"{step.Type.Name} requires {db} at version {required} or later, found {(known ? found : "none")}.");
            }
            worker.Logger.LogInformation("{Step}: upgrading {Db} from {From} to {To}", step.Type.Name, dbId, version, step.To);
            try
            {
                Run(updater, worker);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"{step.Type.Name} failed: {ex.Message}", ex);
            }
            versions[dbId] = version = step.To;
        }
        return version;
    }

    private void Run(TUpdater updater, TWorker worker)
    {
        updater.Worker = worker;
        updater.CommandTimeout ??= commandTimeout;
        updater.FillSqlCommands();
        using var connection = worker.Open(updater.DbId);
        // Disposing a transaction that was not committed rolls it back.
        using (var transaction = connection.BeginTransaction())
        {
            worker.Run(connection, transaction, updater.TakeQueue(), updater.CommandTimeout);
            transaction.Commit();
        }
        if (!updater.ExecuteCodeAfterCommit())
            throw new InvalidOperationException("the work after the commit did not go through.");
        if (updater.ShrinkMode == SqlServerUpdaterShrinkMode.After)
            connection.Execute("DBCC SHRINKDATABASE (0)", commandTimeout: updater.CommandTimeout);
    }
}
