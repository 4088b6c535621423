/*
 * Sets up, in the RendaTo database, one migration step made of synonyms, views and stored
 * procedures, all supplied as SQL Server statements to the base updater. The constructor names the
 * three neighbouring databases the step depends on. FillSqlCommands then emits the statements in
 * three groups, synonyms first, so that views and procedures can reach objects in Elevage,
 * BELTEREX_Perf and BELTEREX_CPB through names in the remote schema. Most procedures recompute
 * derived columns on local belterex tables and then run remote statistics procedures through those
 * synonyms. sp_MajDtAttributionSKB is created before sp_SPTBAF_V_SKB, which calls it.
 */
using System;
using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Database updater bound to RendaTo by its constructor; its FillSqlCommands override supplies the
/// statements, and it holds no state of its own beyond what it passes to the base class.
/// </summary>
internal class Migrate0011To0012 : BaseSqlServerDapperUpdater
{
  /// <summary>
  /// The step runs against the RendaTo database; everything created here lives there.
  /// </summary>
  public Migrate0011To0012(IServiceProvider serviceProvider) : base(LordarenDatabases.RendaTo, serviceProvider)
  {
    // Each requirement pairs a neighbouring database with a number for the base class. These are
    // the three databases whose names Create_Remotes looks up through DBStore to build its
    // synonyms.
    AddNeighborDbRequirement(LordarenDatabases.Elevage, 11);
    // BELTEREX_CPB supplies V_ANRG. sp_SPTBAF_BOV_ANRG and sp_SPTBAF_BOVIDE_ANRG first clear
    // DernRefGen and DernDateRefGen on every row. They then set both columns from the V_ANRG row
    // with the latest non-null DtRefGen for each country and bovin. Animals with no such row
    // therefore end up NULL rather than keeping an old value. BOVIDE is matched on NUNATI and
    // COPAIP.
    AddNeighborDbRequirement(LordarenDatabases.BelterexCpb, 1);
    // BELTEREX_Perf supplies CL_AGTS, which is read by V_ADRESSE and V_AGENTS_CL_ACTIFS; the
    // latter keeps only agents with Actif equal to 1.
    AddNeighborDbRequirement(LordarenDatabases.BelterexPerf, 8);
  }

  /// <summary>
  /// The views V_ADRESSE and V_AGENTS_CL_ACTIFS read through remote synonyms. SQL Server requires
  /// the objects a view references to exist when the view is created, so Create_Remotes must run
  /// before Create_Views.
  /// </summary>
  protected override void FillSqlCommands()
  {
    // sp_SPTBAF_V_SKB first sets TDAttribution from TDaUtil (when CodUtil is '5') or from TDLivr
    // (when CodUtil is null). It ends by calling sp_MajDtAttributionSKB, which overwrites
    // TDAttribution from BDN_ATTRIBUTION_N98 wherever bovin and cheptel match. The remote value
    // therefore wins for matched TypeBou '4' rows.
    Create_Remotes();
    // V_DETENTEUR and V_SITES are created WITH SCHEMABINDING. Their belterex tables must already
    // exist, and those tables cannot be changed in ways that affect the views while the views
    // exist. Both use inner joins only, so for example a cheptel with no ADR row drops out of
    // V_DETENTEUR.
    Create_Views();
    // sp_SPGLAF_VS_MVT takes, for each female, the earliest calf birth and the earliest gestation
    // end, and keeps the earlier as first calving. When the calf birth is at or after the
    // gestation end (compared to the minute), the gestation end wins. When one value is null, the
    // other is used. A female with neither is deleted from #DtPremVel, so her MVT rows keep their
    // previous DtPremVelage.
    Create_Procedures();
  }

  /// <summary>
  /// Each call passes the synonym schema, the target database, the target schema and the object.
  /// The SQL below reaches each object as remote.&lt;schema&gt;_&lt;object&gt;; for example, stats
  /// with BDN_ATTRIBUTION_N98 gives remote.stats_BDN_ATTRIBUTION_N98, which sp_MajDtAttributionSKB
  /// reads.
  /// </summary>
  private void Create_Remotes()
  {
    // DBStore maps each logical database to its configured name, so the synonym targets follow
    // that configuration rather than a fixed name.
    string elevageDB = DBStore.DatabaseName(LordarenDatabases.Elevage);
    string belterexCpbDB = DBStore.DatabaseName(LordarenDatabases.BelterexCpb);
    string belterexPerfDB = DBStore.DatabaseName(LordarenDatabases.BelterexPerf);

    // Elevage
    EnqueueCreateSynonym("remote", elevageDB, "stats", "BDN_ATTRIBUTION_N98");
    // Emptied by sp_SPGLAF_StatBoucles just before it calls sp_ChercheTrancheN98Disponible once
    // for each active tranche.
    EnqueueCreateSynonym("remote", elevageDB, "stats", "N98_TRANCHE_DISPONIBLE");
    // Source of the cursor in sp_SPGLAF_StatBoucles; each row supplies a department, a tranche
    // start and a tranche end. If it has no rows, the loop body never runs and
    // N98_TRANCHE_DISPONIBLE stays empty after the DELETE.
    EnqueueCreateSynonym("remote", elevageDB, "ref", "N98_TRANCHES_ACTIVES");

    // BELTEREX_Perf
    EnqueueCreateSynonym("remote", belterexPerfDB, "belterex", "CL_AGTS");

    // BELTEREX_CPB
    EnqueueCreateSynonym("remote", belterexCpbDB, "belterex", "V_ANRG");

    // Elevage (procédures)
    EnqueueCreateSynonym("remote", elevageDB, "stats", "sp_recalc_TENUE_BOUCLES");
    // Run by sp_SPGLAF_StatBoucles after it copies NuComFab from CMO and fills product columns on
    // V_BOUCLES_BOVINES rows whose CodeFab is null. N98 and N10 rows get both RepPdt1 and RepPdt2;
    // R1 or R2 rows without Electro get RepPdt1; R2 rows with Electro get RepPdt2.
    // sp_SPGLAF_VS_MVT runs this procedure as well.
    EnqueueCreateSynonym("remote", elevageDB, "stats", "sp_Calcul_Etat_Stock_N98");
    // Called with the named parameters @DebTrancheN98, @FinTrancheN98 and @Departement, so the
    // remote parameter names must keep matching the call inside the cursor loop.
    EnqueueCreateSynonym("remote", elevageDB, "ipg", "sp_ChercheTrancheN98Disponible");
    // Run by sp_SPGLAF_VS_MVT after AgeEntree, AgeSortie and DtPremVelage are recomputed. Ages are
    // whole days counted from TDNais, and AgeSortie is set only where TDsortie is present.
    EnqueueCreateSynonym("remote", elevageDB, "stats", "sp_recalc_stat_NOTIF_MVT");
    // Reloaded by sp_SPGLAF_VS_MVT, and again after each refresh in sp_SPTBAF_BOV_ANRG and
    // sp_SPTBAF_BOVIDE_ANRG.
    EnqueueCreateSynonym("remote", elevageDB, "ipg", "sp_Reload_TAUREAUX_POTENTIELS");
    // Called by sp_SPTBAF_VS_PRD between the cheptel count and FillTableSigHors67, and again near
    // the end of sp_SPGLAF_VS_MVT.
    EnqueueCreateSynonym("remote", elevageDB, "stats", "sp_Load_BOVINS_DETAIL_EFFECTIF");
    EnqueueCreateSynonym("remote", elevageDB, "stats", "sp_Load_BOVINS_EFFECTIF_MOIS");
    // Only sp_SPTBAF_VS_PRD runs this procedure, as its first step.
    EnqueueCreateSynonym("remote", elevageDB, "stats", "sp_ChercheNbCheptels");
  }

  /// <summary>
  /// V_CheptelAsTiers_DernierDet keeps, for each NumeroTiers of type '1', the row whose
  /// DtDebActivite equals that tiers' latest start date. A tiers with an earlier and a later row
  /// yields only the later one, and two rows sharing the latest date both appear. V_ADRESSE unions
  /// CL agents whose LibRegion starts with '67' with ADR rows of department '67'. Agents are shown
  /// as country 'FR', cheptel 'CL' + SectCL (SectCL '12' gives 'CL12') and a null end date. UNION
  /// drops rows that are identical across both parts.
  /// </summary>
  private void Create_Views()
  {
    // V_CheptelAsTiers_DernierDet
    EnqueueWithInfo(@"CREATE VIEW belterex.V_CheptelAsTiers_DernierDet
AS
  SELECT Chept.TypeTiers,
         Chept.NumeroTiers,
         Chept.ExternalTableId,
         Chept.Denomination,
         Chept.DenominationCourte,
         Chept.Destinataire1,
         Chept.Destinataire2,
         Chept.ComplAdresse,
         Chept.AdresseVoie,
         Chept.DistribSpeciale,
         Chept.CPostal,
         Chept.Commune,
         Chept.Pays,
         Chept.Tel1,
         Chept.Tel2,
         Chept.Fax,
         Chept.Mail,
         Chept.NumDetenteur,
         Chept.CodeOctagri,
         Chept.Siren,
         Chept.Numagrin,
         Chept.DtDebActivite,
         Chept.DtFinActivite,
         Chept.CategorieCheptelBovin,
         Chept.Siret,
         Chept.Numagrit
        FROM ((SELECT innerChep.NumeroTiers,
                     Max(innerChep.DtDebActivite) AS MaxDeDtDebActivite
              FROM remote.dbo_TIERS innerChep
              WHERE innerChep.TypeTiers='1'
              GROUP BY innerChep.NumeroTiers) AS MaxDet
        INNER JOIN remote.dbo_TIERS Chept
        ON (MaxDet.NumeroTiers = Chept.NumeroTiers) AND (MaxDet.MaxDeDtDebActivite = Chept.DtDebActivite) AND (Chept.TypeTiers='1'));");

    // V_ADRESSE
    EnqueueWithInfo(@"CREATE VIEW dbo.V_ADRESSE
AS
SELECT 'FR' AS CpCheptel,
       'CL' + SectCL AS Cheptel,
       Civ AS Civil,
       Nom AS Nom,
       Tel1 AS Tel1,
       Tel2 AS Tel2,
       Fax AS Fax,
       Adr1 AS Adresse,
       Adr2 AS Adresse2,
       Copost AS CPostal,
       Commune AS Commune,
       NULL AS TDFin
FROM remote.belterex_CL_AGTS WHERE LibRegion like '67%'
UNION
SELECT CpCheptel,
       Cheptel,
       Civil,
       Nom,
       Tel1,
       Tel2,
       Fax,
       Adresse,
       Adresse2,
       CPostal,
       Commune,
       TDFin
FROM belterex.ADR WHERE Departement='67'");

    // V_AGENTS_CL_ACTIFS
    EnqueueWithInfo(@"CREATE VIEW dbo.V_AGENTS_CL_ACTIFS
AS

  --Vue utilisée par le logiciel de gestion des analyses matières sèches

  SELECT ag.SectCL AS NumAgentCL,
         ag.Nom AS NomAgentCL,
         ag.Adr1 AS Adresse1,
         ag.Adr2 AS Adresse2,
         ag.Copost AS CodePostal,
         ag.Commune AS Commune,
         ag.Tel1,
         ag.Tel2,
         ag.Fax,
         ag.Email
  FROM remote.belterex_CL_AGTS ag
  WHERE ag.Actif=1");

    // V_DETENTEUR
    EnqueueWithInfo(@"CREATE VIEW dbo.V_DETENTEUR
WITH SCHEMABINDING
AS

-- Utilisé par le programme de gestion des Analyses Matière Sèche

SELECT d.NumDetenteur AS Detenteur_NumeroBDNI,
       NULL AS Detenteur_ID,
       d.Civil AS Detenteur_Civilite,
       d.Nom AS Detenteur_Nom,
       d.Adresse AS Detenteur_Adresse1,
       d.Adresse2 AS Detenteur_Adresse2,
       d.Tel1 AS Detenteur_Tel,
       d.CPostal AS Detenteur_CPostal,
       d.Commune AS Detenteur_Commune,
       d.Siren AS Detenteur_SirenSiret,
       c.PaysCheptel AS Cheptel_CodePays,
       c.NumCheptel AS Cheptel_Numero,
       c.DtDebut AS Cheptel_DtDebConduite,
       c.DtFin AS Cheptel_DtFinConduite,
       a.Civil AS ChepAdrCourrier_Civilite,
       a.Nom AS ChepAdrCourrier_Nom,
       a.Adresse AS ChepAdrCourrier_Adresse1,
       a.Adresse2 AS ChepAdrCourrier_Adresse2,
       a.CPostal AS ChepAdrCourrier_CPostal,
       a.Commune AS ChepAdrCourrier_Commune,
       a.Tel1 AS ChepAdrCourrier_Tel1,
       a.Tel2 AS ChepAdrCourrier_Tel2,
       a.Fax AS ChepAdrCourrier_Fax
FROM   belterex.ADR a
       INNER JOIN belterex.CONDUITE_CHEPTEL c
       INNER JOIN belterex.DETENTEUR d ON c.NumDetenteur = d.NumDetenteur ON a.Cheptel = c.NumCheptel");

    // V_SITES
    EnqueueWithInfo(@"CREATE VIEW dbo.V_SITES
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

  /// <summary>
  /// In sp_SPTBAF_V_SKB the TypeBou '4' updates overwrite one another, so their order is the rule.
  /// Every such row starts as N1. It becomes N98 when TDLivr is on or after the cutoff or is null,
  /// and N10 when Electro is set. N1 rows left in department 67 strictly between the two bovin
  /// bounds, or in 68 starting with '6868', then turn N98. FIC overrides everything for '6769' in
  /// 67 and '680' in 68. For example, a TypeBou '4' row in department 68 with Electro set and bovin
  /// '6801…' ends as FIC.
  /// </summary>
  private void Create_Procedures()
  {
    // sp_SPTBAF_VS_PRD
    EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBAF_VS_PRD
AS
BEGIN

  /* Mise à jour de l’évolution des cheptels */
  EXEC remote.stats_sp_ChercheNbCheptels;

  /* Mise à jour de effectifs bovins */
  EXEC remote.stats_sp_Load_BOVINS_DETAIL_EFFECTIF;

  /* Maj Sig Hors 67 */
  EXEC belterex.FillTableSigHors67;

END");

    // sp_MajDtAttributionSKB
    EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_MajDtAttributionSKB
AS
BEGIN

  UPDATE belterex.SKB
  SET TDAttribution=b.DtAttribution
  FROM belterex.SKB s
  INNER JOIN remote.stats_BDN_ATTRIBUTION_N98 b
  ON ((s.Bovin = b.NumBovin) AND (s.Cheptel = b.Cheptel))
  WHERE s.TypeBou='4';

END");

    // sp_SPTBAF_V_SKB
    EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBAF_V_SKB
AS
BEGIN

  /* BELTEREX - Nettoyage de SKB */
  UPDATE belterex.SKB SET CpBovin = 'FR'
  WHERE ((TypeBou='4') AND (CpBovin IS NULL));

  UPDATE belterex.SKB SET TDAttribution = TDaUtil
  WHERE ((TypeBou='4') AND (CodUtil='5'));

  UPDATE belterex.SKB SET TDAttribution = TDLivr
  WHERE ((TypeBou='4') AND (CodUtil is null));


  /* BELTEREX - Mise à jour du pointeur 'TypeBoucle' */
  UPDATE belterex.SKB
  SET TypeBoucle = 'T1'
  WHERE (TypeBou='1');

  UPDATE belterex.SKB
  SET TypeBoucle = 'T2'
  WHERE (TypeBou='2');

  UPDATE belterex.SKB
  SET TypeBoucle = 'T3'
  WHERE (TypeBou='3');

  UPDATE belterex.SKB
  SET TypeBoucle = 'N2'
  WHERE (TypeBou='5');

  UPDATE belterex.SKB
  SET TypeBoucle = 'R1'
  WHERE (TypeBou='7');

  UPDATE belterex.SKB
  SET TypeBoucle = 'R2'
  WHERE (TypeBou='8');

  -- Cas des TypeBou=4 --

  UPDATE belterex.SKB SET TypeBoucle = 'N1'
  WHERE (TypeBou='4');

  UPDATE belterex.SKB SET TypeBoucle = 'N98'
  WHERE ((TypeBou='4') AND ((TDLivr>='01/04/2003') OR (TDLivr IS NULL)));

  UPDATE belterex.SKB SET TypeBoucle = 'N10'
  WHERE ((TypeBou='4') AND (Electro IS NOT NULL));

  UPDATE belterex.SKB SET TypeBoucle = 'N98'
  WHERE ((TypeBoucle='N1') AND (Departement='67') AND (Bovin>'6770085500') AND (Bovin<'6770999999'));

  UPDATE belterex.SKB SET TypeBoucle = 'N98'
  WHERE ((TypeBoucle='N1') AND (Departement='68') AND (Bovin like '6868%'));

  UPDATE belterex.SKB SET TypeBoucle = 'FIC'
  WHERE ((TypeBou='4') AND (Departement='67') AND (Bovin like '6769%'));

  UPDATE belterex.SKB SET TypeBoucle = 'FIC'
  WHERE ((TypeBou='4') AND (Departement='68') AND (Bovin like '680%'));

  /* Mise à jour de la date d'attribution par rapport à stats.BDN_ATTRIBUTION_N98 */
  EXEC belterex.sp_MajDtAttributionSKB;

END");

    // sp_SPGLAF_StatBoucles
    EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPGLAF_StatBoucles
AS
BEGIN

  -- Mise à jour de la colonne n° Commande Fabricant
  UPDATE belterex.SKB SET  NuComFab=cm.NuComFab
  FROM belterex.SKB sk INNER JOIN belterex.CMO cm ON ((cm.NuCom = sk.NuCom) AND (cm.Departement = sk.Departement));

  -- Remplissage de référence produit pour les enregistrements qui n'en ont pas --
  UPDATE belterex.V_BOUCLES_BOVINES
  SET CodeFab = cc.CodeFab,
      CodeEspece = cc.CodeEspece,
      TypPdt = cc.TypPdt,
      RepPdt1 = cc.RepPdt1,
      RepPdt2 = cc.RepPdt2
  FROM belterex.V_BOUCLES_BOVINES bb
  INNER JOIN belterex.REF_CC_BOVINS cc
  ON bb.NuCahCharg = cc.NuCahCharg
  WHERE ((bb.TypeBoucle='N98') Or (bb.TypeBoucle='N10'))
     AND (bb.CodeFab IS NULL);

  UPDATE belterex.V_BOUCLES_BOVINES
  SET CodeFab = cc.CodeFab,
      CodeEspece = cc.CodeEspece,
      TypPdt = cc.TypPdt,
      RepPdt1 = cc.RepPdt1
  FROM belterex.V_BOUCLES_BOVINES bb
  INNER JOIN belterex.REF_CC_BOVINS cc
  ON bb.NuCahCharg = cc.NuCahCharg
  WHERE ((bb.TypeBoucle='R1') Or (bb.TypeBoucle='R2'))
     AND (bb.CodeFab IS NULL)
     AND (bb.Electro IS NULL);

  UPDATE belterex.V_BOUCLES_BOVINES
  SET CodeFab = cc.CodeFab,
      CodeEspece = cc.CodeEspece,
      TypPdt = cc.TypPdt,
      RepPdt2 = cc.RepPdt2
  FROM belterex.V_BOUCLES_BOVINES bb
  INNER JOIN belterex.REF_CC_BOVINS cc
  ON bb.NuCahCharg = cc.NuCahCharg
  WHERE (bb.TypeBoucle='R2')
     AND (bb.CodeFab IS NULL)
     AND (bb.Electro IS NOT NULL);

  -- Recalcul des statistiques de tenue
  EXEC remote.stats_sp_recalc_TENUE_BOUCLES;

  -- Rechargement des Etats de Stock N98
  EXEC remote.stats_sp_Calcul_Etat_Stock_N98;

  -- Recherche des tranches libres
  DELETE FROM remote.stats_N98_TRANCHE_DISPONIBLE;

  DECLARE @Dept AS CHAR(2);
  DECLARE @DebutTranche AS CHAR(10);
  DECLARE @FinTranche AS CHAR(10);
  DECLARE CurseurTr CURSOR FOR
    SELECT Departement, DebutTranche, FinTranche
    FROM remote.ref_N98_TRANCHES_ACTIVES;

  OPEN CurseurTr;
  FETCH NEXT FROM CurseurTr INTO @Dept, @DebutTranche, @FinTranche
  WHILE @@FETCH_STATUS = 0
  BEGIN

    EXEC remote.ipg_sp_ChercheTrancheN98Disponible @DebTrancheN98=@DebutTranche, @FinTrancheN98=@FinTranche, @Departement=@Dept;

    FETCH NEXT FROM CurseurTr INTO @Dept, @DebutTranche, @FinTranche;

  END
  CLOSE CurseurTr;
  DEALLOCATE CurseurTr;

END");

    // sp_SPGLAF_VS_MVT
    EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPGLAF_VS_MVT
AS
BEGIN

     /* ######################################## */
     /* Age à l'entrée et à la sortie */
     SET NOCOUNT ON;

     UPDATE belterex.MVT
     SET AgeEntree = DATEDIFF(day, TDNais, TDentree);

     UPDATE belterex.MVT
     SET AgeSortie = DATEDIFF(day, TDNais, TDsortie)
     WHERE TDsortie IS NOT NULL;

     SET NOCOUNT OFF;


     /* ######################################## */
     /* Date de premier vêlage */
     SET NOCOUNT ON;

     /* Création d'une table temporaire des premiers vêlages */
     SELECT mere.CpBovin,
            mere.NumBovin,
            MIN(veau.DtNaissance) AS min_DANAIS,
            MIN(fgest.DtFinGestation) AS min_DAFIGE,
            CONVERT(date, NULL) AS DatePremVelage
    INTO #DtPremVel
    FROM belterex.FG fgest
    RIGHT JOIN (belterex.BOV AS mere
    LEFT JOIN BELTEREX.BOV AS veau
    ON ((mere.NumBovin = veau.NumMere) AND (mere.CpBovin = veau.CpMere)))
    ON ((fgest.NumMere = mere.NumBovin) AND (fgest.CpMere = mere.CpBovin))
    WHERE ((mere.Sexe='F'))
    GROUP BY mere.NumBovin, mere.CpBovin;

    /* Recherche et stockage de la date minimum de vêlage */
    UPDATE #DtPremVel
    SET DatePremVelage = min_DAFIGE
    WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)>=0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));

    UPDATE #DtPremVel
    SET DatePremVelage = min_DANAIS
    WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)<0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));

    UPDATE #DtPremVel
    SET DatePremVelage = min_DANAIS
    WHERE ((min_DANAIS is not NULL) AND (min_DAFIGE is NULL));

    UPDATE #DtPremVel
    SET DatePremVelage = min_DAFIGE
    WHERE ((min_DANAIS is NULL) AND (min_DAFIGE is not NULL));


    /* Suppression des lignes sans date minimum de vêlage */
    DELETE FROM #DtPremVel
    WHERE (DatePremVelage is null);

    /* Mise à jour de MVT.DatePremVelage */
    UPDATE belterex.MVT
    SET DtPremVelage = dpv.DatePremVelage
    FROM belterex.MVT mv
    INNER JOIN #DtPremVel dpv
    ON ((mv.Bovin = dpv.NumBovin) AND (mv.CpBovin = dpv.CpBovin));

    SET NOCOUNT OFF;


    /* ######################################## */
    /* Stat Notifs */

    EXEC remote.stats_sp_recalc_stat_NOTIF_MVT;


    /* ######################################## */
    /* Stat stock N98 */

    EXEC remote.stats_sp_Calcul_Etat_Stock_N98;


    /* ######################################## */
    /* Stat taureaux potentiels */

    EXEC remote.ipg_sp_Reload_TAUREAUX_POTENTIELS;


    /* ######################################## */
    /* Stat effectifs */

    EXEC remote.stats_sp_Load_BOVINS_DETAIL_EFFECTIF;
    EXEC remote.STATS_sp_Load_BOVINS_EFFECTIF_MOIS;


END");

    // sp_SPTBAF_BOV_ANRG
    EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBAF_BOV_ANRG
AS
BEGIN

  UPDATE belterex.BOV
  SET DernRefGen=NULL,
      DernDateRefGen=NULL;

  -- Rempli la dernière référence génétique sur BOV si connue
  UPDATE b
  SET b.DernRefGen = a.NumRefGen,
      b.DernDateRefGen = a.DtRefGen
  FROM  ((SELECT CpBovin,
                 Bovin,
                 Max(DtRefGen) AS MaxDtRefGen
          FROM remote.belterex_V_ANRG
          GROUP BY CpBovin, Bovin
          HAVING Max(DtRefGen) Is Not Null
         ) AS MaxANRG
  INNER JOIN remote.belterex_V_ANRG a ON (MaxANRG.CpBovin = a.CpBovin) AND (MaxANRG.Bovin = a.Bovin) AND (MaxANRG.MaxDtRefGen = a.DtRefGen))
  INNER JOIN belterex.BOV b ON (MaxANRG.Bovin = b.NumBovin) AND (MaxANRG.CpBovin = b.CpBovin);

  -- Recharge la liste des taureaux potentiels
  EXEC remote.ipg_sp_Reload_TAUREAUX_POTENTIELS

END");

    // sp_SPTBAF_BOVIDE_ANRG
    EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBAF_BOVIDE_ANRG
AS
BEGIN

  UPDATE belterex.BOVIDE
  SET DernRefGen=NULL,
      DernDateRefGen=NULL;

  -- Rempli la dernière référence génétique sur BOVIDE si connue
  UPDATE b
  SET b.DernRefGen = a.NumRefGen,
      b.DernDateRefGen = a.DtRefGen
  FROM  ((SELECT CpBovin,
                 Bovin,
                 Max(DtRefGen) AS MaxDeDtRefGen
          FROM remote.belterex_V_ANRG
          GROUP BY CpBovin, Bovin
          HAVING Max(DtRefGen) Is Not Null
         ) AS MaxANRG
  INNER JOIN remote.belterex_V_ANRG a ON (MaxANRG.CpBovin = a.CpBovin) AND (MaxANRG.Bovin = a.Bovin) AND (MaxANRG.MaxDeDtRefGen = a.DtRefGen))
  INNER JOIN belterex.BOVIDE b ON (MaxANRG.Bovin = b.NUNATI) AND (MaxANRG.CpBovin = b.COPAIP);

  -- Recharge la liste des taureaux potentiels
  EXEC remote.ipg_sp_Reload_TAUREAUX_POTENTIELS

END");
  }
}
