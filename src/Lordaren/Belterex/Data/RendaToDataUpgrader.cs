/*
 * Configures a SQL Server Dapper upgrader for the RendaTo database, handing the base the version
 * dictionary and service provider.
 */
using System;
using System.Reflection;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data;

public class RendaToDataUpgrader : BaseSqlServerDapperUpgrader<SqlServerDapperWorker, BaseSqlServerDapperUpdater>
{
    public RendaToDataUpgrader(VersionDbDictionary dbDic, IServiceProvider serviceProvider)
        :base(LordarenDatabases.RendaTo, serviceProvider, 300, dbDic)
    {}

    /// <summary>
    /// Returns the assembly containing this class, not the base type's.
    /// </summary>
    public override Assembly DefineRunningAssembly() => typeof(RendaToDataUpgrader).Assembly;
}
