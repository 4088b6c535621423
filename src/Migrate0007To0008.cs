/*
 * Builds an ordered list of SQL Server commands for the base updater and runs none of them itself.
 * FillSqlCommands calls one synonym method, eighteen table methods and one view method, and each
 * of these only appends commands to the queue held by BaseSqlServerDapperUpdater. Every table
 * method queues its commands in the same order: create the table, describe it, create an insert
 * procedure, then bulk copy the rows in, so each step finds the objects the earlier ones made. The
 * view is the only cross-method dependency, and none of the tables declares a foreign key.
 */
using System;

using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Upgrades the RendaTo database from schema 7 to 8. It creates eighteen reference code
    /// tables, documents their columns, adds one insert procedure per table, copies the rows from
    /// the EdeOld database, and then creates a breed view that reads a table in the Elevage
    /// database.
    /// </summary>
    internal class Migrate0007To0008 : BaseSqlServerDapperUpdater
    {
        #region Constructor

        /// <summary>
        /// The base constructor ties this updater to the RendaTo database. Everything queued below
        /// runs against that database, except the bulk copy sources, which name EdeOld explicitly.
        /// </summary>
        public Migrate0007To0008(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
            // Registers Elevage, with the number 6 as given, as a requirement of this updater.
            // Create_Remotes resolves Elevage's name and V_RACE joins one of its tables, so this
            // migration cannot complete without that database.
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 6);
        }

        #endregion


        #region BaseSqlServerDapperUpdater Implementation

        /// <summary>
        /// Nothing touches a database here; the calls only queue commands, and the order of the
        /// calls below is the order the queue keeps. Moving Create_Views above Create_RFRACE or
        /// Create_Remotes would make the CREATE VIEW name objects that do not exist yet.
        /// </summary>
        protected override void FillSqlCommands()
        {
            // Queued first so the synonym exists well before Create_Views compiles a view that
            // joins through the remote schema.
            Create_Remotes();

            // The eighteen table methods are independent of one another: none reads another
            // reference table or declares a foreign key, so they can be reordered freely as long
            // as Create_RFRACE stays ahead of Create_Views.
            Create_RFCDFG();
            Create_RFCOFG();
            Create_RFEIPG();
            Create_RFERNR();
            Create_RFFCEC();
            Create_RFINGC();
            Create_RFORGA();
            Create_RFORSI();
            Create_RFPADI();
            Create_RFPAIP();
            // RFRACE is the only table the view reads. SQL Server resolves the tables named in a
            // CREATE VIEW when the view is created, so this call must stay above Create_Views.
            Create_RFRACE();
            Create_RFREFI();
            Create_RFSICI();
            Create_RFSIPG();
            Create_RFSITE();
            Create_RFTYEI();
            Create_RFTYER();
            // RFVADU is the only table here without a primary key; its method queues a separate
            // index on CODURE instead.
            Create_RFVADU();

            // Must stay last, because the view needs both RFRACE and the Elevage table reached
            // through the remote schema at creation time.
            Create_Views();
        }

        #endregion


        #region Remotes

        /// <summary>
        /// Creates a local synonym so that RendaTo SQL can reach the Elevage table without
        /// hard-coding that database's name. The name is looked up at run time, so the same
        /// migration works wherever Elevage is deployed under another name.
        /// </summary>
        private void Create_Remotes()
        {
            // The resolved name is used only by the synonym. No other command in this class embeds
            // it, so the SQL in Create_Views does not depend on how Elevage is named.
            string elevageDatabase = DBStore.DatabaseName(LordarenDatabases.Elevage);
            // The schema argument is remote, and the view joins remote.ref_RACE_TYPEPROD. These
            // strings and the object name in Create_Views must be changed together; otherwise the
            // view points at nothing and its CREATE fails.
            EnqueueCreateSynonym("remote", elevageDatabase, "ref", "RACE_TYPEPROD");
        }

        #endregion


        #region Tables

        /// <summary>
        /// Keyed on the single character COCOFG, so a code can appear only once. Under French_CI_AS
        /// the codes a and A are the same key, while e and é are different keys.
        /// </summary>
        private void Create_RFCDFG()
        {
            // Every text column sets French_CI_AS explicitly, so comparisons are case-insensitive
            // and accent-sensitive whatever the database default is. COMMEN is NOT NULL in this
            // table, so a source row with a null comment stops the copy. DCRE and DMAJ are
            // datetime2(0) and keep no fractions of a second.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFCDFG (
  COCOFG char(1) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RFCDFG_pk PRIMARY KEY CLUSTERED (COCOFG)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // The descriptions refer to the table and each column by name. They must therefore run
            // after the CREATE TABLE above, and a renamed or dropped column must also be changed
            // here, or that queued call has nothing to attach to.
            EnqueueAddTableDescription("belterex", "RFCDFG", "Table de référence SIG des codes de fin de gestation.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "COCOFG", "Code de fin de gestation.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFCDFG", "COMMEN", "Commentaire.");
            // In SQL Server, CREATE PROCEDURE must be the only statement in its batch, so it is
            // queued as its own command. DCRE and DMAJ arrive as datetime and the CAST rounds them
            // to whole seconds: 08:15:30.700 is stored as 08:15:31 and 08:15:30.200 as 08:15:30.
            // DADEVA and DAFIVA also arrive as datetime and lose their time of day when stored in
            // the date columns.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFCDFG_67
       @COCOFG char(1),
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

     INSERT INTO belterex.RFCDFG
           (COCOFG,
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
           (@COCOFG,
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

END");
            // The bulk copy reads EdeOld.belterex.RFCDFG with SELECT *. If no column mappings are
            // added, SqlBulkCopy matches columns by position, not by name. The column order in the
            // CREATE TABLE above must then stay the same as the source table's order.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFCDFG;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFCDFG;", DestinationTableName = "belterex.RFCDFG", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            // The copy writes straight into the table rather than calling the procedure above, so
            // the procedure's CASTs do not apply to copied rows. The copy only needs the table to
            // exist.
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Same twelve-column layout and command order as Create_RFCDFG, keyed on the one-character
        /// COFIGE. Here COMMEN accepts null, so rows without a comment copy through.
        /// </summary>
        private void Create_RFCOFG()
        {
            // A one-character key under a case-insensitive collation leaves little room. If the
            // source holds x and X as separate codes, the second one fails with a primary key
            // violation.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFCOFG (
  COFIGE char(1) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFCOFG_pk PRIMARY KEY CLUSTERED (COFIGE)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // The table description is a single property on the table. The twelve calls after it
            // each attach to one column, looked up by name.
            EnqueueAddTableDescription("belterex", "RFCOFG", "Table de référence SIG des conditions de fin de gestation.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "COFIGE", "Code de condition de fin de gestation.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFCOFG", "COMMEN", "Commentaire.");
            // The INSERT names its columns explicitly, so unlike the bulk copy it keeps working if
            // the table's column order changes; only a renamed or dropped column breaks it. A
            // string longer than @COMMEN's sixty characters is cut to sixty when bound to the
            // parameter, before the insert sees it.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFCOFG_67
       @COFIGE char(1),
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

     INSERT INTO belterex.RFCOFG
           (COFIGE,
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
           (@COFIGE,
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

END");
            // The column order must match EdeOld.belterex.RFCOFG, because SELECT * feeds the copy
            // by position unless mappings are supplied.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFCOFG;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFCOFG;", DestinationTableName = "belterex.RFCOFG", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            // Queued after the procedure, although the copy does not use it.
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Keyed on the one-character CAENTR. The layout is otherwise the same twelve columns as
        /// RFCOFG, with COMMEN nullable.
        /// </summary>
        private void Create_RFEIPG()
        {
            // Every row needs DADEVA, but DAFIVA may be null. Only CAENTR is constrained, so two
            // rows can share any other value, including LIBELO.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFEIPG (
  CAENTR char(1) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFEIPG_pk PRIMARY KEY CLUSTERED (CAENTR)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFEIPG", "Table de référence SIG des causes d'entrée IPG.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "CAENTR", "Code de la cause d'entrée IPG.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFEIPG", "COMMEN", "Commentaire.");
            // The parameter types follow the table except for the four dates. DCRE and DMAJ go
            // through an explicit CAST. DADEVA and DAFIVA rely on the implicit datetime-to-date
            // conversion, which discards the time, so 23:59 on a given day stays on that day
            // instead of rolling forward.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFEIPG_67
       @CAENTR char(1),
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

     INSERT INTO belterex.RFEIPG
           (CAENTR,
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
           (@CAENTR,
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

END");
            // In SqlBulkCopy terms, BatchSize 50 sends rows in groups of fifty and NotifyAfter 100
            // reports progress every hundred rows. For 230 source rows that is five batches (50,
            // 50, 50, 50 and 30) and reports after rows 100 and 200. TimeOut 0 means no time
            // limit. With SqlBulkCopyOptions.Default, a duplicate key or a null in a NOT NULL
            // column still ends the copy with an error.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFEIPG;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFEIPG;", DestinationTableName = "belterex.RFEIPG", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            // Rows reach the table straight from the EdeOld reader, so the procedure plays no part
            // in filling it here.
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// RFERNR adds ACCERT after the two-character key COCANR. It also places its dates and
        /// comment before the audit columns, in a different order from the tables above.
        /// </summary>
        private void Create_RFERNR()
        {
            // The copy matches columns by position, so this order must follow
            // EdeOld.belterex.RFERNR's own layout, not the order used by the other tables in this
            // class.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFERNR (
  COCANR char(2) COLLATE French_CI_AS NOT NULL,
  ACCERT char(1) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RFERNR_pk PRIMARY KEY CLUSTERED (COCANR)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // The descriptions follow RFERNR's column order. Each names its column, so their order
            // among themselves has no effect.
            EnqueueAddTableDescription("belterex", "RFERNR", "Table de référence SIG des évènements non reconnus.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "COCANR", "Code de cause d'évènement non reconnu.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "ACCERT", "Code ACCERT.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "COMMEN", "Commentaire.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFERNR", "COSU", "Code suppression.");
            // The parameters here already have the column types: date for DADEVA and DAFIVA, and
            // datetime2(0) for DCRE and DMAJ. The CAST therefore leaves the values as they are,
            // and any rounding to whole seconds happens when the caller's value is bound to the
            // parameter.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFERNR_67
       @COCANR char(2),
       @ACCERT char(1),
       @LIBELO varchar(30),
       @SOREFE varchar(30),
       @DADEVA date,
       @DAFIVA date,
       @COMMEN varchar(60),
       @DCRE datetime2(0),
       @DMAJ datetime2(0),
       @COOC char(4),
       @COSI char(1),
       @COSU char(1)
AS
BEGIN

     INSERT INTO belterex.RFERNR
           (COCANR,
            ACCERT,
            LIBELO,
            SOREFE,
            DADEVA,
            DAFIVA,
            COMMEN,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU)
     VALUES
           (@COCANR,
            @ACCERT,
            @LIBELO,
            @SOREFE,
            @DADEVA,
            @DAFIVA,
            @COMMEN,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU);

END");
            // Each source row must supply a two-character COCANR that is unique under
            // French_CI_AS: ab and AB collide and stop the copy. Because char(2) pads, a
            // one-character code A is stored with a trailing space and still compares equal to A.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFERNR;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFERNR;", DestinationTableName = "belterex.RFERNR", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// One of three eleven-column tables, with RFREFI and RFTYER, that have no COVALI. Keyed on
        /// the two-character COCFCE.
        /// </summary>
        private void Create_RFFCEC()
        {
            // The clustered key stores rows in COCFCE order. After padding, every code occupies
            // exactly two characters.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFFCEC (
  COCFCE char(2) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RFFCEC_pk PRIMARY KEY CLUSTERED (COCFCE)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFFCEC", "Table de référence SIG des causes de cessation de contrat CPB.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "COCFCE", "Code de la cause de la cessation de contrat CPB.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "COMMEN", "Commentaire.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFFCEC", "COSU", "Code suppression.");
            // All four date values are taken as datetime. DCRE and DMAJ are rounded to whole
            // seconds by the CAST, and DADEVA and DAFIVA lose their time part when stored.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFFCEC_67
       @COCFCE char(2),
       @LIBELO varchar(30),
       @SOREFE varchar(30),
       @DADEVA datetime,
       @DAFIVA datetime,
       @COMMEN varchar(60),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1)
AS
BEGIN

     INSERT INTO belterex.RFFCEC
           (COCFCE,
            LIBELO,
            SOREFE,
            DADEVA,
            DAFIVA,
            COMMEN,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU)
     VALUES
           (@COCFCE,
            @LIBELO,
            @SOREFE,
            @DADEVA,
            @DAFIVA,
            @COMMEN,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU);

END");
            // The eleven columns are filled by position, so the EdeOld table needs the same count
            // in the same order. A different column count or order breaks the positional match,
            // and the copy fails or writes values into the wrong columns.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFFCEC;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFFCEC;", DestinationTableName = "belterex.RFFCEC", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// COCEGS is a second required code next to the one-character key INGECE. Only INGECE is in
        /// the key, so many rows may share a COCEGS.
        /// </summary>
        private void Create_RFINGC()
        {
            // Besides the key, LIBELO, DADEVA and the audit columns DCRE, DMAJ, COOC, COSI and
            // COSU are required. SOREFE, DAFIVA and COMMEN may be null.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFINGC (
  INGECE char(1) COLLATE French_CI_AS NOT NULL,
  COCEGS char(1) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RFINGC_pk PRIMARY KEY CLUSTERED (INGECE)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFINGC", "Table de référence SIG des indicateurs de généalogie certifiée.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "INGECE", "Code d'indicateur de généalogie certifiée.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "COCEGS", "Code de certification de la généalogie.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "COMMEN", "Commentaire.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFINGC", "COSU", "Code suppression.");
            // COCEGS passes straight through as char(1). The date handling matches the other
            // datetime-based procedures: whole-second rounding for DCRE and DMAJ, and the time
            // dropped for DADEVA and DAFIVA.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFINGC_67
       @INGECE char(1),
       @COCEGS char(1),
       @LIBELO varchar(30),
       @SOREFE varchar(30),
       @DADEVA datetime,
       @DAFIVA datetime,
       @COMMEN varchar(60),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1)
AS
BEGIN

     INSERT INTO belterex.RFINGC
           (INGECE,
            COCEGS,
            LIBELO,
            SOREFE,
            DADEVA,
            DAFIVA,
            COMMEN,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU)
     VALUES
           (@INGECE,
            @COCEGS,
            @LIBELO,
            @SOREFE,
            @DADEVA,
            @DAFIVA,
            @COMMEN,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU);

END");
            // The copy relies on EdeOld.belterex.RFINGC having the same twelve columns in the same
            // order.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFINGC;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFINGC;", DestinationTableName = "belterex.RFINGC", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            // The count query and the reader read the same EdeOld table, so the two agree as long
            // as that table does not change between the two queries.
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// The largest table in this class, with seventeen columns: the four-character key COORGA,
        /// the required NOORGA, and optional address and location columns.
        /// </summary>
        private void Create_RFORGA()
        {
            // COPOST, NUDEPA and NUCOMM are varchar, not numbers, so leading zeros survive: 01000
            // keeps its five characters, where an int column would store 1000. Only COORGA,
            // NOORGA, COVALI, DCRE, DMAJ, COOC, COSI, COSU and DADEVA are NOT NULL.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFORGA (
  COORGA char(4) COLLATE French_CI_AS NOT NULL,
  NOORGA varchar(30) COLLATE French_CI_AS NOT NULL,
  COPOST varchar(5) COLLATE French_CI_AS NULL,
  NUDEPA varchar(2) COLLATE French_CI_AS NULL,
  NUCOMM varchar(3) COLLATE French_CI_AS NULL,
  ADRES1 varchar(30) COLLATE French_CI_AS NULL,
  ADRES2 varchar(30) COLLATE French_CI_AS NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFORGA_pk PRIMARY KEY CLUSTERED (COORGA)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // Seventeen column descriptions, one per column, each queued as a separate command and
            // attached by column name only.
            EnqueueAddTableDescription("belterex", "RFORGA", "Table de référence des organismes SIG.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "COORGA", "Code de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "NOORGA", "Nom de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "COPOST", "Code postal de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "NUDEPA", "Numéro de département de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "NUCOMM", "Code INSEE de la commune de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "ADRES1", "1ère ligne de l'adresse de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "ADRES2", "2ème ligne de l'adresse de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFORGA", "COMMEN", "Commentaire.");
            // The varchar parameters have the same widths as their columns, so a value longer
            // than, say, @COPOST's five characters is cut to five when bound, and the insert never
            // sees the excess.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFORGA_67
       @COORGA char(4),
       @NOORGA varchar(30),
       @COPOST varchar(5),
       @NUDEPA varchar(2),
       @NUCOMM varchar(3),
       @ADRES1 varchar(30),
       @ADRES2 varchar(30),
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

     INSERT INTO belterex.RFORGA
           (COORGA,
            NOORGA,
            COPOST,
            NUDEPA,
            NUCOMM,
            ADRES1,
            ADRES2,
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
           (@COORGA,
            @NOORGA,
            @COPOST,
            @NUDEPA,
            @NUCOMM,
            @ADRES1,
            @ADRES2,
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

END");
            // The copy stops on the first duplicate COORGA. With a char(4) key under a
            // case-insensitive collation, ab12 and AB12 count as the same code.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFORGA;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFORGA;", DestinationTableName = "belterex.RFORGA", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Stores pairs of a COORGA value and a COSIIN value, each starting on a DADELI date. The
        /// three-column key lets the same pair appear again with a different start date.
        /// </summary>
        private void Create_RFORSI()
        {
            // The rows (A001, one day, X) and (A001, a later day, X) are both accepted, but
            // repeating all three values is rejected. No foreign key is declared, so a COORGA or
            // COSIIN with no row in RFORGA or RFSITE is still stored.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFORSI (
  COORGA char(4) COLLATE French_CI_AS NOT NULL,
  DADELI date NOT NULL,
  COSIIN char(1) COLLATE French_CI_AS NOT NULL,
  DEFILI date NULL,
  COSICO char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFORSI_pk PRIMARY KEY CLUSTERED (COORGA, DADELI, COSIIN)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // Thirteen descriptions for thirteen columns, including the link dates DADELI and
            // DEFILI.
            EnqueueAddTableDescription("belterex", "RFORSI", "Table de référence des liens entre les organismes SIG et les sites informatiques SIG.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "COORGA", "Code de l'organisme.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "DADELI", "Date de début du lien.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "COSIIN", "Code du site informatique SIG.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "DEFILI", "Date de fin du lien.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "COSICO", "Code de situation courante.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFORSI", "COMMEN", "Commentaire.");
            // @DADELI and @DEFILI are datetime, but their columns are date, so the time part is
            // dropped on insert. Because DADELI is in the key, two calls with the same organisme
            // and site whose dates differ only by time of day collide on the primary key.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFORSI_67
       @COORGA char(4),
       @DADELI datetime,
       @COSIIN char(1),
       @DEFILI datetime,
       @COSICO char(1),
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

     INSERT INTO belterex.RFORSI
           (COORGA,
            DADELI,
            COSIIN,
            DEFILI,
            COSICO,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU,
            DADEVA,
            DAFIVA,
            COMMEN)
     VALUES
           (@COORGA,
            @DADELI,
            @COSIIN,
            @DEFILI,
            @COSICO,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU,
            @DADEVA,
            @DAFIVA,
            @COMMEN);

END");
            // The positional copy must bring DADELI in as the second column, since it is part of
            // the key. A source with its columns in another order would put other values into the
            // key.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFORSI;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFORSI;", DestinationTableName = "belterex.RFORSI", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Holds several values per parameter code: COPARA names the parameter, VAPARA holds one of
        /// its one-character values, and the pair forms the key.
        /// </summary>
        private void Create_RFPADI()
        {
            // For a code P00001, the values 1, 2 and 3 give three accepted rows, while a second 1,
            // or A next to a, is a duplicate. COPARA is char(6), so a shorter code is padded with
            // spaces to six characters.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFPADI (
  COPARA char(6) COLLATE French_CI_AS NOT NULL,
  VAPARA char(1) COLLATE French_CI_AS NOT NULL,
  LIPARA varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFPADI_pk PRIMARY KEY CLUSTERED (COPARA, VAPARA)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFPADI", "Table de référence SIG des paramètres divers.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "COPARA", "Code du paramètre.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "VAPARA", "Valeur du paramètre.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "LIPARA", "Libellé du paramètre.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFPADI", "COMMEN", "Commentaire.");
            // The thirteen parameters line up one-to-one with the thirteen columns. LIPARA takes
            // the place LIBELO has in the other tables and has the same thirty-character limit.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFPADI_67
       @COPARA char(6),
       @VAPARA char(1),
       @LIPARA varchar(30),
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

     INSERT INTO belterex.RFPADI
           (COPARA,
            VAPARA,
            LIPARA,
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
           (@COPARA,
            @VAPARA,
            @LIPARA,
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

END");
            // A duplicate (COPARA, VAPARA) pair in EdeOld stops the copy. A duplicate COPARA alone
            // is accepted.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFPADI;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFPADI;", DestinationTableName = "belterex.RFPADI", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Keyed on the two-character COPAIP. COPAA3 and COPANU are further required
        /// three-character codes, and LIBELO here may be null.
        /// </summary>
        private void Create_RFPAIP()
        {
            // COPANU is char(3) rather than a number, so a code such as 004 keeps its leading
            // zeros. Neither COPAA3 nor COPANU is declared unique, so two rows may share either of
            // them.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFPAIP (
  COPAIP char(2) COLLATE French_CI_AS NOT NULL,
  COPAA3 char(3) COLLATE French_CI_AS NOT NULL,
  COPANU char(3) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFPAIP_pk PRIMARY KEY CLUSTERED (COPAIP)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFPAIP", "Table de référence SIG des pays IPG.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COPAIP", "Code à 2 chiffres du pays.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COPAA3", "Code à 3 chiffres du pays.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COPANU", "Code numérique du pays.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFPAIP", "COMMEN", "Commentaire.");
            // Fourteen parameters, one per column. @COPAA3 and @COPANU are char(3), so a
            // two-character input is padded with a trailing space.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFPAIP_67
       @COPAIP char(2),
       @COPAA3 char(3),
       @COPANU char(3),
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

     INSERT INTO belterex.RFPAIP
           (COPAIP,
            COPAA3,
            COPANU,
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
           (@COPAIP,
            @COPAA3,
            @COPANU,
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

END");
            // A row with a null COPAA3 or COPANU fails the copy, because both are NOT NULL even
            // though LIBELO is not.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFPAIP;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFPAIP;", DestinationTableName = "belterex.RFPAIP", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// The table behind V_RACE. CORABO is the two-character key, and CORABR is a second code in
        /// the same table; no constraint requires CORABR to match an existing CORABO.
        /// </summary>
        private void Create_RFRACE()
        {
            // SOREFE is NOT NULL in this table, so a source row without it stops the copy. DUGEST
            // is a nullable smallint, so it can hold values from -32768 to 32767. TYRACE and
            // INRAPU are nullable single characters.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFRACE (
  CORABO char(2) COLLATE French_CI_AS NOT NULL,
  CORABR char(2) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NOT NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  TYRACE char(1) COLLATE French_CI_AS NULL,
  INRAPU char(1) COLLATE French_CI_AS NULL,
  DUGEST smallint NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFRACE_pk PRIMARY KEY CLUSTERED (CORABO)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFRACE", "Table de référence SIG des races bovines.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "CORABO", "Code race bovine.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "CORABR", "Code race bovine de rattachement.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "TYRACE", "Type de race.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "INRAPU", "Indicateur de race pure.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "DUGEST", "Durée de gestation de référence de la race.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFRACE", "COMMEN", "Commentaire.");
            // @DUGEST is smallint like its column, so the value passes through unchanged. The
            // dates are handled as in the other datetime-based procedures.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFRACE_67
       @CORABO char(2),
       @CORABR char(2),
       @LIBELO varchar(30),
       @SOREFE varchar(30),
       @COVALI char(1),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1),
       @TYRACE char(1),
       @INRAPU char(1),
       @DUGEST smallint,
       @DADEVA datetime,
       @DAFIVA datetime,
       @COMMEN varchar(60)
AS
BEGIN

     INSERT INTO belterex.RFRACE
           (CORABO,
            CORABR,
            LIBELO,
            SOREFE,
            COVALI,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU,
            TYRACE,
            INRAPU,
            DUGEST,
            DADEVA,
            DAFIVA,
            COMMEN)
     VALUES
           (@CORABO,
            @CORABR,
            @LIBELO,
            @SOREFE,
            @COVALI,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU,
            @TYRACE,
            @INRAPU,
            @DUGEST,
            @DADEVA,
            @DAFIVA,
            @COMMEN);

END");
            // Sixteen columns copied by position. DUGEST's smallint slot must line up with a
            // numeric column in EdeOld, or the copy fails on type conversion.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFRACE;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFRACE;", DestinationTableName = "belterex.RFRACE", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            // V_RACE reads these rows once it exists, so what the view returns depends on this
            // copy and on matches in Elevage.
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Eleven columns keyed on the two-character COCRFI, in the same column order as RFFCEC.
        /// </summary>
        private void Create_RFREFI()
        {
            // No COVALI column here. Besides the key, only LIBELO, DADEVA and the audit columns
            // are required.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFREFI (
  COCRFI char(2) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RFREFI_pk PRIMARY KEY CLUSTERED (COCRFI)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFREFI", "Table de référence SIG des causes de refus de filiation.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "COCRFI", "Code de la cause de refus de filiation.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "COMMEN", "Commentaire.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFREFI", "COSU", "Code suppression.");
            // DCRE and DMAJ are cast to datetime2(0) and rounded to whole seconds. DADEVA and
            // DAFIVA lose their time of day in the date columns.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFREFI_67
       @COCRFI char(2),
       @LIBELO varchar(30),
       @SOREFE varchar(30),
       @DADEVA datetime,
       @DAFIVA datetime,
       @COMMEN varchar(60),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1)
AS
BEGIN

     INSERT INTO belterex.RFREFI
           (COCRFI,
            LIBELO,
            SOREFE,
            DADEVA,
            DAFIVA,
            COMMEN,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU)
     VALUES
           (@COCRFI,
            @LIBELO,
            @SOREFE,
            @DADEVA,
            @DAFIVA,
            @COMMEN,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU);

END");
            // Eleven columns filled by position from EdeOld, with a duplicate COCRFI stopping the
            // copy.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFREFI;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFREFI;", DestinationTableName = "belterex.RFREFI", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Keyed on SICIVI, the only key in this class declared varchar rather than char. The
        /// procedure trims it before storing.
        /// </summary>
        private void Create_RFSICI()
        {
            // SICIVI and LIBECO are both varchar(4), and SOREFE is NOT NULL. SQL Server ignores
            // trailing spaces when comparing, so M and M followed by a space are the same key,
            // even though varchar would store them differently.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFSICI (
  SICIVI varchar(4) COLLATE French_CI_AS NOT NULL,
  LIBECO varchar(4) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NOT NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFSICI_pk PRIMARY KEY CLUSTERED (SICIVI)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFSICI", "Table de référence SIG des civilités.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "SICIVI", "Code de la civilité.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "LIBECO", "Libellé court.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFSICI", "COMMEN", "Commentaire.");
            // RTRIM applies only to @SICIVI: M followed by two spaces is stored as the single
            // character M, which keeps trailing spaces out of the key. The bulk copy bypasses this
            // procedure, so copied rows keep whatever trailing spaces EdeOld holds.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFSICI_67
       @SICIVI varchar(4),
       @LIBECO varchar(4),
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

     INSERT INTO belterex.RFSICI
           (SICIVI,
            LIBECO,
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
           (RTRIM(@SICIVI),
            @LIBECO,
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

END");
            // Copied rows are not trimmed, so a source value ending in spaces is stored with them.
            // It still collides with its trimmed form on the key.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFSICI;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFSICI;", DestinationTableName = "belterex.RFSICI", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Same twelve-column layout as RFEIPG, keyed on the one-character CASORT.
        /// </summary>
        private void Create_RFSIPG()
        {
            // Case-insensitive keys mean that c and C are one code. Only one of them can be
            // stored, and the copy fails on the second.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFSIPG (
  CASORT char(1) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFSIPG_pk PRIMARY KEY CLUSTERED (CASORT)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFSIPG", "Table de référence SIG des causes de sortie IPG.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "CASORT", "Code de la cause de sortie IPG.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFSIPG", "COMMEN", "Commentaire.");
            // Parameters in column order. DCRE and DMAJ are cast, and DADEVA and DAFIVA are
            // converted implicitly to date.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFSIPG_67
       @CASORT char(1),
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

     INSERT INTO belterex.RFSIPG
           (CASORT,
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
           (@CASORT,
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

END");
            // Copies twelve columns by position from EdeOld.belterex.RFSIPG.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFSIPG;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFSIPG;", DestinationTableName = "belterex.RFSIPG", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Keyed on the one-character COSIIN, the same column name and type that RFORSI uses. No
        /// foreign key links the two tables.
        /// </summary>
        private void Create_RFSITE()
        {
            // ADRES1 is required here and ADRES2 is optional. LIBELO, COVALI, the audit columns
            // and DADEVA must also be present on every row.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFSITE (
  COSIIN char(1) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  ADRES1 varchar(30) COLLATE French_CI_AS NOT NULL,
  ADRES2 varchar(30) COLLATE French_CI_AS NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI varchar(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  CONSTRAINT RFSITE_pk PRIMARY KEY CLUSTERED (COSIIN)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFSITE", "Table de référence SIG des sites informatiques IPG.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "COSIIN", "Code du site informatique.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "LIBELO", "Libellé long du site informatique.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "ADRES1", "1ère ligne d'adresse du site informatique.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "ADRES2", "2ème ligne d'adresse du site informatique.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFSITE", "COMMEN", "Commentaire.");
            // Fourteen parameters in column order. The two thirty-character address parameters
            // truncate longer input when bound.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFSITE_67
       @COSIIN char(1),
       @LIBELO varchar(30),
       @ADRES1 varchar(30),
       @ADRES2 varchar(30),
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

     INSERT INTO belterex.RFSITE
           (COSIIN,
            LIBELO,
            ADRES1,
            ADRES2,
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
           (@COSIIN,
            @LIBELO,
            @ADRES1,
            @ADRES2,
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

END");
            // A null ADRES1 in the source stops the copy, because the column is NOT NULL.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFSITE;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFSITE;", DestinationTableName = "belterex.RFSITE", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Keyed on the two-character COTYEI. Like RFERNR, it places its dates and comment before
        /// the audit columns, and it also keeps COVALI.
        /// </summary>
        private void Create_RFTYEI()
        {
            // The table order is key, labels, COVALI, dates, comment, then audit columns. This is
            // the order the positional copy depends on.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFTYEI (
  COTYEI char(2) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RFTYEI_pk PRIMARY KEY CLUSTERED (COTYEI)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFTYEI", "Table de référence SIG des types d'exploitation IPG.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "COTYEI", "Code du type d'exploitation IPG.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "COMMEN", "Commentaire.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFTYEI", "COSU", "Code suppression.");
            // The parameter list puts the audit columns before the dates, unlike the table. The
            // INSERT names every column, so each value still lands in the right place.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFTYEI_67
       @COTYEI char(2),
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

     INSERT INTO belterex.RFTYEI
           (COTYEI,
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
           (@COTYEI,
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

END");
            // The copy follows the table's column order, not the procedure's, because it matches
            // EdeOld's columns by position.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFTYEI;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFTYEI;", DestinationTableName = "belterex.RFTYEI", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Eleven columns keyed on the two-character TYEVRE, with the same order as RFFCEC and
        /// RFREFI.
        /// </summary>
        private void Create_RFTYER()
        {
            // No COVALI column. A source row with a null LIBELO or DADEVA stops the copy.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFTYER (
  TYEVRE char(2) COLLATE French_CI_AS NOT NULL,
  LIBELO varchar(30) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  DADEVA date NOT NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RFTYER_pk PRIMARY KEY CLUSTERED (TYEVRE)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueAddTableDescription("belterex", "RFTYER", "Table de référence SIG des type d'évènement de reproduction.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "TYEVRE", "Code du type d'évèvement de reproduction.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "LIBELO", "Libellé long.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "COMMEN", "Commentaire.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFTYER", "COSU", "Code suppression.");
            // DCRE and DMAJ are rounded to whole seconds. DADEVA and DAFIVA keep only the day.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFTYER_67
       @TYEVRE char(2),
       @LIBELO varchar(30),
       @SOREFE varchar(30),
       @DADEVA datetime,
       @DAFIVA datetime,
       @COMMEN varchar(60),
       @DCRE datetime,
       @DMAJ datetime,
       @COOC char(4),
       @COSI char(1),
       @COSU char(1)
AS
BEGIN

     INSERT INTO belterex.RFTYER
           (TYEVRE,
            LIBELO,
            SOREFE,
            DADEVA,
            DAFIVA,
            COMMEN,
            DCRE,
            DMAJ,
            COOC,
            COSI,
            COSU)
     VALUES
           (@TYEVRE,
            @LIBELO,
            @SOREFE,
            @DADEVA,
            @DAFIVA,
            @COMMEN,
            CAST(@DCRE AS datetime2(0)),
            CAST(@DMAJ AS datetime2(0)),
            @COOC,
            @COSI,
            @COSU);

END");
            // Eleven columns copied by position from EdeOld.belterex.RFTYER.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFTYER;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFTYER;", DestinationTableName = "belterex.RFTYER", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// The only table here without a primary key. Its rows carry an int VALEUR and a
        /// one-character TYVALE under a six-character CODURE.
        /// </summary>
        private void Create_RFVADU()
        {
            // With no key in this CREATE TABLE, the definition accepts any number of rows sharing
            // a CODURE, so the duplicate-key rejection seen in the other tables' copies does not
            // arise here. DADEVA may be null in this table. VALEUR is int, ranging from
            // -2147483648 to 2147483647.
            EnqueueWithInfo(@"CREATE TABLE belterex.RFVADU (
  CODURE char(6) COLLATE French_CI_AS NOT NULL,
  VALEUR int NOT NULL,
  TYVALE char(1) COLLATE French_CI_AS NOT NULL,
  SOREFE varchar(30) COLLATE French_CI_AS NULL,
  COVALI char(1) COLLATE French_CI_AS NOT NULL,
  DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL,
  COOC char(4) COLLATE French_CI_AS NOT NULL,
  COSI char(1) COLLATE French_CI_AS NOT NULL,
  COSU char(1) COLLATE French_CI_AS NOT NULL,
  DADEVA date NULL,
  DAFIVA date NULL,
  COMMEN varchar(60) COLLATE French_CI_AS NULL
)
ON [PRIMARY]");
            // Queued after the CREATE TABLE because it needs the table to exist, and before the
            // bulk copy, so the index is maintained as rows arrive instead of being built
            // afterwards.
            EnqueueCreateIndex("belterex", "RFVADU", "RFVADU_idx", "CODURE");
            EnqueueAddTableDescription("belterex", "RFVADU", "Table de référence SIG des valeurs de durée.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "CODURE", "Code de la durée.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "VALEUR", "Valeur de la durée.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "TYVALE", "Type de valeur.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "SOREFE", "Source de la référence.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "COVALI", "Code de validité.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "DCRE", "Date de création de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "DMAJ", "Date de mise à jour de l'enregistrement SIG.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "COOC", "Code de l'organisme collecteur de l'information.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "COSI", "Code du site d'apport.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "COSU", "Code suppression.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "DADEVA", "Date de début de validité.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "DAFIVA", "Date de fin de validité.");
            EnqueueAddColumnDescription("belterex", "RFVADU", "COMMEN", "Commentaire.");
            // @VALEUR is int like its column. Date handling matches the other procedures, and
            // DADEVA can be passed as null here.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_X_RFVADU_67
       @CODURE char(6),
       @VALEUR int,
       @TYVALE char(1),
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

     INSERT INTO belterex.RFVADU
           (CODURE,
            VALEUR,
            TYVALE,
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
           (@CODURE,
            @VALEUR,
            @TYVALE,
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

END");
            // A plain heap receives the copy, so identical rows in EdeOld are copied as identical
            // rows here.
            SqlServerQueryBulkCopyParams bcpParams = new SqlServerQueryBulkCopyParams { SourceDBId = LordarenDatabases.EdeOld, SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RFVADU;", SourceSqlReaderCommand = "SELECT * FROM belterex.RFVADU;", DestinationTableName = "belterex.RFVADU", BatchSize = 50, NotifyAfter = 100, TimeOut = 0, Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default };
            EnqueueBulkCopy(bcpParams);
        }

        /// <summary>
        /// Queues the single view. It runs last because it needs both RFRACE and the Elevage table
        /// reached through the remote schema.
        /// </summary>
        private void Create_Views()
        {
            // The INNER JOIN keeps only races whose CORABO equals a Code in the Elevage table. A
            // race with no match disappears from the view, and a race matching two Code rows
            // appears twice, once per TypeProduction. The column list is written out, so a column
            // added to RFRACE later does not appear in V_RACE until it is added here.
            EnqueueWithInfo(@"CREATE VIEW belterex.V_RACE
AS
  SELECT r.CORABO,
         r.CORABR,
         r.LIBELO,
         r.SOREFE,
         r.COVALI,
         r.DCRE,
         r.DMAJ,
         r.COOC,
         r.COSI,
         r.COSU,
         r.TYRACE,
         r.INRAPU,
         r.DUGEST,
         r.DADEVA,
         r.DAFIVA,
         r.COMMEN,
         ty.TypeProduction
  FROM belterex.RFRACE r
  INNER JOIN remote.ref_RACE_TYPEPROD ty
  ON r.CORABO = ty.Code;");
        }
        #endregion
    }
}
