// Replaces BaseSqlServerDapperUpdater of the GallaTor.Data upgrade framework (not served by any registry).
namespace GallaTor.Data.SqlServer;

/// <summary>
/// One upgrade step. A step declares the neighbour databases it needs, then queues its SQL in
/// <see cref="FillSqlCommands"/>; the upgrader runs the queue in one transaction.
/// </summary>
public abstract class BaseSqlServerDapperUpdater
{
    private List<QueuedCommand> queue = [];

    protected BaseSqlServerDapperUpdater(Enum dbId, IServiceProvider serviceProvider,
        SqlServerUpdaterShrinkMode shrinkMode = SqlServerUpdaterShrinkMode.None, int? commandTimeout = null)
    {
        DbId = dbId;
        ShrinkMode = shrinkMode;
        CommandTimeout = commandTimeout;
        DBStore = (DBStore?)serviceProvider.GetService(typeof(DBStore))
                  ?? throw new InvalidOperationException("No DBStore is registered in the service provider.");
    }

    /// <summary>The connection strings that the caller registered in the service provider.</summary>
    protected DBStore DBStore { get; }

    internal Enum DbId { get; }

    internal SqlServerUpdaterShrinkMode ShrinkMode { get; }

    /// <summary>The step's command timeout; the upgrader fills in its own when the step gives none.</summary>
    internal int? CommandTimeout { get; set; }

    internal List<(Enum Db, int Version)> NeighborRequirements { get; } = [];

    /// <summary>Set by the upgrader before the step runs.</summary>
    internal SqlServerDapperWorker Worker { get; set; } = null!;

    /// <summary>Queues every statement of the step, in the order they must run.</summary>
    protected internal abstract void FillSqlCommands();

    /// <summary>
    /// Runs, outside any transaction, what was queued since the step's commit. Returns true when it
    /// went through.
    /// </summary>
    protected internal virtual bool ExecuteCodeAfterCommit()
    {
        var commands = TakeQueue();
        if (commands.Count == 0)
            return true;
        using var connection = Worker.Open(DbId);
        Worker.Run(connection, null, commands, CommandTimeout);
        return true;
    }

    /// <summary>The step runs only when <paramref name="db"/> is at <paramref name="version"/> or later.</summary>
    protected void AddNeighborDbRequirement(Enum db, int version = 0) => NeighborRequirements.Add((db, version));

    /// <summary>Hands the queued commands over and starts an empty queue.</summary>
    internal List<QueuedCommand> TakeQueue()
    {
        var commands = queue;
        queue = [];
        return commands;
    }

    protected void Enqueue(string sql) => queue.Add(new(sql));

    /// <summary>Queues <paramref name="sql"/>; its first line is logged as it runs.</summary>
    protected void EnqueueWithInfo(string sql) => queue.Add(new(sql, Info: true));

    protected void EnqueueCreateSchema(string schema, string owner)
        => Enqueue($"CREATE SCHEMA {Bracket(schema)} AUTHORIZATION {Bracket(owner)}");

    /// <summary>Creates [schema].[remoteSchema_name] for [database].[remoteSchema].[name].</summary>
    protected void EnqueueCreateSynonym(string schema, string database, string remoteSchema, string name)
        => Enqueue($"CREATE SYNONYM {Bracket(schema)}.{Bracket(remoteSchema + "_" + name)} FOR {Bracket(database)}.{Bracket(remoteSchema)}.{Bracket(name)}");

    protected void EnqueueDropSynonym(string schema, string name, bool checkExists) => EnqueueDrop("SYNONYM", schema, name, checkExists);

    protected void EnqueueDropView(string schema, string name, bool checkExists) => EnqueueDrop("VIEW", schema, name, checkExists);

    protected void EnqueueDropProcedure(string schema, string name, bool checkExists) => EnqueueDrop("PROCEDURE", schema, name, checkExists);

    protected void EnqueueDropIndex(string schema, string table, string name, bool checkExists)
        => Enqueue($"DROP INDEX {IfExists(checkExists)}{Bracket(name)} ON {Bracket(schema)}.{Bracket(table)}");

    /// <summary>Creates a nonclustered index; <paramref name="columns"/> is the column list as given.</summary>
    protected void EnqueueCreateIndex(string schema, string table, string name, string columns)
        => EnqueueCreateIndex("NONCLUSTERED", schema, table, name, columns);

    protected void EnqueueCreateClusteredIndex(string schema, string table, string name, string columns)
        => EnqueueCreateIndex("CLUSTERED", schema, table, name, columns);

    protected void EnqueueAddTableDescription(string schema, string table, string text)
        => EnqueueDescription(schema, table, null, text);

    protected void EnqueueAddColumnDescription(string schema, string table, string column, string text)
        => EnqueueDescription(schema, table, column, text);

    /// <summary>Disables every nonclustered index of the table; the clustered one stays, so the table stays readable.</summary>
    protected void EnqueueTableDisableAllNonClusteredIndex(string schema, string table)
        => EnqueueAllNonClusteredIndex("DISABLE", schema, table);

    protected void EnqueueTableRebuildAllNonClusteredIndex(string schema, string table)
        => EnqueueAllNonClusteredIndex("REBUILD", schema, table);

    protected void EnqueueBulkCopy(SqlServerQueryBulkCopyParams bulkCopyParams) => queue.Add(new("", BulkCopy: bulkCopyParams));

    private void EnqueueDrop(string kind, string schema, string name, bool checkExists)
        => Enqueue($"DROP {kind} {IfExists(checkExists)}{Bracket(schema)}.{Bracket(name)}");

    private void EnqueueCreateIndex(string kind, string schema, string table, string name, string columns)
        => Enqueue($"CREATE {kind} INDEX {Bracket(name)} ON {Bracket(schema)}.{Bracket(table)} ({columns})");

    private void EnqueueDescription(string schema, string table, string? column, string text)
        => queue.Add(new("EXEC sys.sp_addextendedproperty @name, @value, @level0type, @level0name, @level1type, @level1name, @level2type, @level2name",
            new
            {
                name = "MS_Description", value = text,
                level0type = "SCHEMA", level0name = schema,
                level1type = "TABLE", level1name = table,
                level2type = column == null ? null : "COLUMN", level2name = column
            }));

    private void EnqueueAllNonClusteredIndex(string action, string schema, string table)
        => queue.Add(new(
            "DECLARE @sql nvarchar(max) = N'';" + Environment.NewLine +
            "SELECT @sql = @sql + N'ALTER INDEX ' + QUOTENAME(i.name) + N' ON ' + QUOTENAME(@schema) + N'.' + QUOTENAME(@table) + N' " + action + ";'" + Environment.NewLine +
            "FROM sys.indexes AS i" + Environment.NewLine +
            "WHERE i.object_id = OBJECT_ID(QUOTENAME(@schema) + N'.' + QUOTENAME(@table)) AND i.type_desc = N'NONCLUSTERED';" + Environment.NewLine +
            "EXEC sys.sp_executesql @sql;",
            new { schema, table }));

    private static string IfExists(bool checkExists) => checkExists ? "IF EXISTS " : "";

    private static string Bracket(string name) => "[" + name.Replace("]", "]]") + "]";
}

/// <summary>One queued command: SQL with its parameters, or a bulk copy.</summary>
internal record QueuedCommand(string Sql, object? Param = null, bool Info = false, SqlServerQueryBulkCopyParams? BulkCopy = null);
