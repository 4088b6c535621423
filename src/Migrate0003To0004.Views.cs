/*
 * Builds the reporting views for the Migrate0003To0004 migration by passing fourteen CREATE VIEW
 * statements, one at a time, to the inherited EnqueueWithInfo method inside the private
 * Create_Views method. The statements are written in dependency order: views that select from
 * other views come after them, so a view can rely on the views it reads already existing when its
 * turn comes. Most views are schema-bound, which makes the referenced tables and their columns
 * unchangeable until those views are dropped. V_NUMRAT and V_NUMRAT_ACTIFS are the two views that
 * are not schema-bound.
 */
using GallaTor.Data.SqlServer;

namespace Lordaren.Belterex.Data.Migrations;

internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// Each CREATE VIEW gets its own EnqueueWithInfo call because SQL Server requires CREATE VIEW
    /// to be the only statement in its batch. Moving a call above the view it selects from would
    /// make that creation fail, since a schema-bound view can only reference objects that already
    /// exist.
    /// </summary>
    private void Create_Views()
    {
        // Schema-bound views must name their tables with the schema, as belterex. does here, and
        // the bound tables cannot be dropped or altered while the view exists. This view must be
        // created before V_CHEPCO_PERSID, which reads it.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_PERSID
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


        // The inner join to ADR on both NUCHEP and COPACH drops any herd with no matching ADR row.
        // The phone and fax columns come from ADR, not from the NUTELE column that V_PERSID
        // exposes.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_CHEPCO_PERSID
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


        // A production period joins every RAT row of the same herd number and species whose
        // TDDebRa is on or after TDDebPr, and TDFinPr is not checked. For example, a period
        // starting at D1 matches rattachements starting at D1 and at D2 > D1, giving two rows. ENT
        // rows match only when TDDebPrd equals the rattachement start exactly.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_ENTITE_GLOBAL
WITH SCHEMABINDING
AS
SELECT p.CpCheptel,
       p.Cheptel,
       p.Espece,
       p.TDDebPr,
       p.TDFinPr,
       r.CpEntite,
       r.Entite,
       r.TDDebRa,
       r.TDFinRa,
       e.NomEntite,
       e.Capacite,
       e.Adresse1,
       e.Adresse2,
       e.CPostal,
       e.Commune,
       e.NomCommune,
       e.EspeceElem,
       e.TDDebPrd,
       e.TDFinPrd,
       e.CodeFil,
       e.ModeElv
FROM   belterex.PRD p
INNER JOIN belterex.RAT r ON ((p.TDDebPr <= r.TDDebRa) AND (p.Espece = r.Espece) AND (p.Cheptel = r.Cheptel))
INNER JOIN belterex.ENT e ON ((r.Entite = e.Entite) AND (r.TDDebRa = e.TDDebPrd));");


        // The latest DtDebut is taken per NumCheptel alone, without PaysCheptel. The outer join
        // then keeps every row of that number whose DtDebut equals it, so two conduct rows that
        // share the latest start date both come back.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_DERNIERE_CONDUITE_CHEPTEL
WITH SCHEMABINDING
AS
  SELECT cc.PaysCheptel,
         cc.NumCheptel,
         cc.PaysDetenteur,
         cc.NumDetenteur,
         cc.DtDebut,
         cc.DtFin,
         cc.Departement
  FROM belterex.CONDUITE_CHEPTEL cc
  INNER JOIN (SELECT c.NumCheptel,
                     MAX(c.DtDebut) AS DerniereDtConduite
              FROM belterex.CONDUITE_CHEPTEL c
              GROUP BY c.NumCheptel
  			 ) AS MaxConduite
  ON ((cc.NumCheptel=MaxConduite.NumCheptel) AND (cc.DtDebut=MaxConduite.DerniereDtConduite))");

        
        // The maximum DateDebut is computed over the SIRET and AGRIT rows of a herd together, but
        // the outer NUMEXP rows are not filtered by TypeNum. Only rows dated at that single latest
        // date survive, whatever their type. For example, with an AGRIT row at D1 and a SIRET row
        // at D2 > D1, only the SIRET row is returned. DISTINCT removes rows that are identical in
        // every selected column.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_Cheptel_Dernier_NUMEXP
WITH SCHEMABINDING
AS
  SELECT DISTINCT n.Pays,
                  n.Cheptel,
                  n.TypeNum,
                  n.Numero,
                  n.DateDebut,
                  n.DateFin
  FROM belterex.NUMEXP n
  INNER JOIN (SELECT NumFiltre.Pays,
                     NumFiltre.Cheptel,
                     MAX(NumFiltre.DateDebut) AS MaxDeDateDebut
              FROM (SELECT a.Pays,
                           a.Cheptel,
                           a.TypeNum,
                           a.Numero,
                           a.DateDebut
                    FROM belterex.NUMEXP a
                    WHERE a.TypeNum='SIRET' OR a.TypeNum='AGRIT') AS NumFiltre
              GROUP BY NumFiltre.Pays, NumFiltre.Cheptel) AS MaxNumFiltre
  ON (n.DateDebut = MaxNumFiltre.MaxDeDateDebut)
      AND (n.Cheptel = MaxNumFiltre.Cheptel)
      AND (n.Pays = MaxNumFiltre.Pays);");


        // Uses the same pattern as V_Cheptel_Dernier_NUMEXP, applied to holders: the latest date
        // is computed across the SIREN and AGRIN rows together. A holder therefore gets back only
        // the rows dated at that latest date.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_Detenteur_Dernier_NUMDET
WITH SCHEMABINDING
AS
  SELECT DISTINCT n.Pays,
                  n.Detenteur,
                  n.TypeNum,
                  n.Numero,
                  n.DateDebut,
                  n.DateFin
  FROM belterex.NUMDET n
  INNER JOIN (SELECT NumFiltre.Pays,
                     NumFiltre.Detenteur,
                     MAX(NumFiltre.DateDebut) AS MaxDeDateDebut
              FROM (SELECT a.Pays,
                           a.Detenteur,
                           a.TypeNum,
                           a.Numero,
                           a.DateDebut
                    FROM belterex.NUMDET a
                    WHERE a.TypeNum='SIREN' OR a.TypeNum='AGRIN') AS NumFiltre
              GROUP BY NumFiltre.Pays, NumFiltre.Detenteur) AS MaxNumFiltre
  ON (n.DateDebut = MaxNumFiltre.MaxDeDateDebut)
      AND (n.Detenteur = MaxNumFiltre.Detenteur)
      AND (n.Pays = MaxNumFiltre.Pays);");


        // V_NUMRAT has no SCHEMABINDING, so it can read remote.dbo_TIERS. Herds with no row in
        // V_DERNIERE_CONDUITE_CHEPTEL, or with no matching DETENTEUR row, are dropped by the inner
        // joins. The four number lookups are left joins, so a missing number yields NULL instead
        // of removing the herd. The SIRET and AGRIT lookups match on Cheptel only. A lookup that
        // returns several rows multiplies the output, and DISTINCT then collapses rows that are
        // exact duplicates.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_NUMRAT
AS
  SELECT DISTINCT
         ch.Departement,
         ch.CpCheptel,
  		 ch.Cheptel,
         d.PaysDetenteur AS CpDetenteur,
         d.NumDetenteur,
         d.Civil,
         d.Nom,
         d.Adresse,
         d.Adresse2,
         d.CPostal,
         d.Commune,
         ti.CodeOctagri,
         ti.ExternalTableId,
         siren.Numero AS NumSiren,
         siret.Numero AS NumSiret,
         agrin.Numero AS NumAgrin,
         agrit.Numero AS NumAgrit,
         ch.TDFin
  FROM belterex.ADR ch
  INNER JOIN belterex.V_DERNIERE_CONDUITE_CHEPTEL co ON ((ch.CpCheptel=co.PaysCheptel) AND (ch.Cheptel=co.NumCheptel))
  INNER JOIN belterex.DETENTEUR d ON ((co.PaysDetenteur=d.PaysDetenteur) AND (co.NumDetenteur=d.NumDetenteur))
  LEFT JOIN remote.dbo_TIERS ti ON d.NumDetenteur=ti.NumDetenteur
  LEFT JOIN (SELECT Detenteur, Numero
             FROM belterex.V_Detenteur_Dernier_NUMDET
             WHERE  (TypeNum='SIREN')
            ) AS siren
  ON d.NumDetenteur=siren.Detenteur
  LEFT JOIN (SELECT Cheptel, Numero
             FROM belterex.V_Cheptel_Dernier_NUMEXP
             WHERE (TypeNum='SIRET')
            ) AS siret
  ON ch.Cheptel=siret.Cheptel
  LEFT JOIN (SELECT Detenteur, Numero
             FROM belterex.V_Detenteur_Dernier_NUMDET
             WHERE (TypeNum='AGRIN')
            ) AS agrin
  ON d.NumDetenteur=agrin.Detenteur
  LEFT JOIN (SELECT Cheptel, Numero
             FROM belterex.V_Cheptel_Dernier_NUMEXP
             WHERE (TypeNum='AGRIT')
            ) AS agrit
  ON ch.Cheptel=agrit.Cheptel;");


        // This view cannot be schema-bound, because SQL Server requires every view referenced by a
        // schema-bound view to be schema-bound itself, and V_NUMRAT is not. Rows whose ADR end
        // date TDFin is NULL are kept as active.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_NUMRAT_ACTIFS
AS
  SELECT n.Departement,
         n.CpCheptel,
  		 n.Cheptel,
         n.CpDetenteur,
         n.NumDetenteur,
         n.Civil,
         n.Nom,
         n.Adresse,
         n.Adresse2,
         n.CPostal,
         n.Commune,
         n.CodeOctagri,
         n.ExternalTableId,
         n.NumSiren,
         n.NumSiret,
         n.NumAgrin,
         n.NumAgrit,
         n.TDFin
  FROM belterex.V_NUMRAT n
  WHERE n.TDFin IS NULL;");


        // Departement is the first two characters of Cheptel. A Cheptel shorter than two
        // characters yields whatever shorter value LEFT returns.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_SITE
WITH SCHEMABINDING
AS
  SELECT CpCheptel,
  		 Cheptel,
         CodeINSEE,
         LEFT(Cheptel, 2) AS Departement,
         Adresse,
         Adresse2,
         Cpostal,
         Commune,
         Tel1,
         Fax,
         TypExp
  FROM belterex.CHS");


        // Only open production periods (TDFinPr IS NULL) feed the PIVOT. PIVOT groups by the
        // remaining columns, Cheptel and TDFinPr, and TDFinPr is always NULL here, so the result
        // has one row per Cheptel. Each species code B, O, C, P or V gets its own column holding
        // the latest start date, and other codes are ignored. For example, a herd with open B and
        // P periods gets EstBovins = 1, EstPorcins = 1 and Productions = 'BP'. A herd with no open
        // period gets NULL dates from the left join, every flag at 0, and Productions = ''.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_EXPLOITATIONS
WITH SCHEMABINDING
AS
  SELECT LEFT(ch.Cheptel, 2) AS Departement,
         ch.CodeINSEE,
         ch.CpCheptel,
         ch.Cheptel,
         ch.TypExp,
         ch.TDCrea,
         ch.TDFin,
         sRq1.TDDebPrBovin,
         (CASE WHEN sRq1.TDDebPrBovin IS NOT NULL THEN 1 ELSE 0 END) AS EstBovins,
         sRq1.TDDebPrOvin,
         (CASE WHEN sRq1.TDDebPrOvin IS NOT NULL THEN 1 ELSE 0 END) AS EstOvins,
         sRq1.TDDebPrCaprin,
         (CASE WHEN sRq1.TDDebPrCaprin IS NOT NULL THEN 1 ELSE 0 END) AS EstCaprins,
         sRq1.TDDebPrPorcin,
         (CASE WHEN sRq1.TDDebPrPorcin IS NOT NULL THEN 1 ELSE 0 END) AS EstPorcins,
         sRq1.TDDebPrVolaille,
         (CASE WHEN sRq1.TDDebPrVolaille IS NOT NULL THEN 1 ELSE 0 END) AS EstVolailles,
         ((CASE WHEN sRq1.TDDebPrBovin IS NOT NULL THEN 'B' ELSE '' END) +
          (CASE WHEN sRq1.TDDebPrOvin IS NOT NULL THEN 'O' ELSE '' END) +
          (CASE WHEN sRq1.TDDebPrCaprin IS NOT NULL THEN 'C' ELSE '' END) +
          (CASE WHEN sRq1.TDDebPrPorcin IS NOT NULL THEN 'P' ELSE '' END) +
          (CASE WHEN sRq1.TDDebPrVolaille IS NOT NULL THEN 'V' ELSE '' END)) AS Productions
  FROM belterex.CHS ch
  LEFT JOIN
      (SELECT Cheptel,
              [B] AS TDDebPrBovin,
              [O] AS TDDebPrOvin,
              [C] AS TDDebPrCaprin,
              [P] AS TDDebPrPorcin,
              [V] AS TDDebPrVolaille
       FROM
              (SELECT prod.Cheptel,
                      prod.Espece,
                      prod.TDDebPr,
                      prod.TDFinPr
               FROM belterex.PRD prod
               WHERE (prod.TDFinPr Is NULL)
              ) AS Production
       PIVOT (MAX(TDDebPr) FOR Espece IN ([B], [O], [C], [P], [V])) AS Pvt) AS sRq1
  ON (ch.Cheptel = sRq1.Cheptel);");


        // The filter keeps herds with TypExp '10', excludes the single Cheptel value written in
        // the WHERE clause, and requires Productions <> ''. That last test means the herd must
        // have at least one open period among the five pivoted species.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_ELEVEURS_ACTIF
WITH SCHEMABINDING
AS
  SELECT ex.Departement,
         ex.CodeINSEE,
         ex.CpCheptel,
         ex.Cheptel,
         ex.TDDebPrBovin,
         ex.EstBovins,
         ex.TDDebPrOvin,
         ex.EstOvins,
         ex.TDDebPrCaprin,
         ex.EstCaprins,
         ex.TDDebPrPorcin,
         ex.EstPorcins,
         ex.TDDebPrVolaille,
         ex.EstVolailles,
         ex.Productions
  FROM belterex.V_EXPLOITATIONS ex
  WHERE ((ex.TypExp = '10') AND (ex.Cheptel<>'67447999') AND (ex.Productions<>''));");


        // The test EntitePorcActives.TDFinRa IS NULL is also true when the left join finds no
        // match. As a result, a pig herd with no open pig entity still appears, with NULL entity
        // columns. A herd with an open rattachement appears once per matching entity row, while a
        // herd whose only rattachements are closed is filtered out.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_ELEVEURS_PORCINS_ACTIFS
WITH SCHEMABINDING
AS
SELECT el.Departement,
       el.CpCheptel,
       el.Cheptel,
       el.TDDebPrPorcin,
       el.Productions,
       EntitePorcActives.Espece,
       EntitePorcActives.TDDebPr,
       EntitePorcActives.TDFinPr,
       EntitePorcActives.CpEntite,
       EntitePorcActives.Entite,
       EntitePorcActives.TDDebRa,
       EntitePorcActives.TDFinRa,
       EntitePorcActives.NomEntite,
       EntitePorcActives.Capacite,
       EntitePorcActives.Adresse1,
       EntitePorcActives.Adresse2,
       EntitePorcActives.CPostal,
       EntitePorcActives.Commune,
       EntitePorcActives.NomCommune,
       EntitePorcActives.EspeceElem,
       EntitePorcActives.TDDebPrd,
       EntitePorcActives.TDFinPrd,
       EntitePorcActives.CodeFil,
       EntitePorcActives.ModeElv
FROM belterex.V_ELEVEURS_ACTIF el
LEFT OUTER JOIN
     (SELECT CpCheptel,
             Cheptel,
             Espece,
             TDDebPr,
             TDFinPr,
             CpEntite,
             Entite,
             TDDebRa,
             TDFinRa,
             NomEntite,
             Capacite,
             Adresse1,
             Adresse2,
             CPostal,
             Commune,
             NomCommune,
             EspeceElem,
             TDDebPrd,
             TDFinPrd,
             CodeFil,
             ModeElv
      FROM belterex.V_ENTITE_GLOBAL
      WHERE (Espece = 'P') AND (TDFinPr IS NULL)
     ) AS EntitePorcActives
ON el.Cheptel = EntitePorcActives.Cheptel AND el.CpCheptel = EntitePorcActives.CpCheptel
WHERE ((el.TDDebPrPorcin IS NOT NULL) AND (EntitePorcActives.TDFinRa IS NULL));");


        // Herds qualify when either the ovine or the caprine start date is present. The left join
        // keeps a qualifying herd even when it has no open IND assignment, leaving the indicator
        // columns NULL. A herd with several open assignments appears once for each.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_ELEVEURS_OC_ACTIFS
WITH SCHEMABINDING
AS
SELECT ProdOC.Departement,
       ProdOC.CpCheptel,
       ProdOC.Cheptel,
       ProdOC.TDDebPrOvin,
       ProdOC.TDDebPrCaprin,
       ProdOC.Productions,
       IndMarqOC.CpIndic,
       IndMarqOC.Indic,
       IndMarqOC.TDDebAff,
       IndMarqOC.TDFinAff
FROM (SELECT CpCheptel,
             Cheptel,
             TDDebPrOvin,
             TDDebPrCaprin,
             Productions,
             Departement
      FROM  belterex.V_ELEVEURS_ACTIF
      WHERE (TDDebPrOvin IS NOT NULL)
         OR (TDDebPrCaprin IS NOT NULL)
     ) AS ProdOC
LEFT OUTER JOIN
     (SELECT CpCheptel,
             Cheptel,
             CpIndic,
             Indic,
             TDDebAff,
             TDFinAff
      FROM belterex.IND
      WHERE (TDFinAff IS NULL)
     ) AS IndMarqOC
ON ProdOC.CpCheptel = IndMarqOC.CpCheptel AND ProdOC.Cheptel = IndMarqOC.Cheptel;");


        // Keeps, per herd and species, the production period with the latest start date. Ties on
        // that date return every tied row.
        this.EnqueueWithInfo(@"CREATE VIEW belterex.V_Max_PeriodeProduction
WITH SCHEMABINDING
AS
SELECT p.CpCheptel,
       p.Cheptel,
       p.Espece,
       p.TDDebPr,
       p.TDFinPr
FROM   belterex.PRD p
INNER JOIN (SELECT CpCheptel,
                   Cheptel,
                   Espece,
                   MAX(TDDebPr) AS MaxDeTDDebPr
            FROM belterex.PRD
            GROUP BY CpCheptel, Cheptel, Espece) AS Max_PerPro
ON p.TDDebPr = Max_PerPro.MaxDeTDDebPr AND p.Espece = Max_PerPro.Espece AND p.Cheptel = Max_PerPro.Cheptel AND p.CpCheptel = Max_PerPro.CpCheptel");


    }
}
