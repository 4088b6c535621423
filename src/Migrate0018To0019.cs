/*
 * Widens belterex.PERSID.DetenteurBDNI to varchar(12) NOT NULL with French_CI_AS collation. The
 * index PERSID_idx2 and the three schema-bound views that read this column are dropped first, so
 * none of them can block the ALTER COLUMN. Afterwards they are rebuilt, with V_PERSID created
 * before V_CHEPCO_PERSID, which selects from it.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Moves the RendaTo database from schema 0018 to 0019 by widening PERSID.DetenteurBDNI to
/// varchar(12) with French_CI_AS collation.
/// </summary>
internal class Migrate0018To0019 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// The base receives RendaTo, shrink mode After, and 30 * 60 = 1800.
    /// </summary>
    public Migrate0018To0019(IServiceProvider serviceProvider)
        : base(LordarenDatabases.RendaTo, serviceProvider, SqlServerUpdaterShrinkMode.After, 30 * 60) { }

    protected override void FillSqlCommands()
    {
        EnqueueDropIndex("belterex", "PERSID", "PERSID_idx2", checkExists: true);
        // V_CHEPCO_PERSID is dropped before V_PERSID because, as a schema-bound view selecting
        // from V_PERSID, it would prevent that view from being dropped.
        EnqueueDropView ("belterex", "V_CHEPCO_PERSID", checkExists: true);
        EnqueueDropView ("belterex", "V_PERSID", checkExists: true);
        EnqueueDropView ("dbo", "V_SITES", checkExists: true);
        // Because of NOT NULL, this statement fails if any existing row holds NULL in
        // DetenteurBDNI.
        Enqueue("ALTER TABLE belterex.PERSID ALTER COLUMN DetenteurBDNI varchar(12) COLLATE French_CI_AS NOT NULL;");
        // The index is recreated only after the column has its new type and collation.
        EnqueueCreateIndex("belterex", "PERSID", "PERSID_idx2", "DetenteurBDNI");
        Create_V_PERSID();
        // This must follow Create_V_PERSID, since V_CHEPCO_PERSID selects from that view under
        // schema binding.
        Create_V_CHEPCO_PERSID();
        Create_dbo_V_SITES();
    }

    /// <summary>
    /// Schema binding requires two-part object names, which all three views use. Postal code and
    /// commune come from RFCOPO matched on NUCOMM, NUDEPA and COPOST, so the inner join drops
    /// persons with no matching RFCOPO row.
    /// </summary>
    private void Create_V_PERSID()
        => EnqueueWithInfo($@"CREATE VIEW belterex.V_PERSID
WITH SCHEMABINDING
AS
  SELECT p.NUPERS,
         p.SICIVI,
         p.NORASO,
         p.ADRES1,
         p.ADRES2,
         rf.COPOST,
         rf.LIBELO AS Commune,
         p.NUTELE,
         p.DetenteurBDNI
  FROM belterex.PERSID p
  INNER JOIN belterex.RFCOPO rf
  ON (p.NUCOMM = rf.NUCOMM)
      AND (p.NUDEPA = rf.NUDEPA)
      AND (p.COPOST = rf.COPOST);");

    private void Create_V_CHEPCO_PERSID()
        => EnqueueWithInfo($@"CREATE VIEW belterex.V_CHEPCO_PERSID
WITH SCHEMABINDING
AS
  SELECT c.COPACH,
         c.NUCHEP,
         c.DADECO,
         c.DAFICO,
         p.NUPERS,
         p.SICIVI,
         p.NORASO,
         p.ADRES1,
         p.ADRES2,
         p.COPOST,
         p.Commune,
         p.DetenteurBDNI,
         a.Tel1,
         a.Tel2,
         a.Fax
  FROM (belterex.CHEPCO c
        INNER JOIN belterex.V_PERSID p
        ON c.NUDETE = p.NUPERS)
  INNER JOIN belterex.ADR a
  ON (c.NUCHEP = a.Cheptel)
      AND (c.COPACH = a.CpCheptel);");

    /// <summary>
    /// Returns one row for each CHEPID–CHEPCO–PERSID match that also has an RFCOPO row on COPOST,
    /// NUCOMM and NUDEPA. CpDetenteur is the constant 'FR', not a column.
    /// </summary>
    private void Create_dbo_V_SITES()
        => EnqueueWithInfo($@"CREATE VIEW dbo.V_SITES
WITH SCHEMABINDING
AS
  SELECT 'FR' AS CpDetenteur,
         det.DetenteurBDNI AS NumDetenteur,
         det.NUPERS AS ID_Detenteur,
         co.DADECO AS DtDebutConduite,
         co.DAFICO AS DtFinConduite,
         ch.COPACH AS CpCheptel,
         ch.NUCHEP AS NumCheptel,
         ch.ADRES1 AS Adresse1,
         ch.ADRES2 AS Adresse2,
         cp.COPOST AS CodePostal,
         cp.LIBELO AS Commune
FROM belterex.RFCOPO cp
INNER JOIN ((belterex.CHEPID ch
             INNER JOIN belterex.CHEPCO co
             ON ch.NUCHEP = co.NUCHEP
            ) INNER JOIN belterex.PERSID det
            ON co.NUDETE = det.NUPERS)
ON (cp.COPOST = ch.COPOST)
    AND (cp.NUCOMM = ch.NUCOMM)
    AND (cp.NUDEPA = ch.NUDEPA);");
}
