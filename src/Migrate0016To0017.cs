/*
 * Upgrades the RendaTo database by one schema step. The constructor binds the updater to that
 * database, and FillSqlCommands queues a synonym followed by three ALTER PROCEDURE texts, one from
 * each Maj_ method. Two of the rewritten procedures derive a first calving date for each female
 * from her earliest calf birth and her earliest gestation end. The third fills in ear tag product
 * references and reloads tag statistics and free N98 number ranges.
 */
using System;
using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Upgrade step that moves the RendaTo database schema from version 16 to version 17.
/// </summary>
internal class Migrate0016To0017 : BaseSqlServerDapperUpdater
{
  /// <summary>
  /// The service provider goes to the base class unchanged; the target database is fixed here to
  /// RendaTo rather than chosen by the caller.
  /// </summary>
  public Migrate0016To0017(IServiceProvider serviceProvider)
    : base(LordarenDatabases.RendaTo, serviceProvider)
  {
  }

  /// <summary>
  /// The method only builds the work list: each step hands SQL text to an Enqueue call, so the
  /// order of the calls below is the order of the queue.
  /// </summary>
  protected override void FillSqlCommands()
  {
    // BOFIGE table synonym
    string cpbDatabaseName = DBStore.DatabaseName(LordarenDatabases.BelterexCpb);
    // Every procedure below names objects through the remote schema, so this synonym must be
    // queued before them. For example, remote.belterex_BOFIGE resolves into the companion database
    // named by BelterexCpb.
    EnqueueCreateSynonym("remote", cpbDatabaseName, "belterex", "BOFIGE");

    // Rewrites the procedure for the movement table. It computes ages, then first calving dates,
    // then runs the remote statistics reloads.
    Maj_sp_SPGLAF_VS_MVT();
    // Applies the same first calving rule to BOVIDE, keyed on COPAIP and NUNATI.
    Maj_sp_SPGLAF_BOVIDE_FG_DtPremVelage();
    // Queued last; it writes SKB, V_BOUCLES_BOVINES and remote tables rather than calving dates.
    Maj_sp_SPGLAF_StatBoucles();
  }

  /// <summary>
  /// Ages are whole days from birth. AgeSortie is only written when an exit date exists, so rows
  /// still present keep their previous value.
  /// </summary>
  private void Maj_sp_SPGLAF_VS_MVT()
  {
    // CONVERT(date, NULL) gives the SELECT INTO column a date type so later UPDATEs can store into
    // it. The RIGHT and LEFT joins keep females with no calves or no gestation records. When both
    // minima exist, the earlier one wins: a gestation end at day 10 and a calf birth at day 12
    // give a difference of at least zero, so day 10 is kept. Females with neither date are deleted
    // from #DtPremVel, so their MVT.DtPremVelage is left as it was rather than set to NULL.
    EnqueueWithInfo(@"ALTER PROCEDURE belterex.sp_SPGLAF_VS_MVT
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
    FROM remote.belterex_FG fgest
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
  }

  /// <summary>
  /// Same four-case rule as the MVT version, except that females are SEXBOV '2', calves are matched
  /// through NUMEIP and COPAMI, and no statistics procedures run afterwards.
  /// </summary>
  private void Maj_sp_SPGLAF_BOVIDE_FG_DtPremVelage()
  {
    // Second procedure rewrite. The working table is a permanent table in the belterex schema, not
    // a #temp table, so it is dropped up front if present and dropped again at the end. Two
    // concurrent runs would share it.
    EnqueueWithInfo(@"ALTER PROCEDURE belterex.sp_SPGLAF_BOVIDE_FG_DtPremVelage
AS
BEGIN

  SET NOCOUNT ON;

  -- Suppression de la table temporaire si jamais elle existe
  IF EXISTS (SELECT name FROM sysobjects
         WHERE name = 'tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1' AND type = 'U')
  DROP TABLE belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1;

  /* Création d'une table temporaire des premiers vêlages */
  SELECT MERE.COPAIP,
         MERE.NUNATI,
         MIN(VEAU.DANAIS) AS min_DANAIS,
         MIN(fg.DAFIGE) AS min_DAFIGE,
         CONVERT(date, NULL) AS DatePremVelage
  INTO belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  FROM remote.belterex_BOFIGE AS fg RIGHT JOIN (belterex.BOVIDE AS MERE LEFT JOIN BELTEREX.BOVIDE AS VEAU ON ((MERE.NUNATI = VEAU.NUMEIP) AND (MERE.COPAIP = VEAU.COPAMI))) ON ((fg.NUNATI = MERE.NUNATI) AND (fg.COPAIP = MERE.COPAIP)) WHERE ((MERE.SEXBOV='2')) GROUP BY MERE.NUNATI, MERE.COPAIP;

  /* Recherche et stockage de la date minimum de vêlage */
  UPDATE belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DAFIGE
  WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)>=0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));

  UPDATE belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DANAIS
  WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)<0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));

  UPDATE belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DANAIS
  WHERE ((min_DANAIS is not NULL) AND (min_DAFIGE is NULL));

  UPDATE belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DAFIGE
  WHERE ((min_DANAIS is NULL) AND (min_DAFIGE is not NULL));

  /* Suppression des lignes sans date minimum de vêlage */
  DELETE FROM belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  WHERE (DatePremVelage is null);

  SET NOCOUNT OFF;

  /* Mise à jour de BOVIDE.DatePremVelage */
  UPDATE belterex.BOVIDE
  SET belterex.BOVIDE.DatePremVelage = rq.DatePremVelage
  FROM belterex.BOVIDE INNER JOIN belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1 as rq ON ((belterex.BOVIDE.NUNATI = rq.NUNATI) AND (belterex.BOVIDE.COPAIP = rq.COPAIP));

  SET NOCOUNT ON;

  /* Effacement de la table temporaire */
  DROP TABLE belterex.tmp_sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1;

  SET NOCOUNT OFF;

END");
  }

  /// <summary>
  /// Works in three phases: it copies the manufacturer order number onto SKB, fills missing product
  /// references on bovine tags, and then reloads statistics and the free N98 ranges.
  /// </summary>
  private void Maj_sp_SPGLAF_StatBoucles()
  {
    // Every reference update requires CodeFab IS NULL, so tags that already have a code are never
    // overwritten. N98 and N10 tags receive both RepPdt1 and RepPdt2. R1 and R2 tags without
    // Electro receive RepPdt1 only, and R2 tags with Electro receive RepPdt2 only.
    // ipg_N98_TRANCHE_DISPONIBLE is emptied first and then refilled by calling the search
    // procedure once for each active range, passing its department, start and end. An empty
    // ref_N98_TRANCHES_ACTIVES therefore leaves that table empty. The cursor is closed and
    // deallocated after the loop so the next run can declare it again.
    EnqueueWithInfo(@"ALTER PROCEDURE belterex.sp_SPGLAF_StatBoucles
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
  INNER JOIN remote.ref_TYPE_CC_BOVINS cc
  ON bb.NuCahCharg = cc.NuCahCharg
  WHERE ((bb.TypeBoucle='N98') Or (bb.TypeBoucle='N10'))
     AND (bb.CodeFab IS NULL);

  UPDATE belterex.V_BOUCLES_BOVINES
  SET CodeFab = cc.CodeFab,
      CodeEspece = cc.CodeEspece,
      TypPdt = cc.TypPdt,
      RepPdt1 = cc.RepPdt1
  FROM belterex.V_BOUCLES_BOVINES bb
  INNER JOIN remote.ref_TYPE_CC_BOVINS cc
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
  INNER JOIN remote.ref_TYPE_CC_BOVINS cc
  ON bb.NuCahCharg = cc.NuCahCharg
  WHERE (bb.TypeBoucle='R2')
     AND (bb.CodeFab IS NULL)
     AND (bb.Electro IS NOT NULL);

  -- Recalcul des statistiques de tenue
  EXEC remote.stats_sp_recalc_TENUE_BOUCLES;

  -- Rechargement des Etats de Stock N98
  EXEC remote.stats_sp_Calcul_Etat_Stock_N98;

  -- Recherche des tranches libres
  DELETE FROM remote.ipg_N98_TRANCHE_DISPONIBLE;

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
  }
}
