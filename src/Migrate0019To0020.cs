/*
 * Takes the RendaTo database from schema 0019 to 0020 by enqueueing a single ALTER PROCEDURE for
 * belterex.sp_SPGLAF_VS_MVT.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Moves the RendaTo database from schema 0019 to 0020 by rewriting sp_SPGLAF_VS_MVT once more.
/// </summary>
internal class Migrate0019To0020 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// The base receives the RendaTo database, shrink mode After, and 30 * 60 = 1800, the same
    /// values as the other migrations.
    /// </summary>
    public Migrate0019To0020(IServiceProvider serviceProvider)
        : base(LordarenDatabases.RendaTo, serviceProvider, SqlServerUpdaterShrinkMode.After, 30 * 60) { }

    protected override void FillSqlCommands()
    {
        // The first-calving step works per female: it keeps the earlier of her first calf birth
        // and her first gestation end, gives ties to the gestation end, drops rows with neither
        // date, and writes the result to MVT.DtPremVelage. In this definition, the two effectif
        // loads sit behind -- line comments inside the SQL text. After the update, only the
        // notification, N98 stock and potential-bull procedures are executed.
        EnqueueWithInfo($@"ALTER PROCEDURE belterex.sp_SPGLAF_VS_MVT
AS
BEGIN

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

    --EXEC remote.stats_sp_Load_BOVINS_DETAIL_EFFECTIF;
    --EXEC remote.STATS_sp_Load_BOVINS_EFFECTIF_MOIS;

END");
    }
}
