/*
 * Builds the RendaTo migration from schema 1 to schema 2: a synonym into the BelterexCpb database,
 * the belterex.BOV cattle identity table with its indexes, descriptions and two stored procedures,
 * a bulk copy of existing rows from EdeOld, and the V_VELAGES calving view. FillSqlCommands runs
 * the three Create_ steps in a fixed order, and each step hands its SQL or copy parameters to the
 * base class's Enqueue methods. The synonym comes first because the first-calving procedure reads
 * remote.belterex_FG. Within Create_BOV, the table is created before its indexes, descriptions,
 * procedures and the bulk copy that fills it.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;
using System;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Migration whose base constructor binds it to the RendaTo database and whose FillSqlCommands
    /// override supplies the statements to run there.
    /// </summary>
    internal class Migrate0001To0002 : BaseSqlServerDapperUpdater
    {
        #region Constructeurs

        /// <summary>
        /// The serviceProvider is passed to the base class unchanged, and RendaTo names the
        /// database that receives every statement this class enqueues.
        /// </summary>
        public Migrate0001To0002(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
            // This migration needs the BelterexCpb database at version 2 or later, because the
            // synonym and the calving procedure read from it.
            AddNeighborDbRequirement(LordarenDatabases.BelterexCpb, 2);
        }

        #endregion Constructeurs

        #region Méthodes

        /// <summary>
        /// The order matters for readability and dependency: Create_Remotes sets up the synonym the
        /// BOV procedures read, Create_BOV creates and fills the table, and Create_Views comes last
        /// because its schema-bound view needs belterex.BOV to exist.
        /// </summary>
        protected override void FillSqlCommands()
        {
            Create_Remotes();
            Create_BOV();
            Create_Views();
        }

        private void Create_Remotes()
        {
            string cpbDbName = DBStore.DatabaseName(LordarenDatabases.BelterexCpb);

            // Creates the "remote" synonym so that remote.belterex_FG resolves to FG in the
            // BelterexCpb database. The database name is looked up at run time, so the SQL does not
            // hard-code it.
            EnqueueCreateSynonym("remote", cpbDbName, "belterex", "FG");
        }

        private void Create_BOV()
        {
            // The primary key is the country code plus the national number (CpBovin, NumBovin), so
            // the same number may appear once per country. Only DtNaissance, CpBovin, NumBovin and
            // Sexe are NOT NULL; every parentage, breed and calving field may be missing.
            EnqueueWithInfo("CREATE TABLE belterex.BOV (" + Environment.NewLine +
"  Race char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  DtNaissance date NOT NULL," + Environment.NewLine +
"  Nom varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  CpNaisseur char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  NumNaisseur varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  CpMere char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  NumMere varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  CpBovin char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
"  NumBovin varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
"  NumTravail varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  Sexe char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
"  TypeRacial char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  TypeRacialMere char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  TypeRacialPere char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  DatePremVelage date NULL," + Environment.NewLine +
"  DernRefGen varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  DernDateRefGen date NULL," + Environment.NewLine +
"  DatePremVelageBdni date NULL," + Environment.NewLine +
"  TemoinPere varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  CpPere varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  NumPere varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
"  CONSTRAINT BOV_pk PRIMARY KEY CLUSTERED (CpBovin, NumBovin)" + Environment.NewLine +
"    WITH (" + Environment.NewLine +
"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
")" + Environment.NewLine +
"ON [PRIMARY]");

            // Each index covers a lookup the procedures and view perform: mother pairs (BOV_idx4)
            // for calf-to-mother joins, sire and breeder pairs, birth and first-calving dates, and
            // the sex filter used when selecting females.
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx", "DtNaissance");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx2", "CpNaisseur, NumNaisseur");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx3", "DatePremVelage");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx4", "CpMere, NumMere");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx5", "Sexe");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx6", "TypeRacial");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx7", "DernRefGen, DernDateRefGen");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx8", "TemoinPere");
            EnqueueCreateIndex("belterex", "BOV", "BOV_idx9", "CpPere, NumPere");

            // These descriptions are stored as metadata on the table and its columns and are
            // written in French to match the column names.
            EnqueueAddTableDescription("belterex", "BOV", "Table des identités des bovins.");
            EnqueueAddColumnDescription("belterex", "BOV", "Race", "Race de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "DtNaissance", "Date de naissance de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "Nom", "Nom de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "CpNaisseur", "Code pays du cheptel naisseur.");
            EnqueueAddColumnDescription("belterex", "BOV", "NumNaisseur", "Numéro du cheptel naisseur.");
            EnqueueAddColumnDescription("belterex", "BOV", "CpMere", "Code pays de la mère.");
            EnqueueAddColumnDescription("belterex", "BOV", "NumMere", "Numéro de la mère.");
            EnqueueAddColumnDescription("belterex", "BOV", "CpBovin", "Code pays de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "NumBovin", "Numéro national de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "NumTravail", "Numéro de travail de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "Sexe", "Sexe de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "TypeRacial", "Type racial de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOV", "TypeRacialMere", "Type racial de la mère.");
            EnqueueAddColumnDescription("belterex", "BOV", "TypeRacialPere", "Type racial du père.");
            EnqueueAddColumnDescription("belterex", "BOV", "DatePremVelage", "Date de premier vêlage.");
            EnqueueAddColumnDescription("belterex", "BOV", "DernRefGen", "Dernière référence génétique.");
            EnqueueAddColumnDescription("belterex", "BOV", "DernDateRefGen", "Date de dernière référence génétique.");
            EnqueueAddColumnDescription("belterex", "BOV", "DatePremVelageBdni", "Date de premier vêlage BDNI.");
            EnqueueAddColumnDescription("belterex", "BOV", "TemoinPere", "Témoin du père.");
            EnqueueAddColumnDescription("belterex", "BOV", "CpPere", "Code pays du père.");
            EnqueueAddColumnDescription("belterex", "BOV", "NumPere", "Numéro du père.");

            // The insert-only loader takes dates as text and converts them with style 102
            // (yyyy.mm.dd), so '2015.03.21' becomes 2015-03-21. Sexe NULL becomes '?', '1' becomes
            // 'M', '2' becomes 'F', and any other code is stored as given. A missing NumPere also
            // clears CpPere. An existing (CpBovin, NumBovin) row is left untouched, not updated.
            // @TDPremVel fills DatePremVelageBdni, while DatePremVelage, DernRefGen and
            // DernDateRefGen are not set here.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_BOV" + Environment.NewLine +
"     @Race char(2)," + Environment.NewLine +
"     @TDNais varchar(10)," + Environment.NewLine +
"     @Nom varchar(10)," + Environment.NewLine +
"     @CPNaisseur char(2)," + Environment.NewLine +
"     @Naisseur varchar(12)," + Environment.NewLine +
"     @CpMere char(2)," + Environment.NewLine +
"     @NumMere varchar(12)," + Environment.NewLine +
"     @CpBovin char(2)," + Environment.NewLine +
"     @Bovin varchar(12)," + Environment.NewLine +
"     @NumTrav varchar(4)," + Environment.NewLine +
"     @Sexe char(1)," + Environment.NewLine +
"     @TypRacBov char(2)," + Environment.NewLine +
"     @TypRacMer char(2)," + Environment.NewLine +
"     @TypRacPer char(2)," + Environment.NewLine +
"     @TDPremVel varchar(10)," + Environment.NewLine +
"     @TemoinPere varchar(1)," + Environment.NewLine +
"     @CpPere varchar(2)," + Environment.NewLine +
"     @NumPere varchar(12)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
Environment.NewLine +
"     -- Initialisation et formatage des données" + Environment.NewLine +
"     IF (@Sexe IS NULL) SET @Sexe='?';" + Environment.NewLine +
"     IF (@Sexe='1') SET @Sexe='M';" + Environment.NewLine +
"     IF (@Sexe='2') SET @Sexe='F';" + Environment.NewLine +
"     IF (@NumPere IS NULL) SET @CpPere=NULL;" + Environment.NewLine +
Environment.NewLine +
"     IF NOT EXISTS(SELECT * FROM belterex.BOV" + Environment.NewLine +
"                   WHERE NumBovin=@Bovin AND CpBovin=@CpBovin)" + Environment.NewLine +
"     BEGIN" + Environment.NewLine +
Environment.NewLine +
"       -- Requête d'insertion" + Environment.NewLine +
"       INSERT INTO belterex.BOV" + Environment.NewLine +
"         (Race," + Environment.NewLine +
"          DtNaissance," + Environment.NewLine +
"          Nom," + Environment.NewLine +
"          CpNaisseur," + Environment.NewLine +
"          NumNaisseur," + Environment.NewLine +
"          CpMere," + Environment.NewLine +
"          NumMere," + Environment.NewLine +
"          CpBovin," + Environment.NewLine +
"          NumBovin," + Environment.NewLine +
"          NumTravail," + Environment.NewLine +
"          Sexe," + Environment.NewLine +
"          TypeRacial," + Environment.NewLine +
"          TypeRacialMere," + Environment.NewLine +
"          TypeRacialPere," + Environment.NewLine +
"          DatePremVelageBdni," + Environment.NewLine +
"          TemoinPere," + Environment.NewLine +
"          CpPere," + Environment.NewLine +
"          NumPere" + Environment.NewLine +
"         )" + Environment.NewLine +
"       VALUES" + Environment.NewLine +
"         (@Race," + Environment.NewLine +
"          CONVERT(date, @TDNais, 102)," + Environment.NewLine +
"          @Nom," + Environment.NewLine +
"          @CPNaisseur," + Environment.NewLine +
"          @Naisseur," + Environment.NewLine +
"          @CpMere," + Environment.NewLine +
"          @NumMere," + Environment.NewLine +
"          @CpBovin," + Environment.NewLine +
"          @Bovin," + Environment.NewLine +
"          @NumTrav," + Environment.NewLine +
"          @Sexe," + Environment.NewLine +
"          @TypRacBov," + Environment.NewLine +
"          @TypRacMer," + Environment.NewLine +
"          @TypRacPer," + Environment.NewLine +
"          CONVERT(date, @TDPremVel, 102)," + Environment.NewLine +
"          @TemoinPere," + Environment.NewLine +
"          @CpPere," + Environment.NewLine +
"          @NumPere);" + Environment.NewLine +
Environment.NewLine +
"     END" + Environment.NewLine +
Environment.NewLine +
"END");

            // For every female, this computes the earliest calf birth date (Min_DANAIS) and the
            // earliest gestation end from remote.belterex_FG (Min_DAFIGE). It keeps the earlier of
            // the two, or whichever one exists. Example: DANAIS 2020-03-10 and DAFIGE 2020-03-05
            // give a DATEDIFF of +7200 minutes, which is >= 0, so 2020-03-05 wins. The RIGHT and
            // LEFT joins keep females with no gestation or no calves. Rows repeated by the join do
            // not affect MIN.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPGLAF_BOV_FG_DtPremVelage" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
Environment.NewLine +
"  SET NOCOUNT ON;" + Environment.NewLine +
Environment.NewLine +
"  /* Création d'une table temporaire des premiers vêlages */" + Environment.NewLine +
"  SELECT MERE.CpBovin," + Environment.NewLine +
"         MERE.NumBovin," + Environment.NewLine +
"         MIN(VEAU.DtNaissance) AS Min_DANAIS," + Environment.NewLine +
"         MIN(fgest.DtFinGestation) AS Min_DAFIGE," + Environment.NewLine +
"         CONVERT(date, NULL) AS DatePremVelage" + Environment.NewLine +
"  INTO #DtPremVel" + Environment.NewLine +
"  FROM remote.belterex_FG fgest" + Environment.NewLine +
"  RIGHT JOIN (belterex.BOV AS MERE" + Environment.NewLine +
"  LEFT JOIN BELTEREX.BOV AS VEAU" + Environment.NewLine +
"  ON ((MERE.NumBovin = VEAU.NumMere) AND (MERE.CpBovin = VEAU.CpMere)))" + Environment.NewLine +
"  ON ((fgest.NumMere = MERE.NumBovin) AND (fgest.CpMere = MERE.CpBovin))" + Environment.NewLine +
"  WHERE ((MERE.Sexe='F'))" + Environment.NewLine +
"  GROUP BY MERE.NumBovin, MERE.CpBovin;" + Environment.NewLine +
Environment.NewLine +
"  /* Recherche et stockage de la date minimum de vêlage */" + Environment.NewLine +
"  UPDATE #DtPremVel" + Environment.NewLine +
"  SET DatePremVelage = min_DAFIGE" + Environment.NewLine +
"  WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)>=0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));" + Environment.NewLine +
Environment.NewLine +
"  UPDATE #DtPremVel" + Environment.NewLine +
"  SET DatePremVelage = min_DANAIS" + Environment.NewLine +
"  WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)<0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));" + Environment.NewLine +
Environment.NewLine +
"  UPDATE #DtPremVel" + Environment.NewLine +
"  SET DatePremVelage = min_DANAIS" + Environment.NewLine +
"  WHERE ((min_DANAIS is not NULL) AND (min_DAFIGE is NULL));" + Environment.NewLine +
Environment.NewLine +
"  UPDATE #DtPremVel" + Environment.NewLine +
"  SET DatePremVelage = min_DAFIGE" + Environment.NewLine +
"  WHERE ((min_DANAIS is NULL) AND (min_DAFIGE is not NULL));" + Environment.NewLine +
Environment.NewLine +
"  /* Suppression des lignes sans date minimum de vêlage */" + Environment.NewLine +
"  DELETE FROM #DtPremVel" + Environment.NewLine +
"  WHERE (DatePremVelage is null);" + Environment.NewLine +
Environment.NewLine +
"  SET NOCOUNT OFF;" + Environment.NewLine +
Environment.NewLine +
"  /* Mise à jour de BOV.DatePremVelage */" + Environment.NewLine +
"  UPDATE belterex.BOV" + Environment.NewLine +
"  SET belterex.BOV.DatePremVelage = #DtPremVel.DatePremVelage" + Environment.NewLine +
"  FROM belterex.BOV" + Environment.NewLine +
"  INNER JOIN #DtPremVel" + Environment.NewLine +
"  ON ((belterex.BOV.NumBovin = #DtPremVel.NumBovin) AND (belterex.BOV.CpBovin = #DtPremVel.CpBovin));" + Environment.NewLine +
Environment.NewLine +
"END");

            // Copies every row of belterex.BOV from the EdeOld database into the new table, which
            // was just created and is therefore empty. SELECT * maps columns by position, so the
            // source table must keep the same column order as the CREATE TABLE above. TimeOut 0
            // removes the bulk copy time limit for large herds. The 10000 batch size bounds each
            // commit, and progress is reported at the same interval.
            SqlServerQueryBulkCopyParams command = new()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.BOV;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.BOV;",
                DestinationTableName = "belterex.BOV",
                BatchSize = 10000,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };

            // The copy is enqueued after the CREATE TABLE, indexes and procedures, so it fills a
            // table that already has its indexes.
            EnqueueBulkCopy(command);
        }

        private void Create_Views()
        {
            // The view gives, for each mother, birth date and breeding herd, the number of calves
            // (NbVeaux), so twins born the same day count as 2. The inner join drops calves whose
            // mother is not in BOV. The date test is strict, so calves born on 1 January 1998 are
            // excluded; '01/01/1998' reads as that date whether day or month comes first.
            // SCHEMABINDING requires the two-part belterex names and blocks changes to the
            // referenced BOV columns while the view exists.
            EnqueueWithInfo("CREATE VIEW belterex.V_VELAGES" + Environment.NewLine +
"WITH SCHEMABINDING" + Environment.NewLine +
"AS" + Environment.NewLine +
"SELECT vx.CpNaisseur AS CpCheptelNais," + Environment.NewLine +
"       vx.NumNaisseur AS NumCheptelNais," + Environment.NewLine +
"       vx.DtNaissance AS DtVelage," + Environment.NewLine +
"       bo.CpBovin AS CpMereIPG," + Environment.NewLine +
"       bo.NumBovin AS NumMereIPG," + Environment.NewLine +
"       Count(vx.NumBovin) AS NbVeaux" + Environment.NewLine +
"FROM belterex.BOV bo" + Environment.NewLine +
"INNER JOIN BELTEREX.BOV vx" + Environment.NewLine +
"ON ((bo.CpBovin = vx.CpMere) AND (bo.NumBovin = vx.NumMere))" + Environment.NewLine +
"WHERE (vx.DtNaissance>'01/01/1998')" + Environment.NewLine +
"GROUP BY vx.DtNaissance," + Environment.NewLine +
"         bo.CpBovin," + Environment.NewLine +
"         bo.NumBovin," + Environment.NewLine +
"         vx.CpNaisseur," + Environment.NewLine +
"         vx.NumNaisseur;");
        }
        #endregion Méthodes
    }
}
