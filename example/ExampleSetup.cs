using System.Data.Common;
using Dapper;
using GallaTor.Data;
using Lordaren.Core.Data;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

/// <summary>The caller's part of the upgrade: the services that the upgrader takes, on the SQL Server stand-in.</summary>
public static class ExampleSetup
{
    /// <summary>One connection string per database, each naming a database of the stand-in after its id.</summary>
    public static DBStore StandInStore()
    {
        var store = new DBStore();
        foreach (var db in Enum.GetValues<LordarenDatabases>())
            store[db] = $"Data Source=standin;Initial Catalog={db}";
        return store;
    }

    /// <summary>The DBStore, the stand-in as DbProviderFactory, and console logging.</summary>
    public static ServiceProvider Services(SqlServerStandIn.SqlServerStandIn standIn, DBStore store)
        => new ServiceCollection()
            .AddSingleton(store)
            .AddSingleton<DbProviderFactory>(standIn)
            .AddLogging(logging => logging.AddSimpleConsole(console => console.SingleLine = true))
            .BuildServiceProvider();

    /// <summary>Runs a SQL script on one database, as it is before the upgrade.</summary>
    public static void RunScript(IServiceProvider services, LordarenDatabases db, string sql)
    {
        using var connection = services.GetRequiredService<DbProviderFactory>().CreateConnection()!;
        connection.ConnectionString = services.GetRequiredService<DBStore>()[db];
        connection.Open();
        connection.Execute(sql);
    }
}
