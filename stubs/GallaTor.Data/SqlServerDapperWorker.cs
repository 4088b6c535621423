// Replaces SqlServerDapperWorker of the GallaTor.Data upgrade framework (not served by any registry).
using System.Data.Common;
using Dapper;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace GallaTor.Data.SqlServer;

/// <summary>
/// Runs the queued SQL with Dapper, on connections opened through the DbProviderFactory of the
/// service provider (SqlClientFactory when none is registered) with the connection strings of DBStore.
/// </summary>
public class SqlServerDapperWorker
{
    private readonly DbProviderFactory factory;
    private readonly DBStore dbStore;

    public SqlServerDapperWorker(IServiceProvider serviceProvider)
    {
        factory = (DbProviderFactory?)serviceProvider.GetService(typeof(DbProviderFactory)) ?? SqlClientFactory.Instance;
        dbStore = (DBStore?)serviceProvider.GetService(typeof(DBStore))
                  ?? throw new InvalidOperationException("No DBStore is registered in the service provider.");
        Logger = ((ILoggerFactory?)serviceProvider.GetService(typeof(ILoggerFactory)))?.CreateLogger(GetType().FullName!)
                 ?? NullLogger.Instance;
    }

    internal ILogger Logger { get; }

    /// <summary>Opens a connection to the database <paramref name="dbId"/>.</summary>
    internal DbConnection Open(Enum dbId)
    {
        var connection = factory.CreateConnection() ?? throw new InvalidOperationException("The DbProviderFactory made no connection.");
        connection.ConnectionString = dbStore[dbId];
        connection.Open();
        return connection;
    }

    internal void Run(DbConnection connection, DbTransaction? transaction, IEnumerable<QueuedCommand> commands, int? commandTimeout)
    {
        foreach (var command in commands)
        {
            if (command.BulkCopy != null)
            {
                BulkCopy(connection, transaction, command.BulkCopy);
                continue;
            }
            if (command.Info)
                Logger.LogInformation("{Sql}", command.Sql.TrimStart().Split('\n')[0].TrimEnd());
            connection.Execute(command.Sql, command.Param, transaction, commandTimeout);
        }
    }

    /// <summary>
    /// Counts and reads the source rows, then writes them by position into the destination table,
    /// in the destination's transaction, BatchSize rows to a call.
    /// </summary>
    private void BulkCopy(DbConnection destination, DbTransaction? transaction, SqlServerQueryBulkCopyParams copy)
    {
        using var source = Open(copy.SourceDBId);
        var count = source.ExecuteScalar<int>(copy.SourceSqlCountCommand, commandTimeout: copy.TimeOut);
        Logger.LogInformation("Copying {Count} rows into {Table}", count, copy.DestinationTableName);
        using var reader = source.ExecuteReader(copy.SourceSqlReaderCommand, commandTimeout: copy.TimeOut);
        var insert = $"INSERT INTO {copy.DestinationTableName} VALUES ({string.Join(", ", Enumerable.Range(0, reader.FieldCount).Select(i => "@p" + i))})";
        var batch = new List<DynamicParameters>();
        var copied = 0;
        while (reader.Read())
        {
            var row = new DynamicParameters();
            for (var i = 0; i < reader.FieldCount; i++)
                row.Add("p" + i, reader.IsDBNull(i) ? null : reader.GetValue(i));
            batch.Add(row);
            if (batch.Count == copy.BatchSize)
                Flush();
        }
        Flush();

        void Flush()
        {
            if (batch.Count == 0)
                return;
            destination.Execute(insert, batch, transaction, copy.TimeOut);
            var before = copied;
            copied += batch.Count;
            batch.Clear();
            if (copy.NotifyAfter > 0 && copied / copy.NotifyAfter > before / copy.NotifyAfter)
                Logger.LogInformation("{Table}: {Copied} of {Count} rows copied", copy.DestinationTableName, copied, count);
        }
    }
}
