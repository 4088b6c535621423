/*
 * Builds the queue of SQL commands that takes the RendaTo database from schema 0017 to 0018.
 * FillSqlCommands enqueues a drop of belterex.sp_SPTBAF_VS_MVT first, then two ALTER PROCEDURE
 * scripts. sp_SPTBCH_VS_MVT turns text dates into date values, derives ages, declaration delays
 * and week and month labels, and inserts one row into belterex.MVT. sp_SPGLAF_VS_MVT writes each
 * cow's first calving date into MVT.DtPremVelage and then calls five remote statistics procedures.
 * The methods here only enqueue SQL text and run none of it themselves.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Moves the RendaTo database from schema 0017 to 0018 by dropping one movement procedure and
/// rewriting two others.
/// </summary>
internal class Migrate0017To0018 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// The base is given the RendaTo database, a shrink after the update and 30 * 60 = 1800, which
    /// reads as a timeout of thirty minutes in seconds.
    /// </summary>
    public Migrate0017To0018(IServiceProvider serviceProvider)
        : base(LordarenDatabases.RendaTo, serviceProvider, SqlServerUpdaterShrinkMode.After, 30 * 60) { }

    /// <summary>
    /// The drop is enqueued before the two scripts. ALTER PROCEDURE fails when the procedure
    /// doesn't exist, so these scripts can only redefine procedures that are already in the
    /// database, never create them.
    /// </summary>
    protected override void FillSqlCommands()
    {
        // The checkExists flag is set on this drop, and nothing in this migration recreates
        // sp_SPTBAF_VS_MVT.
        EnqueueDropProcedure("belterex", "sp_SPTBAF_VS_MVT", checkExists: true);

        // Each call adds a single ALTER PROCEDURE script, and the scripts go onto the queue in
        // this order.
        Maj_sp_SPTBCH_VS_MVT();
        Maj_sp_SPGLAF_VS_MVT();
    }

    /// <summary>
    /// Each T... text date is converted with style 102 (yyyy.mm.dd); a NULL text gives a NULL date,
    /// and each derived value is then NULL too. Ages and delays are day counts from DATEDIFF, so a
    /// birth 30 days before entry gives AgeEntree 30. Week labels are YEAR-WW: with DATEFIRST 1,
    /// numbering starts at 01 on 1 January and steps up each Monday, so the first Monday after 1
    /// January opens week 02. Month labels are YEAR-MM, zero-padded by FORMAT '00'. The INSERT
    /// pairs columns with values by position, so both lists must keep the same order.
    /// </summary>
    private void Maj_sp_SPTBCH_VS_MVT()
        => EnqueueWithInfo($@"ALTER PROCEDURE belterex.sp_SPTBCH_VS_MVT
       @CpBovin char(2),
       @Bovin varchar(12),
       @CpCheptel char(2),
       @Cheptel char(8),
       @Race char(2),
       @Sexe char(1),
       @TDNais varchar(10),
       @TDentree varchar(10),
       @FouMvtInt int,
       @FouMvtSor int,
       @TDatMvtSor varchar(10),
       @TDatMvtInt varchar(10),
       @CauseE char(1),
       @TDsortie varchar(10),
       @CauseS varchar(1),
       @NumTrav varchar(4),
       @TDNotEnt varchar(10),
       @TDNotSor varchar(10),
       @CoordVend varchar(60),
       @CpVend varchar(2),
       @NumVend varchar(12),
       @CoordAch varchar(60),
       @CpAch varchar(2),
       @NumAch varchar(12)
AS
BEGIN

	/* Définition du lundi comme le premier jour de la semaine */
	SET DATEFIRST 1;

	/* Déclaration des variables de dates */
	DECLARE @DtNais AS date;
	DECLARE @DtEntree AS date;
	DECLARE @DtSortie AS date;
	DECLARE @DtSaisieEntree AS date;
	DECLARE @DtSaisieSortie AS date;
	DECLARE @DtNotEntree AS date;
	DECLARE @DtNotSortie AS date;

	/* Transformation des dates */
	SET @DtNais=CONVERT(date, @TDNais, 102);
	SET @DtEntree=CONVERT(date, @TDentree, 102);
	SET @DtSortie=CONVERT(date, @TDsortie, 102);
	SET @DtSaisieEntree=CONVERT(date, @TDatMvtInt, 102);
	SET @DtSaisieSortie=CONVERT(date, @TDatMvtSor, 102);
	SET @DtNotEntree=CONVERT(date, @TDNotEnt, 102);
	SET @DtNotSortie=CONVERT(date, @TDNotSor, 102);

	/* Déclaration des variables calculées */
	DECLARE @Semaine_SaisiEntr AS varchar(7);
    DECLARE @Semaine_SaisiSort AS varchar(7);
    DECLARE @Mois_SaisiEntr AS varchar(7);
    DECLARE @Mois_SaisiSort AS varchar(7);
    DECLARE @Mois_ReelEntr AS varchar(7);
    DECLARE @Mois_ReelSort AS varchar(7);
    DECLARE @Delai_Entr AS int;
    DECLARE @Delai_Sort AS int;
    DECLARE @AgeEntree AS int;
    DECLARE @AgeSortie AS int;

	/* Calcul des âges */
	SET @AgeEntree = DATEDIFF(day,@DtNais,@DtEntree);

	IF (@DtSortie IS NULL) SET @AgeSortie=NULL
	ELSE SET @AgeSortie = DATEDIFF(day,@DtNais,@DtSortie);

	/* Calcul des délais de déclaration */
	IF (@DtNotEntree IS NULL) SET @Delai_Entr=NULL
	ELSE SET @Delai_Entr = DATEDIFF(day,@DtEntree,@DtNotEntree);

	IF (@DtNotSortie IS NULL) SET @Delai_Sort=NULL
	ELSE SET @Delai_Sort = DATEDIFF(day,@DtSortie,@DtNotSortie);

	/* Calcul des semaines de saisie */
	IF (@DtSaisieEntree IS NULL) SET @Semaine_SaisiEntr=NULL
	ELSE SET @Semaine_SaisiEntr = CONCAT(YEAR(@DtSaisieEntree),'-',FORMAT(DATEPART(wk, @DtSaisieEntree),'00'));

	IF (@DtSaisieSortie IS NULL) SET @Semaine_SaisiSort=NULL
	ELSE SET @Semaine_SaisiSort = CONCAT(YEAR(@DtSaisieSortie),'-',FORMAT(DATEPART(wk, @DtSaisieSortie),'00'));

	/* Calcul des mois de saisie */
	IF (@DtSaisieEntree IS NULL) SET @Mois_SaisiEntr=NULL
	ELSE SET @Mois_SaisiEntr = CONCAT(YEAR(@DtSaisieEntree),'-',FORMAT(MONTH(@DtSaisieEntree),'00'));

	IF (@DtSaisieSortie IS NULL) SET @Mois_SaisiSort=NULL
	ELSE SET @Mois_SaisiSort = CONCAT(YEAR(@DtSaisieSortie),'-',FORMAT(MONTH(@DtSaisieSortie),'00'));

	/* Calcul des mois réels de sortie */
	IF (@DtEntree IS NULL) SET @Mois_ReelEntr=NULL
	ELSE SET @Mois_ReelEntr = CONCAT(YEAR(@DtEntree),'-',FORMAT(MONTH(@DtEntree),'00'));

	IF (@DtSortie IS NULL) SET @Mois_ReelSort=NULL
	ELSE SET @Mois_ReelSort = CONCAT(YEAR(@DtSortie),'-',FORMAT(MONTH(@DtSortie),'00'));

	/* Insertion de l'enregistrement dans la table */
    INSERT INTO belterex.MVT
         (CpBovin,
          Bovin,
          CpCheptel,
          Cheptel,
          Race,
          Sexe,
          TDNais,
          TDentree,
          FouMvtInt,
          FouMvtSor,
          TDatMvtSor,
          TDatMvtInt,
          CauseE,
          TDsortie,
          CauseS,
          NumTrav,
          TDNotEnt,
          TDNotSor,
          CoordVend,
          CpVend,
          NumVend,
          CoordAch,
   CpAch,
          NumAch,
          Delai_Entr,
          Semaine_SaisiEntr,
          Mois_SaisiEntr,
          Delai_Sort,
          Semaine_SaisiSort,
          Mois_SaisiSort,
          Mois_ReelSort,
          Mois_ReelEntr,
          AgeEntree,
          AgeSortie)
    VALUES
         (@CpBovin,
          @Bovin,
          @CpCheptel,
          @Cheptel,
          @Race,
          @Sexe,
          @DtNais,
          @DtEntree,
          @FouMvtInt,
          @FouMvtSor,
          @DtSaisieSortie,
          @DtSaisieEntree,
          @CauseE,
          @DtSortie,
          @CauseS,
          @NumTrav,
          @DtNotEntree,
          @DtNotSortie,
          @CoordVend,
          @CpVend,
          @NumVend,
          @CoordAch,
          @CpAch,
          @NumAch,
          @Delai_Entr,
          @Semaine_SaisiEntr,
          @Mois_SaisiEntr,
          @Delai_Sort,
          @Semaine_SaisiSort,
          @Mois_SaisiSort,
          @Mois_ReelSort,
          @Mois_ReelEntr,
          @AgeEntree,
          @AgeSortie);

END");

    /// <summary>
    /// For each female in BOV, this takes the earliest birth date of calves whose NumMere/CpMere
    /// point at her and the earliest DtFinGestation in remote.belterex_FG. The joins multiply
    /// calves by gestation rows, but MIN is unaffected. The four UPDATEs cover separate cases. When
    /// both dates exist, the earlier wins and a tie goes to the gestation end: a DAFIGE two days
    /// before DANAIS gives DATEDIFF 2880 minutes, which is &gt;= 0, so DAFIGE is kept. Otherwise
    /// the one present is used. Rows with neither date are deleted, and the rest set
    /// MVT.DtPremVelage by matching Bovin and CpBovin.
    /// </summary>
    private void Maj_sp_SPGLAF_VS_MVT()
        => EnqueueWithInfo($@"ALTER PROCEDURE belterex.sp_SPGLAF_VS_MVT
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

    EXEC remote.stats_sp_Load_BOVINS_DETAIL_EFFECTIF;
    EXEC remote.STATS_sp_Load_BOVINS_EFFECTIF_MOIS;

END");
}
