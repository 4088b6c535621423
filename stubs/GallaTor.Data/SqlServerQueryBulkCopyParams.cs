// Replaces SqlServerQueryBulkCopyParams of the GallaTor.Data upgrade framework (not served by any registry).
using Microsoft.Data.SqlClient;

namespace GallaTor.Data.SqlServer;

/// <summary>What a bulk copy reads from its source database and where it writes the rows.</summary>
public class SqlServerQueryBulkCopyParams
{
    public Enum SourceDBId { get; set; } = null!;
    public string SourceSqlCountCommand { get; set; } = "";
    public string SourceSqlReaderCommand { get; set; } = "";
    public string DestinationTableName { get; set; } = "";
    /// <summary>Rows written by one call; 0 writes them all at once.</summary>
    public int BatchSize { get; set; }
    /// <summary>Progress is logged every this many rows; 0 logs none.</summary>
    public int NotifyAfter { get; set; }
    /// <summary>Command timeout in seconds; 0 is none.</summary>
    public int TimeOut { get; set; }
    public SqlBulkCopyOptions Options { get; set; }
}
