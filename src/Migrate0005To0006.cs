/*
 * Builds four tables in the belterex schema (EDI, ENGDEM, ENGDEM_HISTO and COURRIER) and fills
 * each from the same-named table in the legacy database. FillSqlCommands calls one builder per
 * table. Each builder queues, in a fixed order, the CREATE TABLE, its indexes, its table and
 * column descriptions, an insert stored procedure and finally a bulk copy. Each builder depends on
 * the table it created first, so its index, description and copy steps must stay after the CREATE
 * TABLE. None of the statements checks whether the object already exists, so the migration expects
 * the tables and procedures to be absent.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

using Microsoft.Data.SqlClient;

using System;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Inherits the queueing helpers (EnqueueWithInfo, EnqueueCreateIndex, the description helpers
    /// and EnqueueBulkCopy) from BaseSqlServerDapperUpdater and only decides what goes into the
    /// queue.
    /// </summary>
    internal class Migrate0005To0006 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// The base class targets the RendaTo database, and each bulk copy reads from EdeOld.
        /// </summary>
        public Migrate0005To0006(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
        }

        /// <summary>
        /// No table here references another, so the order of the four builders does not affect
        /// correctness. It only sets the order in which the commands and the bulk copies are
        /// queued.
        /// </summary>
        protected override void FillSqlCommands()
        {
            Create_EDI();
            Create_ENGDEM();
            Create_ENGDEM_HISTO();
            Create_COURRIER();
        }

        /// <summary>
        /// Queues the full setup of belterex.EDI: table, five single-column indexes, descriptions,
        /// the insert procedure and the copy of the legacy rows.
        /// </summary>
        private void Create_EDI()
        {
            // The table has no primary key or unique index, so the bulk copy and the procedure
            // both accept duplicate rows. Only the NOT NULL columns restrict which rows can be
            // stored.
            EnqueueWithInfo(@"CREATE TABLE belterex.EDI (
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  TDaEdit datetime2(0) NOT NULL,
  NbPages smallint NOT NULL,
  TypDoc char(1) COLLATE French_CI_AS NOT NULL,
  PremFolio smallint NULL,
  NbBovValid smallint NULL,
  NbBovAValid smallint NULL,
  TDaDebPer date NULL,
  TDaFinPer date NULL
)
ON [PRIMARY]");
            // Each index covers one column. Cheptel, TDaEdit, TypDoc and both period dates each
            // get their own index rather than a combined key.
            EnqueueCreateIndex("belterex", "EDI", "EDI_idx", "Cheptel");
            EnqueueCreateIndex("belterex", "EDI", "EDI_idx2", "TDaEdit");
            EnqueueCreateIndex("belterex", "EDI", "EDI_idx3", "TypDoc");
            EnqueueCreateIndex("belterex", "EDI", "EDI_idx4", "TDaDebPer");
            EnqueueCreateIndex("belterex", "EDI", "EDI_idx5", "TDaFinPer");
            // The descriptions are plain French text attached to the table and its columns. They
            // document the schema but have no effect on the data or the copy.
            EnqueueAddTableDescription("belterex", "EDI", @"Table des éditions de documents divers (bovins).");
            EnqueueAddColumnDescription("belterex", "EDI", "Cheptel", @"Cheptel bénéficiant de l'édition.");
            EnqueueAddColumnDescription("belterex", "EDI", "TDaEdit", @"Date de l'édition.");
            EnqueueAddColumnDescription("belterex", "EDI", "NbPages", @"Nombre de pages du document édité.");
            EnqueueAddColumnDescription("belterex", "EDI", "TypDoc", @"Type de document édité.");
            EnqueueAddColumnDescription("belterex", "EDI", "PremFolio", @"Numéro du premier folio.");
            EnqueueAddColumnDescription("belterex", "EDI", "NbBovValid", @"Nombre de bovins valides sur le document édité.");
            EnqueueAddColumnDescription("belterex", "EDI", "NbBovAValid", @"Nombre de bovins à valider sur le document édité.");
            EnqueueAddColumnDescription("belterex", "EDI", "TDaDebPer", @"Date de début de période du document édité.");
            EnqueueAddColumnDescription("belterex", "EDI", "TDaFinPer", @"Date de fin de période du document édité.");
            // Dates arrive as varchar in style 102 (year.month.day), and @HeureEdi holds HHMM. For
            // example, '0915' becomes '09:15:00', and that time is added to the converted date.
            // Adding two datetime values works because the time value counts from the base date,
            // so the sum keeps the date and sets the time. A NULL or blank hour gives midnight on
            // @TDaEdit. A NULL @TDaEdit leaves @TDateHeure NULL, which the NOT NULL TDaEdit column
            // rejects. The value is finally cast to datetime2(0), which drops fractional seconds.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_EDI
       @Cheptel char(8),
       @TDaEdit varchar(10),
       @NbPages smallint,
       @TypDoc char(1),
       @PremFolio smallint,
       @NbBovValid smallint,
       @NbBovAValid smallint,
       @TDaDebPer varchar(10),
       @TDaFinPer varchar(10),
       @HeureEdi varchar(4)
AS
BEGIN

     -- Date/heure d'édition
     DECLARE @TDateHeure datetime;
     DECLARE @THeure varchar(8);
     IF ((@HeureEdi is not NULL) AND (LTRIM(@HeureEdi)<>''))
        BEGIN
          SET @THeure=SUBSTRING(@HeureEdi,1,2) + ':' + SUBSTRING(@HeureEdi,3,2) + ':00'
          IF (@TDaEdit is not NULL) SET @TDateHeure=CONVERT(datetime, @TDaEdit, 102) + CONVERT(datetime, @THeure, 108);
          IF (@TDaEdit is NULL) SET @TDateHeure=NULL;
        END
     ELSE
        BEGIN
          SET @TDateHeure=CONVERT(datetime2(0), @TDaEdit, 102);
        END

     -- Requête d'insertion
     INSERT INTO belterex.EDI
         (Cheptel,
          TDaEdit,
          NbPages,
          TypDoc,
          PremFolio,
          NbBovValid,
          NbBovAValid,
          TDaDebPer,
          TDaFinPer)
     VALUES
         (@Cheptel,
          CAST(@TDateHeure AS datetime2(0)),
          @NbPages,
          @TypDoc,
          @PremFolio,
          @NbBovValid,
          @NbBovAValid,
          CONVERT(date, @TDaDebPer, 102),
          CONVERT(date, @TDaFinPer, 102));

END");
            // The copy runs after the indexes are created, so they are filled row by row during
            // the load. SELECT * only lines up if the legacy belterex.EDI has the same columns in
            // the same order, as SqlBulkCopy maps by position unless given column mappings. A
            // TimeOut of 0 is taken to mean no time limit, as with SqlBulkCopy.
            SqlServerQueryBulkCopyParams oParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.EDI;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.EDI;",
                DestinationTableName = @"belterex.EDI",
                BatchSize = 5000,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // The copy is queued after the procedure, so the procedure exists before any rows are
            // loaded. With these values, SqlBulkCopy sends rows in batches of 5000 and raises its
            // progress notification every 10000 rows, that is, every two batches.
            EnqueueBulkCopy(oParams);
        }

        /// <summary>
        /// Queues the setup of belterex.ENGDEM. Its column list, index layout and procedure match
        /// ENGDEM_HISTO, so a change to one table's shape usually has to be repeated in the other
        /// to keep the two copies parallel.
        /// </summary>
        private void Create_ENGDEM()
        {
            // Engage is a bit column and the three date columns are date. TDFin is the only
            // nullable date, so a row may have no end date while TDDate and TDDebut are always
            // required.
            EnqueueWithInfo(@"CREATE TABLE belterex.ENGDEM (
  Mal varchar(25) COLLATE French_CI_AS NOT NULL,
  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Technicien varchar(25) COLLATE French_CI_AS NULL,
  Dem varchar(25) COLLATE French_CI_AS NOT NULL,
  Engage bit NOT NULL,
  TDDate date NOT NULL,
  TDDebut date NOT NULL,
  TDFin date NULL,
  Statut varchar(25) COLLATE French_CI_AS NOT NULL,
  Etat varchar(25) COLLATE French_CI_AS NOT NULL,
  CauseSusp varchar(25) COLLATE French_CI_AS NULL,
  Typologie varchar(25) COLLATE French_CI_AS NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL
)
ON [PRIMARY]");
            EnqueueCreateIndex("belterex", "ENGDEM", "ENGDEM_idx", "TDFin");
            EnqueueCreateIndex("belterex", "ENGDEM", "ENGDEM_idx2", "Departement");
            EnqueueCreateIndex("belterex", "ENGDEM", "ENGDEM_idx3", "Mal");
            // The column argument is passed straight through as one string, so "CpCheptel,
            // Cheptel" gives a single composite index on country code then herd number. Queries
            // that filter on the country code alone can also use this index.
            EnqueueCreateIndex("belterex", "ENGDEM", "ENGDEM_idx4", "CpCheptel, Cheptel");
            EnqueueCreateIndex("belterex", "ENGDEM", "ENGDEM_idx5", "Dem");
            EnqueueCreateIndex("belterex", "ENGDEM", "ENGDEM_idx6", "TDDate");
            EnqueueCreateIndex("belterex", "ENGDEM", "ENGDEM_idx7", "TDDebut");
            EnqueueAddTableDescription("belterex", "ENGDEM", @"Table GEDEOS des engagements dans une démarche sanitaire.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Mal", @"Maladie concernée.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "CpCheptel", @"Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Cheptel", @"Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Technicien", @"Technicien.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Dem", @"Démarche.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Engage", @"Indicateur d'engagement.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "TDDate", @"Date.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "TDDebut", @"Date de début.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "TDFin", @"Date de fin.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Statut", @"Statut.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Etat", @"Etat.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "CauseSusp", @"Cause de suspension.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Typologie", @"Typologie.");
            EnqueueAddColumnDescription("belterex", "ENGDEM", "Departement", @"Département.");
            // Unlike the EDI and COURRIER procedures, this one takes its dates as datetime rather
            // than text. SQL Server converts them implicitly to date on insert, so any time of day
            // passed in is dropped.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_ENGDEM
       @Mal varchar(25),
       @CpCheptel char(2),
       @Cheptel char(8),
       @Technicien varchar(25),
       @Dem varchar(25),
       @Engage bit,
       @TDDate datetime,
       @TDDebut datetime,
       @TDFin datetime,
       @Statut varchar(25),
       @Etat varchar(25),
       @CauseSusp varchar(25),
       @Typologie varchar(25),
       @Departement char(2)
AS
BEGIN

       INSERT INTO belterex.ENGDEM
              (Mal,
               CpCheptel,
               Cheptel,
               Technicien,
               Dem,
               Engage,
               TDDate,
               TDDebut,
               TDFin,
               Statut,
               Etat,
               CauseSusp,
               Typologie,
               Departement)
            VALUES
              (@Mal,
               @CpCheptel,
               @Cheptel,
               @Technicien,
               @Dem,
               @Engage,
               @TDDate,
               @TDDebut,
               @TDFin,
               @Statut,
               @Etat,
               @CauseSusp,
               @Typologie,
               @Departement);

END");
            // Smaller batches than for EDI: 500 rows per batch, with a progress notification every
            // 1000 rows. As with EDI, SELECT * depends on the legacy column order matching the new
            // table.
            SqlServerQueryBulkCopyParams oParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.ENGDEM;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.ENGDEM;",
                DestinationTableName = @"belterex.ENGDEM",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            EnqueueBulkCopy(oParams);
        }

        /// <summary>
        /// Queues the history counterpart of ENGDEM, with identical columns, indexes, descriptions
        /// and procedure body, but all aimed at belterex.ENGDEM_HISTO.
        /// </summary>
        private void Create_ENGDEM_HISTO()
        {
            // Like ENGDEM, this table has no key, so history rows with identical values can
            // coexist.
            EnqueueWithInfo(@"CREATE TABLE belterex.ENGDEM_HISTO (
  Mal varchar(25) COLLATE French_CI_AS NOT NULL,
  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Technicien varchar(25) COLLATE French_CI_AS NULL,
  Dem varchar(25) COLLATE French_CI_AS NOT NULL,
  Engage bit NOT NULL,
  TDDate date NOT NULL,
  TDDebut date NOT NULL,
  TDFin date NULL,
  Statut varchar(25) COLLATE French_CI_AS NOT NULL,
  Etat varchar(25) COLLATE French_CI_AS NOT NULL,
  CauseSusp varchar(25) COLLATE French_CI_AS NULL,
  Typologie varchar(25) COLLATE French_CI_AS NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL
)
ON [PRIMARY]");
            // The index names carry the ENGDEM_HISTO prefix so they do not clash with the ENGDEM
            // index names.
            EnqueueCreateIndex("belterex", "ENGDEM_HISTO", "ENGDEM_HISTO_idx", "TDFin");
            EnqueueCreateIndex("belterex", "ENGDEM_HISTO", "ENGDEM_HISTO_idx2", "Departement");
            EnqueueCreateIndex("belterex", "ENGDEM_HISTO", "ENGDEM_HISTO_idx3", "Mal");
            EnqueueCreateIndex("belterex", "ENGDEM_HISTO", "ENGDEM_HISTO_idx4", "CpCheptel, Cheptel");
            EnqueueCreateIndex("belterex", "ENGDEM_HISTO", "ENGDEM_HISTO_idx5", "Dem");
            EnqueueCreateIndex("belterex", "ENGDEM_HISTO", "ENGDEM_HISTO_idx6", "TDDate");
            EnqueueCreateIndex("belterex", "ENGDEM_HISTO", "ENGDEM_HISTO_idx7", "TDDebut");
            EnqueueAddTableDescription("belterex", "ENGDEM_HISTO", @"Table historique GEDEOS des engagements dans une démarche sanitaire.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Mal", @"Maladie concernée.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "CpCheptel", @"Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Cheptel", @"Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Technicien", @"Technicien.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Dem", @"Démarche.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Engage", @"Indicateur d'engagement.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "TDDate", @"Date.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "TDDebut", @"Date de début.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "TDFin", @"Date de fin.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Statut", @"Statut.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Etat", @"Etat.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "CauseSusp", @"Cause de suspension.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Typologie", @"Typologie.");
            EnqueueAddColumnDescription("belterex", "ENGDEM_HISTO", "Departement", @"Département.");
            // This procedure writes only to the history table. Inserting into ENGDEM and into
            // ENGDEM_HISTO are separate calls to the two procedures.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_ENGDEM_HISTO
       @Mal varchar(25),
       @CpCheptel char(2),
       @Cheptel char(8),
       @Technicien varchar(25),
       @Dem varchar(25),
       @Engage bit,
       @TDDate datetime,
       @TDDebut datetime,
       @TDFin datetime,
       @Statut varchar(25),
       @Etat varchar(25),
       @CauseSusp varchar(25),
       @Typologie varchar(25),
       @Departement char(2)
AS
BEGIN

       INSERT INTO belterex.ENGDEM_HISTO
              (Mal,
               CpCheptel,
               Cheptel,
               Technicien,
               Dem,
               Engage,
               TDDate,
               TDDebut,
               TDFin,
               Statut,
               Etat,
               CauseSusp,
               Typologie,
               Departement)
            VALUES
              (@Mal,
               @CpCheptel,
               @Cheptel,
               @Technicien,
               @Dem,
               @Engage,
               @TDDate,
               @TDDebut,
               @TDFin,
               @Statut,
               @Etat,
               @CauseSusp,
               @Typologie,
               @Departement);

END");
            // Reads the legacy ENGDEM_HISTO table, with the same batch and notification sizes as
            // ENGDEM.
            SqlServerQueryBulkCopyParams oParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.ENGDEM_HISTO;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.ENGDEM_HISTO;",
                DestinationTableName = @"belterex.ENGDEM_HISTO",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            EnqueueBulkCopy(oParams);
        }

        /// <summary>
        /// Queues the setup of belterex.COURRIER, the only table in this migration with a primary
        /// key.
        /// </summary>
        private void Create_COURRIER()
        {
            // The clustered primary key on RefCou stores the rows in RefCou order. Because
            // IGNORE_DUP_KEY is OFF, a duplicate RefCou raises an error instead of being skipped.
            // That applies both to procedure calls and to the bulk copy, where a duplicate in the
            // legacy data fails the batch that contains it.
            EnqueueWithInfo(@"CREATE TABLE belterex.COURRIER (
  RefCou int NOT NULL,
  TypCou varchar(100) COLLATE French_CI_AS NOT NULL,
  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  NomDest varchar(35) COLLATE French_CI_AS NOT NULL,
  NbEnvoi int NOT NULL,
  TDRappel date NULL,
  TDEdition date NULL,
  TDOuv date NOT NULL,
  TDClo date NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT COURRIER_pk PRIMARY KEY CLUSTERED (RefCou)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // Indexes are added on the herd key pair, the letter type, the department and each of
            // the four date columns. TDRappel, TDEdition and TDClo are nullable, so those indexes
            // also hold NULL entries.
            EnqueueCreateIndex("belterex", "COURRIER", "COURRIER_idx", "CpCheptel, Cheptel");
            EnqueueCreateIndex("belterex", "COURRIER", "COURRIER_idx2", "TypCou");
            EnqueueCreateIndex("belterex", "COURRIER", "COURRIER_idx3", "Departement");
            EnqueueCreateIndex("belterex", "COURRIER", "COURRIER_idx4", "TDOuv");
            EnqueueCreateIndex("belterex", "COURRIER", "COURRIER_idx5", "TDRappel");
            EnqueueCreateIndex("belterex", "COURRIER", "COURRIER_idx6", "TDEdition");
            EnqueueCreateIndex("belterex", "COURRIER", "COURRIER_idx7", "TDClo");
            EnqueueAddTableDescription("belterex", "COURRIER", @"Table des courriers réalisées avec GEREMIE.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "RefCou", @"Référence interne du courrier.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "TypCou", @"Type de courrier.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "CpCheptel", @"Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "Cheptel", @"Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "NomDest", @"Nom du destinataire.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "NbEnvoi", @"Nombre d'envoi du courrier.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "TDRappel", @"Date à laquelle le courrier doit être proposé à l’édition.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "TDEdition", @"Date de dernière édition.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "TDOuv", @"Date d’ouverture du courrier.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "TDClo", @"Date de clôture du courrier.");
            EnqueueAddColumnDescription("belterex", "COURRIER", "Departement", @"Département.");
            // @RefCou is declared decimal(9,0) and converted to int on insert. Nine digits reach
            // at most 999999999, which fits in int. The four dates arrive as style-102 text and
            // are converted with CONVERT. A NULL string gives a NULL date, which TDRappel,
            // TDEdition and TDClo accept but TDOuv rejects. @Departement is varchar(2) while the
            // column is char(2), so a one-character value is stored padded with a space.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_COURRIER
       @RefCou decimal(9,0),
       @TypCou varchar(100),
       @CpCheptel char(2),
       @Cheptel char(8),
       @NomDest varchar(35),
       @NbEnvoi int,
       @TDRappel varchar(10),
       @TDEdition varchar(10),
       @TDOuv varchar(10),
       @TDClo varchar(10),
       @Departement varchar(2)
AS
BEGIN

     INSERT INTO belterex.COURRIER
         (RefCou,
          TypCou,
          CpCheptel,
          Cheptel,
          NomDest,
          NbEnvoi,
          TDRappel,
          TDEdition,
          TDOuv,
          TDClo,
          Departement)
     VALUES
         (@RefCou,
          @TypCou,
          @CpCheptel,
          @Cheptel,
          @NomDest,
          @NbEnvoi,
          CONVERT(date, @TDRappel, 102),
          CONVERT(date, @TDEdition, 102),
          CONVERT(date, @TDOuv, 102),
          CONVERT(date, @TDClo, 102),
          @Departement);

END");
            // SqlBulkCopyOptions.Default does not take a table lock, keep identity values or fire
            // triggers. The COURRIER primary key is still enforced during the copy.
            SqlServerQueryBulkCopyParams oParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.COURRIER;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.COURRIER;",
                DestinationTableName = @"belterex.COURRIER",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // This is the last item queued by FillSqlCommands. It copies the legacy letters into
            // the new table after the key, indexes and procedure are in place.
            EnqueueBulkCopy(oParams);
        }
    }
}
