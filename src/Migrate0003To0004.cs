/*
 * Builds the structures of the RendaTo database that the base class is given, after registering a
 * requirement on the Elevage database. FillSqlCommands fixes the order of the steps: a synonym
 * first, then one creator per table, with views and global procedures last. Each table creator
 * shown here follows the same pattern. It queues the CREATE TABLE and any indexes, then
 * extended-property descriptions and an insert procedure, and finally a bulk copy of the existing
 * rows from the EdeOld database. The steps are only added by Enqueue calls, so the base updater
 * decides when they run against the target.
 */
using System;

using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;

using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations
{
    internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// Passes LordarenDatabases.RendaTo to the base constructor as the database to update. It
        /// then registers the Elevage database with the value 4 as a neighbour requirement, because
        /// the synonym created below points into Elevage's dbo.TIERS.
        /// </summary>
        public Migrate0003To0004(IServiceProvider serviceProvider) : base(LordarenDatabases.RendaTo, serviceProvider)
        {
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 4);
        }

        /// <summary>
        /// The order of these calls is the order in which steps are queued. Create_Remotes comes
        /// first, and Create_Views and Create_GlobalProcedures come after every table creator, so
        /// anything they reference already has its creation step ahead of them in the queue.
        /// </summary>
        protected override void FillSqlCommands()
        {
            Create_Remotes();
            Create_RFCOPO();
            Create_CHEPAC();
            Create_CHEPCO();
            Create_CHEPID();
            Create_CHESPR();
            Create_CHS();
            Create_CONDUITE_CHEPTEL();
            Create_DET();
            Create_DETENTEUR();
            Create_PCO();
            Create_PERSID();
            Create_PRD();
            Create_ENT();
            Create_RAT();
            Create_IND();
            Create_NUMDET();
            Create_NUMEXP();
            Create_Views();
            Create_GlobalProcedures();
        }

        /// <summary>
        /// The physical name of the Elevage database is looked up through DBStore at run time
        /// instead of being written into the SQL. The synonym for dbo.TIERS, created under
        /// "remote", therefore follows whatever name that database has in the current environment.
        /// </summary>
        private void Create_Remotes()
        {
            string dbElevage = DBStore.DatabaseName(LordarenDatabases.Elevage);

            EnqueueCreateSynonym("remote", dbElevage, "dbo", "TIERS");
        }

        /// <summary>
        /// Creates the reference table keyed by postcode, department and commune, describes it,
        /// adds its insert procedure and copies its rows over. Its clustered primary key spans all
        /// three key columns, and IGNORE_DUP_KEY = OFF makes a duplicate key raise an error instead
        /// of dropping the row silently.
        /// </summary>
        private void Create_RFCOPO()
        {
            EnqueueWithInfo(@"CREATE TABLE belterex.RFCOPO (
  COPOST char(5) COLLATE French_CI_AS NOT NULL,
  NUDEPA char(2) COLLATE French_CI_AS NOT NULL,
  NUCOMM char(3) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFCOPO_pk PRIMARY KEY CLUSTERED (COPOST, NUDEPA, NUCOMM)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]"
            );

            // Table and column descriptions are queued only after the CREATE TABLE step, because
            // they attach to objects that must already exist when those steps run.
            EnqueueAddTableDescription("belterex", "RFCOPO", "Table SIG de référence des codes postaux.");

            EnqueueAddColumnDescription("belterex", "RFCOPO", "COPOST", "Code postal.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "NUDEPA", "Numéro du département.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "NUCOMM", "Code INSEE de la commune.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "LIBELO", "Libellé de la commune.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "DCRE", "Date de création SIG.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "DMAJ", "Date de mise à jour SIG.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "COOC", "Code Organisme Collecteur SIG.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "COSI", "Code Site SIG.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "COSU", "Code de suppression SIG.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFCOPO", "COMMEN", "Commentaire.");

            // The procedure accepts datetime parameters and converts them to the column types. The
            // CAST to datetime2(0) rounds DCRE and DMAJ to whole seconds, so 10:15:30.997 is
            // stored as 10:15:31. DADEVA and DAFIVA go into date columns through an implicit
            // conversion that drops the time of day.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFCOPO_67
       @COPOST char(5),
       @NUDEPA char(2),
       @NUCOMM char(3),
       @LIBELO varchar(30),
       @SOREFE varchar(30),
       @COVALI char(1),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1),
       @DADEVA datetime,
       @DAFIVA datetime,
       @COMMEN varchar(60)
AS
BEGIN

     INSERT INTO belterex.RFCOPO
           (COPOST,
            NUDEPA,
            NUCOMM,
            LIBELO,
            SOREFE,
            COVALI,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU,
            DADEVA,
            DAFIVA,
            COMMEN)
     VALUES
           (@COPOST,
            @NUDEPA,
            @NUCOMM,
            @LIBELO,
            @SOREFE,
            @COVALI,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU,
            @DADEVA,
            @DAFIVA,
            @COMMEN);

END"
            );

            // The source is the table of the same name in EdeOld. The COUNT(*) query is supplied
            // beside the reader query, and rows travel in batches of 500 with a progress
            // notification every 1000. SqlBulkCopyOptions.Default does not check constraints or
            // fire triggers during the copy, but the primary key still rejects duplicate keys.
            var queryBulkCopyParams = new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.RFCOPO;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.RFCOPO;",
                DestinationTableName = "belterex.RFCOPO",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };

            // The bulk copy is queued last, after the table exists. Rows copied this way bypass
            // the insert procedure, so none of its CASTs apply to them.
            EnqueueBulkCopy(queryBulkCopyParams);
        }

        /// <summary>
        /// Creates the cheptel activity table. It has no primary key, so several rows may share the
        /// same COPACH and NUCHEP. The composite index on those two columns serves lookups by
        /// cheptel, and the separate indexes on the two dates and COSICO serve filtering by period
        /// or situation.
        /// </summary>
        private void Create_CHEPAC()
        {
            EnqueueWithInfo(@"CREATE TABLE belterex.CHEPAC (
  COPACH char(2) COLLATE French_CI_AS NOT NULL,
  NUCHEP char(8) COLLATE French_CI_AS NOT NULL,
  DACRCH date NOT NULL,
  DACECH date NULL,
  COSICO char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL
)
ON [PRIMARY]"
            );

            EnqueueCreateIndex("belterex", "CHEPAC", "CHEPAC_idx", "COPACH, NUCHEP");
            EnqueueCreateIndex("belterex", "CHEPAC", "CHEPAC_idx2", "DACRCH");
            EnqueueCreateIndex("belterex", "CHEPAC", "CHEPAC_idx3", "DACECH");
            EnqueueCreateIndex("belterex", "CHEPAC", "CHEPAC_idx4", "COSICO");

            EnqueueAddTableDescription("belterex", "CHEPAC", "Table SIG des activités des cheptels.");

            EnqueueAddColumnDescription("belterex", "CHEPAC", "COPACH", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "NUCHEP", "Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "DACRCH", "Date de création de l'activité du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "DACECH", "Date cessation de l'activité du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "COSICO", "Code de situation courante.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "DCRE", "Date de création SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "DMAJ", "Date de mise à jour SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "COOC", "Code Organisme Collecteur SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "COSI", "Code Site SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPAC", "COSU", "Code de suppression SIG.");

            // Unlike the RFCOPO procedure, this one passes NUCHEP through RTRIM. DACRCH and DACECH
            // arrive as datetime and lose their time of day in the date columns. A NULL @DACECH is
            // stored as NULL because that column allows it, but a NULL for any NOT NULL column
            // makes the INSERT fail.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_CHEPAC_67
       @COPACH char(2),
       @NUCHEP char(8),
       @DACRCH datetime,
       @DACECH datetime,
       @COSICO char(1),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1)
AS
BEGIN

     INSERT INTO belterex.CHEPAC
           (COPACH,
            NUCHEP,
            DACRCH,
            DACECH,
            COSICO,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU)
     VALUES
           (@COPACH,
            RTRIM(@NUCHEP),
            @DACRCH,
            @DACECH,
            @COSICO,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU);

END"
            );

            // These are the same copy settings as for RFCOPO, reading the EdeOld table of the same
            // name. Because the copy does not go through sp_SPTBCH_X_CHEPAC_67, values are
            // transferred as the source holds them, without the RTRIM on NUCHEP.
            var queryBulkCopyParams = new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.CHEPAC;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.CHEPAC;",
                DestinationTableName = "belterex.CHEPAC",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };

            EnqueueBulkCopy(queryBulkCopyParams);
        }

        /// <summary>
        /// Creates the table that links a cheptel to a holder number (NUDETE) for a span that
        /// starts at DADECO and may end at DAFICO. Without a primary key the same cheptel can have
        /// any number of such rows. The NUDETE index supports lookups from the holder's side, and
        /// the index on COPACH and NUCHEP supports lookups from the cheptel's side.
        /// </summary>
        private void Create_CHEPCO()
        {
            EnqueueWithInfo(@"CREATE TABLE belterex.CHEPCO (
  COPACH char(2) COLLATE French_CI_AS NOT NULL,
  NUCHEP char(8) COLLATE French_CI_AS NOT NULL,
  DADECO date NOT NULL,
  NUDETE char(10) COLLATE French_CI_AS NOT NULL,
  DAFICO date NULL,
  COSICO char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL
)
ON [PRIMARY]"
            );

            EnqueueCreateIndex("belterex", "CHEPCO", "CHEPCO_idx", "COPACH, NUCHEP");
            EnqueueCreateIndex("belterex", "CHEPCO", "CHEPCO_idx2", "DADECO");
            EnqueueCreateIndex("belterex", "CHEPCO", "CHEPCO_idx3", "NUDETE");
            EnqueueCreateIndex("belterex", "CHEPCO", "CHEPCO_idx4", "COSICO");

            EnqueueAddTableDescription("belterex", "CHEPCO", "Table SIG des conduites de cheptels par un détenteur.");

            EnqueueAddColumnDescription("belterex", "CHEPCO", "COPACH", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "NUCHEP", "Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "DADECO", "Date de début de conduite.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "NUDETE", "Numéro du détenteur.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "DAFICO", "Date de fin de conduite.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "COSICO", "Code de situation courante.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "DCRE", "Date de création SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "DMAJ", "Date de mise à jour SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "COOC", "Code Organisme Collecteur SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "COSI", "Code Site SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPCO", "COSU", "Code de suppression SIG.");

            // The insert follows the CHEPAC procedure, with RTRIM on NUCHEP and the
            // datetime-to-date and datetime-to-datetime2(0) conversions. NUDETE is char(10) and
            // NOT NULL, so an insert without a holder number fails.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_CHEPCO_67
       @COPACH char(2),
       @NUCHEP char(8),
       @DADECO datetime,
       @NUDETE char(10),
       @DAFICO datetime,
       @COSICO char(1),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1)
AS
BEGIN

     INSERT INTO belterex.CHEPCO
           (COPACH,
            NUCHEP,
            DADECO,
            NUDETE,
            DAFICO,
            COSICO,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU)
     VALUES
           (@COPACH,
            RTRIM(@NUCHEP),
            @DADECO,
            @NUDETE,
            @DAFICO,
            @COSICO,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU);

END"
            );

            // The copy settings match the other tables: 500-row batches, a notification every 1000
            // rows and default options. The values come straight from EdeOld's CHEPCO without
            // passing through the procedure above.
            var queryBulkCopyParams = new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.CHEPCO;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.CHEPCO;",
                DestinationTableName = "belterex.CHEPCO",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };

            EnqueueBulkCopy(queryBulkCopyParams);
        }

        /// <summary>
        /// Creates the main cheptel table, with a clustered primary key on COPACH and NUCHEP that
        /// allows one row per cheptel. Unlike CHEPAC and CHEPCO, this table enforces uniqueness of
        /// that pair. The postcode, department and commune columns are nullable here, while RFCOPO
        /// requires them. COTYEI is NOT NULL, and both it and NUCOMM get their own index.
        /// </summary>
        private void Create_CHEPID()
        {
            EnqueueWithInfo(@"CREATE TABLE belterex.CHEPID (
  COPACH char(2) COLLATE French_CI_AS NOT NULL,
  NUCHEP char(8) COLLATE French_CI_AS NOT NULL,
  COPOST char(5) COLLATE French_CI_AS NULL,
  NUDEPA char(2) COLLATE French_CI_AS NULL,
  NUCOMM char(3) COLLATE French_CI_AS NULL,
  ADRES1 varchar(30) COLLATE French_CI_AS NULL,
  ADRES2 varchar(30) COLLATE French_CI_AS NULL,
  TYEXPL varchar(1) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  COTYEI char(2) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT CHEPID_pk PRIMARY KEY CLUSTERED (COPACH, NUCHEP)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]"
            );

            // A clustered primary key already covers COPACH and NUCHEP, so the extra indexes cover
            // only NUCOMM and COTYEI.
            EnqueueCreateIndex("belterex", "CHEPID", "CHEPID_idx", "NUCOMM");
            EnqueueCreateIndex("belterex", "CHEPID", "CHEPID_idx2", "COTYEI");

            EnqueueAddTableDescription("belterex", "CHEPID", "Table SIG des cheptels.");

            EnqueueAddColumnDescription("belterex", "CHEPID", "COPACH", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "NUCHEP", "Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "COPOST", "Code postal.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "NUDEPA", "Numéro de département.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "NUCOMM", "Numéro de commune.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "ADRES1", "Première ligne d'adresse.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "ADRES2", "Seconde ligne d'adresse.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "TYEXPL", "N/A");
            EnqueueAddColumnDescription("belterex", "CHEPID", "DCRE", "Date de création SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "DMAJ", "Date de mise à jour SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "COOC", "Code Organisme Collecteur SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "COSI", "Code Site SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "COSU", "Code de suppression SIG.");
            EnqueueAddColumnDescription("belterex", "CHEPID", "COTYEI", "Code de type d'exploitation BDNI.");

            // This procedure stores @NUCHEP as received, with no RTRIM, unlike the CHEPAC and
            // CHEPCO procedures. Inserting a COPACH and NUCHEP pair that already exists violates
            // CHEPID_pk and raises an error. A NULL @COTYEI fails against its NOT NULL column.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_CHEPID_67
       @COPACH char(2),
       @NUCHEP char(8),
       @COPOST char(5),
       @NUDEPA char(2),
       @NUCOMM char(3),
       @ADRES1 varchar(30),
       @ADRES2 varchar(30),
       @TYEXPL varchar(1),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1),
       @COTYEI char(2)
AS
BEGIN

     INSERT INTO belterex.CHEPID
           (COPACH,
            NUCHEP,
            COPOST,
            NUDEPA,
            NUCOMM,
            ADRES1,
            ADRES2,
            TYEXPL,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU,
            COTYEI)
     VALUES
           (@COPACH,
            @NUCHEP,
            @COPOST,
            @NUDEPA,
            @NUCOMM,
            @ADRES1,
            @ADRES2,
            @TYEXPL,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU,
            @COTYEI);

END"
            );

            // The copy settings are the same as for the other tables. Since CHEPID has a primary
            // key, source rows that repeat a COPACH and NUCHEP pair make the copy fail, whereas
            // for CHEPAC and CHEPCO they would simply be kept.
            var queryBulkCopyParams = new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = @"SELECT COUNT(*) FROM belterex.CHEPID;",
                SourceSqlReaderCommand = @"SELECT * FROM belterex.CHEPID;",
                DestinationTableName = "belterex.CHEPID",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };

            // This is the last step the CHEPID creator queues, so the table, its indexes,
            // descriptions and procedure all come before its data.
            EnqueueBulkCopy(queryBulkCopyParams);
        }
    }
}
