// In-memory stand-in for SQL Server, which does not run on these machines. It is handed to the
// upgrader as its DbProviderFactory; see StandInDatabase for what it does with the SQL it gets.
using System.Data.Common;

namespace SqlServerStandIn;

/// <summary>
/// A SQL Server stand-in: one <see cref="StandInDatabase"/> per Initial Catalog (Database) of the
/// connection strings, made on first use.
/// </summary>
public sealed class SqlServerStandIn : DbProviderFactory
{
    private readonly Dictionary<string, StandInDatabase> databases = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The database of that name, made empty when it is new.</summary>
    public StandInDatabase Database(string name)
    {
        lock (databases)
        {
            if (!databases.TryGetValue(name, out var database))
                databases[name] = database = new StandInDatabase(name);
            return database;
        }
    }

    public override DbConnection CreateConnection() => new StandInConnection(this);
}
