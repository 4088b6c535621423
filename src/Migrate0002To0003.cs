/*
 * Moves the RendaTo database from schema 0002 to 0003 by queuing the SQL steps for one new cattle
 * table, belterex.BOVIDE. The base updater calls FillSqlCommands, which hands off to
 * Create_BOVIDE, and that method queues everything in a fixed order: the table, its indexes, its
 * table and column descriptions, two stored procedures, and a bulk copy of existing rows from the
 * EdeOld database. The queued steps share no state besides the base class queue. Their order
 * matters because each later step refers to the table created by the first one.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Moves the RendaTo database from schema version 0002 to 0003 by adding the cattle identity
    /// table and its data.
    /// </summary>
    internal class Migrate0002To0003 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// Passes LordarenDatabases.RendaTo to the base class, so every command queued below is
        /// meant for that database, while the bulk copy names its own source database separately.
        /// </summary>
        public Migrate0002To0003(IServiceProvider serviceProvider) : base(LordarenDatabases.RendaTo, serviceProvider)
        {
        }

        /// <summary>
        /// The only step queued for this version is building BOVIDE. Any further change for schema
        /// 0003 would be queued here, after Create_BOVIDE, so that it comes after the table exists.
        /// </summary>
        protected override void FillSqlCommands()
        {
            Create_BOVIDE();
        }

        /// <summary>
        /// Queues the table first, then the indexes, descriptions, procedures and data copy, all of
        /// which reference belterex.BOVIDE. Moving the bulk copy ahead of the CREATE TABLE would
        /// leave it with no destination table.
        /// </summary>
        private void Create_BOVIDE()
        {
            // The clustered primary key is (COPAIP, NUNATI). With IGNORE_DUP_KEY OFF, a second row
            // with the same country code and national number raises an error instead of being
            // skipped. Column order here also sets the ordinal order that a SELECT * source lines
            // up against.
            EnqueueWithInfo(
 @"CREATE TABLE belterex.BOVIDE (
  COPAIP char(2) COLLATE French_CI_AS NOT NULL,
  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL,
  CORABO char(2) COLLATE French_CI_AS NOT NULL,
  DANACV varchar(1) COLLATE French_CI_AS NULL,
  CODEST varchar(1) COLLATE French_CI_AS NULL,
  COORPC varchar(4) COLLATE French_CI_AS NULL,
  SEXBOV char(1) COLLATE French_CI_AS NOT NULL,
  NOBOVI varchar(10) COLLATE French_CI_AS NULL,
  DANAIS date NOT NULL,
  COPCNA varchar(2) COLLATE French_CI_AS NULL,
  NUCHNA varchar(12) COLLATE French_CI_AS NULL,
  PONAIS smallint NULL,
  DAPCNA date NULL,
  PRCHNA varchar(1) COLLATE French_CI_AS NULL,
  TYRAME varchar(2) COLLATE French_CI_AS NULL,
  TYRAPE varchar(2) COLLATE French_CI_AS NULL,
  TYRASU varchar(2) COLLATE French_CI_AS NULL,
  CONAIS varchar(1) COLLATE French_CI_AS NULL,
  NUTRAV varchar(4) COLLATE French_CI_AS NULL,
  TYPROD varchar(1) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  COPAMI varchar(2) COLLATE French_CI_AS NULL,
  NUMEIP varchar(12) COLLATE French_CI_AS NULL,
  COPAPI varchar(2) COLLATE French_CI_AS NULL,
  NUPEIP varchar(12) COLLATE French_CI_AS NULL,
  INDITE varchar(1) COLLATE French_CI_AS NULL,
  DatePremVelage date NULL,
  DernRefGen varchar(20) COLLATE French_CI_AS NULL,
  DernDateRefGen date NULL,
  CONSTRAINT BOVIDE_pk PRIMARY KEY CLUSTERED (COPAIP, NUNATI)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

            // COPAMI with NUMEIP is the pair that the first-calving procedure below uses to find
            // each mother's calves (VEAU.COPAMI, VEAU.NUMEIP), so this index serves that join.
            EnqueueCreateIndex("belterex", "BOVIDE", "BOVIDE_idx", "COPAMI, NUMEIP");
            EnqueueCreateIndex("belterex", "BOVIDE", "BOVIDE_idx2", "COPAPI, NUMEIP");
            EnqueueCreateIndex("belterex", "BOVIDE", "BOVIDE_idx3", "SEXBOV");
            EnqueueCreateIndex("belterex", "BOVIDE", "BOVIDE_idx4", "DANAIS");
            EnqueueCreateIndex("belterex", "BOVIDE", "BOVIDE_idx5", "DatePremVelage");
            EnqueueCreateIndex("belterex", "BOVIDE", "BOVIDE_idx6", "DernRefGen, DernDateRefGen");

            // Table and column descriptions are attached after the CREATE TABLE because they need
            // the table and each named column to already exist.
            EnqueueAddTableDescription("belterex", "BOVIDE", "Table SIG des identités des bovins.");

            EnqueueAddColumnDescription("belterex", "BOVIDE", "COPAIP", "Code pays de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "NUNATI", "Numéro national de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "CORABO", "Code race de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DANACV", "N/A");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "CODEST", "N/A");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "COORPC", "Code organisme de prise en charge nationale.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "SEXBOV", "Sexe de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "NOBOVI", "Nom de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DANAIS", "Date de naissance de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "COPCNA", "Code pays du cheptel naisseur.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "NUCHNA", "Numéro du cheptel naisseur.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "PONAIS", "Poids de naissance.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DAPCNA", "Date de prise en charge nationale.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "PRCHNA", "Code de prise en charge nationale.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "TYRAME", "Type racial de la mère.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "TYRAPE", "Type racial du père.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "TYRASU", "Type racial du sujet.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "CONAIS", "Condition de naissance de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "NUTRAV", "Numéro de travail de l'animal.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "TYPROD", "Type production.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DCRE", "Date de création SIG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DMAJ", "Date de mise à jour SIG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "COOC", "Code Organisme Collecteur SIG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "COSI", "Code Site SIG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "COSU", "Code de suppression SIG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "COPAMI", "Code pays de la mère IPG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "NUMEIP", "Numéro de la mère IPG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "COPAPI", "Code pays du père IPG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "NUPEIP", "Numéro du père IPG.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "INDITE", "Indicateur TE.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DatePremVelage", "Date de premier vêlage.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DernRefGen", "Dernière référence génétique.");
            EnqueueAddColumnDescription("belterex", "BOVIDE", "DernDateRefGen", "Date de dernière référence génétique.");

            // Inserts one row and fills 30 columns. DatePremVelage, DernRefGen and DernDateRefGen
            // are left out, so they start NULL. RTRIM strips trailing spaces from NUNATI, NUMEIP
            // and NUPEIP, so a value like '123   ' is stored as '123' and later key joins compare
            // equal. DCRE and DMAJ are cast to datetime2(0), which keeps no fractional seconds.
            // DANAIS arrives as datetime and is stored in a date column, which keeps only the day.
            EnqueueWithInfo(
 @"CREATE PROCEDURE belterex.sp_SPTBCH_X_BOVIDE_67
       @COPAIP char(2),
       @NUNATI varchar(12),
       @CORABO char(2),
       @DANACV varchar(1),
       @CODEST varchar(1),
       @COORPC varchar(4),
       @SEXBOV char(1),
       @NOBOVI varchar(10),
       @DANAIS datetime,
       @COPCNA varchar(2),
       @NUCHNA varchar(12),
       @PONAIS smallint,
       @DAPCNA datetime,
       @PRCHNA varchar(1),
       @TYRAME varchar(2),
       @TYRAPE varchar(2),
       @TYRASU varchar(2),
       @CONAIS varchar(1),
       @NUTRAV varchar(4),
       @TYPROD varchar(1),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1),
       @COPAMI varchar(2),
       @NUMEIP varchar(12),
       @COPAPI varchar(2),
       @NUPEIP varchar(12),
       @INDITE varchar(1)
AS
BEGIN

  INSERT INTO belterex.BOVIDE
         (COPAIP,
          NUNATI,
          CORABO,
          DANACV,
          CODEST,
          COORPC,
          SEXBOV,
          NOBOVI,
          DANAIS,
          COPCNA,
          NUCHNA,
          PONAIS,
          DAPCNA,
          PRCHNA,
          TYRAME,
          TYRAPE,
          TYRASU,
          CONAIS,
          NUTRAV,
          TYPROD,
          DCRE,
          DMAJ,
          COOC,
          COSI,
          COSU,
          COPAMI,
          NUMEIP,
          COPAPI,
          NUPEIP,
          INDITE)
  VALUES
         (@COPAIP,
          RTRIM(@NUNATI),
          @CORABO,
          @DANACV,
          @CODEST,
          @COORPC,
          @SEXBOV,
          @NOBOVI,
          @DANAIS,
          @COPCNA,
          @NUCHNA,
          @PONAIS,
          @DAPCNA,
          @PRCHNA,
          @TYRAME,
          @TYRAPE,
          @TYRASU,
          @CONAIS,
          @NUTRAV,
          @TYPROD,
          CAST(@DCRE AS datetime2(0)),
          CAST(@DMAJ AS datetime2(0)),
          @COOC,
          @COSI,
          @COSU,
          @COPAMI,
          RTRIM(@NUMEIP),
          @COPAPI,
          RTRIM(@NUPEIP),
          @INDITE);


END");

            // For each female (SEXBOV '2'), the procedure takes the earliest birth date among her
            // calves and the earliest DAFIGE from BOFIGE, then keeps the earlier of the two.
            // Example: DAFIGE 2020-03-01 and a calf born 2020-05-10 gives a positive DATEDIFF, so
            // 2020-03-01 is kept. When only one date exists it is used, and rows with neither are
            // deleted. NOCOUNT is off only around the final BOVIDE update, so that update is the
            // one statement reporting a row count.
            EnqueueWithInfo(
 @"CREATE PROCEDURE belterex.sp_SPGLAF_BOVIDE_FG_DtPremVelage
AS
BEGIN

  SET NOCOUNT ON;

  -- Suppression de la table temporaire si jamais elle existe
  IF EXISTS (SELECT name FROM sysobjects
         WHERE name = 'sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1' AND type = 'U')
  DROP TABLE tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1;

  /* Création d'une table temporaire des premiers vêlages */
  SELECT MERE.COPAIP,
         MERE.NUNATI,
         MIN(VEAU.DANAIS) AS min_DANAIS,
         MIN(belterex.BOFIGE.DAFIGE) AS min_DAFIGE,
         CONVERT(date, NULL) AS DatePremVelage
  INTO tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  FROM belterex.BOFIGE RIGHT JOIN (belterex.BOVIDE AS MERE LEFT JOIN BELTEREX.BOVIDE AS VEAU ON ((MERE.NUNATI = VEAU.NUMEIP) AND (MERE.COPAIP = VEAU.COPAMI))) ON ((belterex.BOFIGE.NUNATI = MERE.NUNATI) AND (belterex.BOFIGE.COPAIP = MERE.COPAIP)) WHERE ((MERE.SEXBOV='2')) GROUP BY MERE.NUNATI, MERE.COPAIP;

  /* Recherche et stockage de la date minimum de vêlage */
  UPDATE tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DAFIGE
  WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)>=0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));

  UPDATE tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DANAIS
  WHERE (DATEDIFF(minute,min_DAFIGE,min_DANAIS)<0 AND (min_DANAIS is not NULL) AND (min_DAFIGE is not NULL));

  UPDATE tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DANAIS
  WHERE ((min_DANAIS is not NULL) AND (min_DAFIGE is NULL));

  UPDATE tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  SET DatePremVelage = min_DAFIGE
  WHERE ((min_DANAIS is NULL) AND (min_DAFIGE is not NULL));

  /* Suppression des lignes sans date minimum de vêlage */
  DELETE FROM tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1
  WHERE (DatePremVelage is null);

  SET NOCOUNT OFF;

  /* Mise à jour de BOVIDE.DatePremVelage */
  UPDATE belterex.BOVIDE
  SET belterex.BOVIDE.DatePremVelage = tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1.DatePremVelage
  FROM belterex.BOVIDE INNER JOIN tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1 ON ((belterex.BOVIDE.NUNATI = tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1.NUNATI) AND (belterex.BOVIDE.COPAIP = tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1.COPAIP));

  SET NOCOUNT ON;

  /* Effacement de la table temporaire */
  DROP TABLE tmp.sp_SPGLAF_BOVIDE_FG_DtPremVelage_RQ1;

  SET NOCOUNT OFF;

END");

            // Reads every BOVIDE row from the EdeOld database with SELECT * into the new table.
            // The count query gives the total expected. BatchSize 5000 and NotifyAfter 10000
            // follow SqlBulkCopy's meaning if passed through: for example, 12,000 rows would
            // commit as 5000, 5000 and 2000, with one progress notice at 10,000.
            SqlServerQueryBulkCopyParams Params = new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.BOVIDE;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.BOVIDE;",
                DestinationTableName = "belterex.BOVIDE",
                BatchSize = 5000,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default,
            };

            // Queued last, so the table, its key and both procedures exist before any rows arrive.
            // Rows that repeat a (COPAIP, NUNATI) pair collide with the primary key.
            EnqueueBulkCopy(Params);
        }
    }
}
