// In-memory stand-in for SQL Server: the connection, transaction, command and parameter classes
// that Dapper and the upgrade engine call.
using System.Collections;
using System.Data;
using System.Data.Common;

namespace SqlServerStandIn;

internal sealed class StandInConnection(SqlServerStandIn server) : DbConnection
{
    private StandInDatabase database;

    public override string ConnectionString { get; set; } = "";
    public override string Database => database?.Name ?? "";
    public override string DataSource => nameof(SqlServerStandIn);
    public override string ServerVersion => "16.0";
    public override ConnectionState State => database == null ? ConnectionState.Closed : ConnectionState.Open;

    /// <summary>The transaction in progress on this connection, if any.</summary>
    internal StandInTransaction Transaction { get; set; }

    internal StandInDatabase OpenDatabase => database ?? throw new InvalidOperationException("The connection is not open.");

    /// <summary>
    /// Open only picks or makes the in-memory database named by Initial Catalog (or Database) and
    /// fails when neither is given, unlike SqlConnection, which then connects to the login's
    /// default database.
    /// </summary>
    public override void Open()
    {
        var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
        if (!builder.TryGetValue("Initial Catalog", out var name) && !builder.TryGetValue("Database", out name))
            throw new InvalidOperationException("The connection string names no Initial Catalog (Database).");
        database = server.Database((string)name);
    }

    public override void Close()
    {
        Transaction?.Dispose();
        database = null;
    }

    public override void ChangeDatabase(string databaseName) => database = server.Database(databaseName);

    /// <summary>
    /// A second BeginTransaction here silently replaces the tracked one, while SqlConnection throws
    /// because it has no parallel transactions; the isolation level is only stored.
    /// </summary>
    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        => Transaction = new StandInTransaction(this, isolationLevel);

    protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };
}

/// <summary>Snapshots the database when it begins; Rollback (or disposing it uncommitted) restores it.</summary>
internal sealed class StandInTransaction : DbTransaction
{
    private readonly StandInConnection connection;
    private readonly StandInDatabase database;
    /// <summary>
    /// The snapshot covers the whole shared database, so a rollback also undoes what other
    /// connections did meanwhile, and they see the uncommitted changes, unlike SQL Server's
    /// isolation.
    /// </summary>
    private readonly (Dictionary<string, StandInTable>, int) snapshot;
    private readonly IsolationLevel isolationLevel;

    internal StandInTransaction(StandInConnection connection, IsolationLevel isolationLevel)
    {
        this.connection = connection;
        this.isolationLevel = isolationLevel;
        database = connection.OpenDatabase;
        snapshot = database.Snapshot();
        database.OpenTransactions++;
    }

    public override IsolationLevel IsolationLevel => isolationLevel;
    protected override DbConnection DbConnection => connection;

    public override void Commit() => End();

    public override void Rollback()
    {
        database.Restore(snapshot);
        End();
    }

    protected override void Dispose(bool disposing)
    {
        if (connection.Transaction == this)
            Rollback();
        base.Dispose(disposing);
    }

    private void End()
    {
        if (connection.Transaction != this)
            throw new InvalidOperationException("The transaction has already ended.");
        connection.Transaction = null;
        database.OpenTransactions--;
    }
}

internal sealed class StandInCommand : DbCommand
{
    private readonly StandInParameterCollection parameters = new();

    public override string CommandText { get; set; } = "";
    public override int CommandTimeout { get; set; } = 30;
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }
    protected override DbConnection DbConnection { get; set; }
    protected override DbParameterCollection DbParameterCollection => parameters;
    protected override DbTransaction DbTransaction { get; set; }

    public override void Cancel() { }
    public override void Prepare() { }
    protected override DbParameter CreateDbParameter() => new StandInParameter();

    public override int ExecuteNonQuery()
    {
        Run(out var affected);
        return affected;
    }

    public override object ExecuteScalar()
    {
        var result = Run(out _);
        return result?.Rows.Count > 0 ? result.Rows[0][0] : null;
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        => (Run(out _) ?? new DataTable()).CreateDataReader();

    /// <summary>
    /// The command's Transaction, CommandTimeout and CommandType are never read, whereas SqlCommand
    /// refuses a command whose Transaction is unset while its connection has one open.
    /// </summary>
    private DataTable Run(out int affected)
    {
        var connection = (StandInConnection)Connection ?? throw new InvalidOperationException("The command has no connection.");
        return connection.OpenDatabase.Execute(CommandText, parameters, out affected);
    }
}

internal sealed class StandInParameter : DbParameter
{
    public override DbType DbType { get; set; } = DbType.String;
    public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    public override bool IsNullable { get; set; }
    public override string ParameterName { get; set; } = "";
    public override int Size { get; set; }
    public override string SourceColumn { get; set; } = "";
    public override bool SourceColumnNullMapping { get; set; }
    public override object Value { get; set; }
    public override void ResetDbType() => DbType = DbType.String;
}

internal sealed class StandInParameterCollection : DbParameterCollection
{
    private readonly List<DbParameter> items = [];

    public override int Count => items.Count;
    public override object SyncRoot => items;
    public override int Add(object value)
    {
        items.Add((DbParameter)value);
        return items.Count - 1;
    }
    public override void AddRange(Array values)
    {
        foreach (var value in values)
            Add(value);
    }
    public override void Clear() => items.Clear();
    public override bool Contains(object value) => items.Contains(value);
    public override bool Contains(string value) => IndexOf(value) >= 0;
    public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
    public override IEnumerator GetEnumerator() => items.GetEnumerator();
    public override int IndexOf(object value) => items.IndexOf((DbParameter)value);
    public override int IndexOf(string parameterName) => items.FindIndex(p => p.ParameterName == parameterName);
    public override void Insert(int index, object value) => items.Insert(index, (DbParameter)value);
    public override void Remove(object value) => items.Remove((DbParameter)value);
    public override void RemoveAt(int index) => items.RemoveAt(index);
    public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));
    protected override DbParameter GetParameter(int index) => items[index];
    protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];
    protected override void SetParameter(int index, DbParameter value) => items[index] = value;
    protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = value;
}
