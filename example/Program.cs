// Runs the RendaTo upgrade on the SQL Server stand-in:
//   dotnet run --project example -- example/edeold.sql RendaTo=0 Elevage=18 InfraElevage=1 BelterexCpb=2 BelterexPerf=8
// The .sql file is run on EdeOld first; each Name=version gives the version of one database.
using GallaTor.Data;
using Lordaren.Belterex.Data;
using Lordaren.Core.Data;
using Microsoft.Extensions.DependencyInjection;

if (args.Length == 0)
{
    Console.Error.WriteLine("usage: example <edeold.sql> [Name=version ...]");
    return 2;
}
var versions = new VersionDbDictionary();
foreach (var argument in args.Skip(1))
{
    var parts = argument.Split('=', 2);
    if (parts.Length != 2 || !Enum.GetNames<LordarenDatabases>().Contains(parts[0]) || !int.TryParse(parts[1], out var version))
    {
        Console.Error.WriteLine($"Unknown database or version in '{argument}': expected Name=version, Name one of {string.Join(", ", Enum.GetNames<LordarenDatabases>())}.");
        return 2;
    }
    versions[Enum.Parse<LordarenDatabases>(parts[0])] = version;
}

var standIn = new SqlServerStandIn.SqlServerStandIn();
using var services = ExampleSetup.Services(standIn, ExampleSetup.StandInStore());
ExampleSetup.RunScript(services, LordarenDatabases.EdeOld, File.ReadAllText(args[0]));

var exitCode = 0;
try
{
    new RendaToDataUpgrader(versions, services).Upgrade();
}
catch (InvalidOperationException ex)
{
    Console.WriteLine($"Upgrade stopped: {ex.Message}");
    exitCode = 1;
}
Console.WriteLine("Versions: " + string.Join(", ", versions.Select(v => $"{v.Key}={v.Value}")));
foreach (var table in standIn.Database(services.GetRequiredService<DBStore>().DatabaseName(LordarenDatabases.RendaTo)).Tables.Values)
    Console.WriteLine($"  {table.Name}: {table.Rows.Count} rows");
return exitCode;
