// Replaces DBStore of the GallaTor.Data upgrade framework (not served by any registry).
using Microsoft.Data.SqlClient;

namespace GallaTor.Data;

/// <summary>
/// The connection string of each database id. The caller registers one instance in the service
/// provider; the updaters and the worker take it from there.
/// </summary>
public class DBStore : Dictionary<Enum, string>
{
    /// <summary>The database (Initial Catalog) that the connection string of <paramref name="dbId"/> names.</summary>
    public string DatabaseName(Enum dbId) => new SqlConnectionStringBuilder(this[dbId]).InitialCatalog;
}
