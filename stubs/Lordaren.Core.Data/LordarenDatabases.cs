// Replaces LordarenDatabases of the maker's Lordaren.Core.Data (not served by any registry).
namespace Lordaren.Core.Data;

/// <summary>The databases that the RendaTo upgrade reads and writes.</summary>
public enum LordarenDatabases
{
    RendaTo,
    EdeOld,
    Elevage,
    InfraElevage,
    BelterexCpb,
    BelterexPerf
}
