// Replaces VersionDbDictionary of the GallaTor.Data upgrade framework (not served by any registry).
namespace GallaTor.Data;

/// <summary>
/// The schema version of each database, keyed by the database id. The caller hands it to the
/// upgrader, which reads the versions from it and writes each new version into it.
/// </summary>
public class VersionDbDictionary : Dictionary<Enum, int>
{
}
