// Replaces SqlServerUpdaterShrinkMode of the GallaTor.Data upgrade framework (not served by any registry).
namespace GallaTor.Data.SqlServer;

/// <summary>Whether the database is shrunk once a step has committed.</summary>
public enum SqlServerUpdaterShrinkMode
{
    None,
    After
}
