/*
 * Builds an ordered series of SQL steps that create nine belterex tables in the destination
 * database, followed by four schema-bound reporting views. FillSqlCommands is the only entry
 * point: it calls one private method per table and then Create_Views, and this class keeps no
 * fields, so the calls in FillSqlCommands and inside each method set the order in which the steps
 * are queued. Each table method sends a CREATE TABLE and then, in an order that varies by table,
 * indexes, descriptions, a CREATE PROCEDURE and a bulk copy whose reader selects every column of
 * the same table in EdeOld. The procedures turn text dates and 'O' flags into typed values and
 * compute derived columns for rows inserted later, while the bulk copies move the existing rows as
 * stored, so the derived columns of copied rows hold whatever the source already had.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;
using System;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// This upgrade step moves the sheep and goat data into the RendaTo database. For each table it
/// creates the table, its insert procedure and its descriptions, then copies the existing rows from
/// the EdeOld database. It creates the reporting views last.
/// </summary>
internal class Migrate0006To0007(IServiceProvider serviceProvider) : BaseSqlServerDapperUpdater(LordarenDatabases.RendaTo, serviceProvider)
{
    /// <summary>
    /// Does nothing but call the table methods and then the view method in a fixed order; each of
    /// them works only through the base class's Enqueue helpers and shares no state with the
    /// others.
    /// </summary>
    protected override void FillSqlCommands()
    {
        // None of the nine tables declares a foreign key and no procedure reads another table, so
        // the table methods do not depend on one another's order; only Create_Views depends on
        // what comes before it.
        Create_CIRA();
        // CIRC is the one table loaded before its indexes, descriptions and procedure exist: its
        // bulk copy writes into a text HeureEvt column, which is only converted to time after the
        // copy.
        Create_CIRC();
        Create_PRECIRC();
        Create_COMOC();
        Create_FOC();
        Create_ROC();
        Create_ROCBL();
        Create_ROCBC();
        // REPOC and FOC are linked only by V_REPOC_I1_SEUL, which is created later, so their
        // relative order here does not matter.
        Create_REPOC();
        // Must stay last: every view is WITH SCHEMABINDING, so SQL Server rejects each CREATE VIEW
        // unless REPOC, FOC and ROC already exist with every column the view names, and the last
        // view also binds to the two views created just before it.
        Create_Views();
    }

    /// <summary>
    /// One row per animal listed in a movement, keyed by movement identifier, country code, animal
    /// number, number type and species. The same animal number can therefore appear twice in one
    /// movement only if its number type or species differs. No secondary index is created; lookups
    /// by Identifiant alone can still use the leading column of the clustered key.
    /// </summary>
    private void Create_CIRA()
    {
        // With IGNORE_DUP_KEY OFF, a second row carrying the same five key values makes the insert
        // or the copy batch fail with an error instead of being skipped. Cause is the only
        // nullable column.
        EnqueueWithInfo(
           "CREATE TABLE belterex.CIRA (" + Environment.NewLine +
           "  Identifiant varchar(20) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpAnim char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  NuAnim varchar(14) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TypNum char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Espece char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Cause char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  Mort bit NOT NULL," + Environment.NewLine +
           "  Derogataire bit NOT NULL," + Environment.NewLine +
           "  CONSTRAINT CIRA_pk PRIMARY KEY CLUSTERED (Identifiant, CpAnim, NuAnim, TypNum, Espece)" + Environment.NewLine +
           "    WITH (" + Environment.NewLine +
           "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
           "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        // Descriptions depend only on the table and column names, so renaming a column in the
        // CREATE TABLE above means changing its matching description call too.
        EnqueueAddTableDescription("belterex", "CIRA", "Table des animaux listés dans une circulation ovins/caprins.");

        EnqueueAddColumnDescription("belterex", "CIRA", "Identifiant", "Identifiant SIMOC de la circulation.");
        EnqueueAddColumnDescription("belterex", "CIRA", "CpAnim", "Code pays de l'animal.");
        EnqueueAddColumnDescription("belterex", "CIRA", "NuAnim", "Numéro national de l'animal.");
        // TypNum and Espece are both part of the key, so the letters listed in these two
        // descriptions are what keep otherwise identical animal numbers apart.
        EnqueueAddColumnDescription("belterex", "CIRA", "TypNum", "Type de numéro (V = Visuel, E = RFID).");
        EnqueueAddColumnDescription("belterex", "CIRA", "Espece", "Espèce (C = Caprin, O = Ovin).");
        EnqueueAddColumnDescription("belterex", "CIRA", "Cause", "Cause d'entrée ou de sortie.");
        // Mort and Derogataire are stored as bit, while callers of the procedure send the
        // character 'O' for true.
        EnqueueAddColumnDescription("belterex", "CIRA", "Mort", "Témoin d'animal mort.");
        EnqueueAddColumnDescription("belterex", "CIRA", "Derogataire", "Témoin d'animal dérogataire (si non, ce sont des reproducteurs ou réformes).");

        // Takes the two flags as char(1) text and stores bits: only 'O' gives 1, and any other
        // value, NULL included, falls to the ELSE branch and gives 0, because a comparison with
        // NULL is not true. NuAnim is right-trimmed, so a number sent with trailing spaces is
        // stored without them. Every other parameter goes in unchanged, so a NULL for a key column
        // fails the insert.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_CIRA" + Environment.NewLine +
           "      @Identifiant varchar(20)," + Environment.NewLine +
           "      @CpAnim char(2)," + Environment.NewLine +
           "      @NuAnim varchar(14)," + Environment.NewLine +
           "      @TypNum char(1)," + Environment.NewLine +
           "      @Espece char(1)," + Environment.NewLine +
           "      @Cause char(1)," + Environment.NewLine +
           "      @Mort char(1)," + Environment.NewLine +
           "      @Derogataire char(1)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +
           "    DECLARE @bMort bit;" + Environment.NewLine +
           "    IF (@Mort='O')" + Environment.NewLine +
           "       SET @bMort=1;" + Environment.NewLine +
           "    ELSE" + Environment.NewLine +
           "       SET @bMort=0;" + Environment.NewLine + Environment.NewLine +
           "    DECLARE @bDerogataire bit;" + Environment.NewLine +
           "    IF (@Derogataire='O')" + Environment.NewLine +
           "       SET @bDerogataire=1;" + Environment.NewLine +
           "    ELSE" + Environment.NewLine +
           "       SET @bDerogataire=0;" + Environment.NewLine + Environment.NewLine +

           "    INSERT INTO belterex.CIRA" + Environment.NewLine +
           "        (Identifiant," + Environment.NewLine +
           "         CpAnim," + Environment.NewLine +
           "         NuAnim," + Environment.NewLine +
           "         TypNum," + Environment.NewLine +
           "         Espece," + Environment.NewLine +
           "         Cause," + Environment.NewLine +
           "         Mort," + Environment.NewLine +
           "         Derogataire)" + Environment.NewLine + 
           "    VALUES" + Environment.NewLine +
           "        (@Identifiant," + Environment.NewLine +
           "         @CpAnim," + Environment.NewLine +
           "         RTRIM(@NuAnim)," + Environment.NewLine +
           "         @TypNum," + Environment.NewLine +
           "         @Espece," + Environment.NewLine +
           "         @Cause," + Environment.NewLine +
           "         @bMort," + Environment.NewLine +
           "         @bDerogataire);" + Environment.NewLine + Environment.NewLine +

           "END");

        // The reader selects every column of belterex.CIRA in EdeOld, so the old and new tables
        // need matching columns for the copy to line up. Copied Mort and Derogataire values arrive
        // as already stored and never pass through the 'O' test in the procedure. CIRA, CIRC and
        // REPOC use batches of 2500 and notify every 10000 rows; the other six tables use 500 and
        // 1000. SqlBulkCopyOptions.Default sets none of the optional flags, such as KeepIdentity,
        // CheckConstraints, FireTriggers, KeepNulls or TableLock.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CIRA;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CIRA;",
            DestinationTableName = "belterex.CIRA",
            BatchSize = 2500,
            NotifyAfter = 10000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        // Queued after the table and its clustered key, so the key is already enforced while the
        // old rows load and a duplicated animal in the source stops the copy.
        EnqueueBulkCopy(cp);
    }

    /// <summary>
    /// Movement headers, keyed by Identifiant alone. Several columns are derived from others: the
    /// week and month strings, the combined date and time, and the numeric part of the identifier.
    /// The procedure computes them for new rows, while rows copied from EdeOld keep the values
    /// already stored there.
    /// </summary>
    private void Create_CIRC()
    {
        // HeureEvt starts as varchar(8) and is turned into time by the ALTER that follows the
        // copy, so the copy writes into a text column. Nine columns are nullable: the
        // slaughterhouse and grouping-centre identifiers, RefExt, HeureEvt, CamionVide,
        // Observation, TDEnvoi and IdentifiantNumerique.
        EnqueueWithInfo(
           "CREATE TABLE belterex.CIRC (" + Environment.NewLine +
           "  Identifiant varchar(20) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TypeExpNot char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpCheptelNot char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CheptelNot varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpNumAgrementNot varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  NumAgrementNot varchar(14) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  SirenNot varchar(14) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  RefExt varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  TypeCirc char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TDNotif date NOT NULL," + Environment.NewLine +
           "  ModeNotif char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TDEvt date NOT NULL," + Environment.NewLine +
           "  HeureEvt varchar(8) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  NbOvins int NOT NULL," + Environment.NewLine +
           "  NbCaprins int NOT NULL," + Environment.NewLine +
           "  NbMorts int NOT NULL," + Environment.NewLine +
           "  CamionVide varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  Observation varchar(100) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  TDEnvoi date NULL," + Environment.NewLine +
           "  Departement char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  IdentifiantNumerique int NULL," + Environment.NewLine +
           "  SemaineNotif char(7) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  MoisNotif char(7) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  DateHeureEvt datetime2(0) NOT NULL," + Environment.NewLine +
           "  SemaineEvt char(7) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  MoisEvt char(7) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CONSTRAINT CIRC_pk PRIMARY KEY CLUSTERED (Identifiant)" + Environment.NewLine +
           "    WITH (" + Environment.NewLine +
           "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
           "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        // Runs while the clustered key is the only index, so the eight secondary indexes queued
        // below are built once over the loaded rows rather than kept up to date row by row during
        // the load.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CIRC;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CIRC;",
            DestinationTableName = "belterex.CIRC",
            BatchSize = 2500,
            NotifyAfter = 10000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        // Must come before the ALTER below, because the copied HeureEvt text is only converted
        // once it is in the table.
        EnqueueBulkCopy(cp);

        // Converts every stored HeureEvt value to time in place. Each non-NULL value must read as
        // a time of day such as '14:30:00'; a single value that does not makes the ALTER fail as a
        // whole, and the column stays varchar(8). After this step, the procedure's varchar
        // @HeureEvt is converted implicitly when it is inserted into the time column.
        Enqueue("ALTER TABLE belterex.CIRC ALTER COLUMN HeureEvt time NULL;");

        // Each composite index leads with its first column (CpCheptelNot, SemaineNotif,
        // SemaineEvt). It can therefore serve lookups on that column alone or on the pair, but not
        // on CheptelNot, MoisNotif or MoisEvt alone.
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx", "TypeExpNot");
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx2", "CpCheptelNot, CheptelNot");
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx3", "TypeCirc");
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx4", "TDNotif");
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx5", "TDEvt");
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx6", "Departement");
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx7", "SemaineNotif, MoisNotif");
        EnqueueCreateIndex("belterex", "CIRC", "CIRC_idx8", "SemaineEvt, MoisEvt");

        // Descriptions are queued after the ALTER, so they attach to the final shape of HeureEvt.
        EnqueueAddTableDescription("belterex", "CIRC", "Table des circulations ovins/caprins.");

        EnqueueAddColumnDescription("belterex", "CIRC", "Identifiant", "Identifiant SIMOC de la circulation.");
        EnqueueAddColumnDescription("belterex", "CIRC", "TypeExpNot", "Type d’exploitation notifiante.");
        EnqueueAddColumnDescription("belterex", "CIRC", "CpCheptelNot", "Code pays du cheptel notifiant.");
        EnqueueAddColumnDescription("belterex", "CIRC", "CheptelNot", "Numéro du cheptel notifiant.");
        EnqueueAddColumnDescription("belterex", "CIRC", "CpNumAgrementNot", "Code pays du numéro d’agrément (abattoir).");
        EnqueueAddColumnDescription("belterex", "CIRC", "NumAgrementNot", "Numéro d’agrément (abattoir).");
        EnqueueAddColumnDescription("belterex", "CIRC", "SirenNot", "Numéro SIREN (centre d’allotement).");
        EnqueueAddColumnDescription("belterex", "CIRC", "RefExt", "Référence externe.");
        EnqueueAddColumnDescription("belterex", "CIRC", "TypeCirc", "Type de circulation (C = Chargement, D = Déchargement).");
        // TDNotif and TDEvt are NOT NULL, so a NULL or unreadable date passed to the procedure
        // stops the insert.
        EnqueueAddColumnDescription("belterex", "CIRC", "TDNotif", "Date de notification.");
        EnqueueAddColumnDescription("belterex", "CIRC", "ModeNotif", "Mode de notification.");
        EnqueueAddColumnDescription("belterex", "CIRC", "TDEvt", "Date de l'évènement.");
        // HH:MM:SS is also the text form read by the procedure's CONVERT style 8 for @HeureEvt.
        EnqueueAddColumnDescription("belterex", "CIRC", "HeureEvt", "Heure de l’évènement (HH:MM:SS).");
        EnqueueAddColumnDescription("belterex", "CIRC", "NbOvins", "Nombre d’ovins concernés par la circulation.");
        EnqueueAddColumnDescription("belterex", "CIRC", "NbCaprins", "Nombre de caprins concernés par la circulation.");
        EnqueueAddColumnDescription("belterex", "CIRC", "NbMorts", "Nombre d’animaux morts constatés lors d’un déchargement.");
        // CamionVide is a nullable varchar(1) that the procedure passes through as given, unlike
        // the flags in CIRA, which it converts to bit.
        EnqueueAddColumnDescription("belterex", "CIRC", "CamionVide", "Temoin de camion vide.");
        EnqueueAddColumnDescription("belterex", "CIRC", "Observation", "Observation concernant la circulation.");
        // TDEnvoi accepts NULL, and the procedure's CONVERT of a NULL @TDEnvoi yields NULL, so a
        // movement not yet sent is stored without a date.
        EnqueueAddColumnDescription("belterex", "CIRC", "TDEnvoi", "Date d'envoi à OVINFOS.");
        EnqueueAddColumnDescription("belterex", "CIRC", "Departement", "Département.");
        // Filled by the procedure with the last eight characters of the trimmed Identifiant read
        // as an int, or NULL when the identifier starts with the fixed prefix it tests.
        EnqueueAddColumnDescription("belterex", "CIRC", "IdentifiantNumerique", "Partie numérique de l'identifiant SIMOC.");
        // The week strings use DATEPART(ww), where week 1 is the week holding 1 January and week
        // boundaries follow the session's DATEFIRST setting. The same date can therefore give
        // different weeks in sessions with different settings. The year part is the calendar year,
        // so 2021-01-01 always gives '2021-01'.
        EnqueueAddColumnDescription("belterex", "CIRC", "SemaineNotif", "Semaine de la notification.");
        EnqueueAddColumnDescription("belterex", "CIRC", "MoisNotif", "Mois de la notification.");
        // The procedure builds this value as datetime and casts it to datetime2(0), which keeps
        // whole seconds; TDEvt stores only the date part of the same datetime.
        EnqueueAddColumnDescription("belterex", "CIRC", "DateHeureEvt", "Date et heure de l'évènement.");
        EnqueueAddColumnDescription("belterex", "CIRC", "SemaineEvt", "Semaine de l'évènement.");
        EnqueueAddColumnDescription("belterex", "CIRC", "MoisEvt", "Mois de l'évènement.");

        // Dates arrive as yyyy.mm.dd text (CONVERT style 102) and HeureEvt as hh:mi:ss (style 8).
        // The time is read as a datetime on 1900-01-01 and added to the event date: '2021.03.15'
        // with '14:30:00' gives 2021-03-15 14:30:00, and a NULL HeureEvt gives midnight. The month
        // pads with RIGHT('00'+n,2), so March gives '003', then '03', then '2021-03'. Any
        // identifier without the tested prefix must end in digits: a trailing '00012345' gives
        // 12345, and a non-digit there fails the insert.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_CIRC" + Environment.NewLine +
           "      @Identifiant varchar(20)," + Environment.NewLine +
           "      @TypeExpNot char(2)," + Environment.NewLine +
           "      @CpCheptelNot char(2)," + Environment.NewLine +
           "      @CheptelNot varchar(12)," + Environment.NewLine +
           "      @CpNumAgrementNot varchar(2)," + Environment.NewLine +
           "      @NumAgrementNot varchar(14)," + Environment.NewLine +
           "      @SirenNot varchar(14)," + Environment.NewLine +
           "      @RefExt varchar(20)," + Environment.NewLine +
           "      @TypeCirc char(1)," + Environment.NewLine +
           "      @TDNotif varchar(10)," + Environment.NewLine +
           "      @ModeNotif char(1)," + Environment.NewLine +
           "      @TDEvt varchar(10)," + Environment.NewLine +
           "      @HeureEvt varchar(8)," + Environment.NewLine +
           "      @NbOvins int," + Environment.NewLine +
           "      @NbCaprins int," + Environment.NewLine +
           "      @NbMorts int," + Environment.NewLine +
           "      @CamionVide varchar(1)," + Environment.NewLine +
           "      @Observation varchar(100)," + Environment.NewLine +
           "      @TDEnvoi varchar(10)," + Environment.NewLine +
           "      @Departement varchar(2)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +
           "    DECLARE @DateNotif date;" + Environment.NewLine +
           "    DECLARE @DateEvt datetime;" + Environment.NewLine + Environment.NewLine +
           "    SELECT @DateNotif = CONVERT(date, @TDNotif, 102);" + Environment.NewLine +
           "    SELECT @DateEvt = CONVERT(datetime, @TDEvt, 102);" + Environment.NewLine + Environment.NewLine +
           "    DECLARE @DateHeureEvt datetime;" + Environment.NewLine +
           "    IF (@HeureEvt IS NULL)" + Environment.NewLine +
           "       SELECT @DateHeureEvt=@DateEvt" + Environment.NewLine +
           "    ELSE" + Environment.NewLine +
           "       SELECT @DateHeureEvt=@DateEvt + CONVERT(datetime, @HeureEvt, 8);" + Environment.NewLine + Environment.NewLine +
           "    DECLARE @MoisNotif char(7);" + Environment.NewLine +
           "    DECLARE @SemaineNotif char(7);" + Environment.NewLine +
           "    SELECT @MoisNotif = CAST(YEAR(@DateNotif) AS CHAR(4)) + '-' + RIGHT('00'+CAST(MONTH(@DateNotif) AS VARCHAR(2)),2);" + Environment.NewLine +
           "    SELECT @SemaineNotif = CAST(YEAR(@DateNotif) AS CHAR(4)) + '-' + RIGHT('00'+CAST(DatePart(ww,@DateNotif) AS VARCHAR(2)),2);" + Environment.NewLine + Environment.NewLine +
           "    DECLARE @IdentifiantNumerique int;" + Environment.NewLine + Environment.NewLine +
           "    IF (LEFT(@Identifiant, 7) = 'S031BDN')" + Environment.NewLine +
           "       SELECT @IdentifiantNumerique=NULL" + Environment.NewLine +
           "    ELSE" + Environment.NewLine +
           "       SELECT @IdentifiantNumerique=CONVERT(int, RIGHT(RTRIM(@Identifiant),8));" + Environment.NewLine + Environment.NewLine +
           "    DECLARE @MoisEvt char(7);" + Environment.NewLine +
           "    DECLARE @SemaineEvt char(7);" + Environment.NewLine +
           "    SELECT @MoisEvt = CAST(YEAR(@DateEvt) AS CHAR(4)) + '-' + RIGHT('00'+CAST(MONTH(@DateEvt) AS VARCHAR(2)),2);" + Environment.NewLine +
           "    SELECT @SemaineEvt = CAST(YEAR(@DateEvt) AS CHAR(4)) + '-' + RIGHT('00'+CAST(DatePart(ww,@DateEvt) AS VARCHAR(2)),2);" + Environment.NewLine + Environment.NewLine +
           "    INSERT INTO belterex.CIRC" + Environment.NewLine +
           "        (Identifiant," + Environment.NewLine +
           "         TypeExpNot," + Environment.NewLine +
           "         CpCheptelNot," + Environment.NewLine +
           "         CheptelNot," + Environment.NewLine +
           "         CpNumAgrementNot," + Environment.NewLine +
           "         NumAgrementNot," + Environment.NewLine +
           "         SirenNot," + Environment.NewLine +
           "         RefExt," + Environment.NewLine +
           "         TypeCirc," + Environment.NewLine +
           "         TDNotif," + Environment.NewLine +
           "         ModeNotif," + Environment.NewLine +
           "         TDEvt," + Environment.NewLine +
           "         HeureEvt," + Environment.NewLine +
           "         NbOvins," + Environment.NewLine +
           "         NbCaprins," + Environment.NewLine +
           "         NbMorts," + Environment.NewLine +
           "         CamionVide," + Environment.NewLine +
           "         Observation," + Environment.NewLine +
           "         TDEnvoi," + Environment.NewLine +
           "         Departement," + Environment.NewLine +
           "         IdentifiantNumerique," + Environment.NewLine +
           "         SemaineNotif," + Environment.NewLine +
           "         MoisNotif," + Environment.NewLine +
           "         DateHeureEvt," + Environment.NewLine +
           "         SemaineEvt," + Environment.NewLine +
           "         MoisEvt)" + Environment.NewLine +
           "    VALUES" + Environment.NewLine +
           "        (@Identifiant," + Environment.NewLine +
           "         @TypeExpNot," + Environment.NewLine +
           "         @CpCheptelNot," + Environment.NewLine +
           "         @CheptelNot," + Environment.NewLine +
           "         @CpNumAgrementNot," + Environment.NewLine +
           "         @NumAgrementNot," + Environment.NewLine +
           "         @SirenNot," + Environment.NewLine +
           "         @RefExt," + Environment.NewLine +
           "         @TypeCirc," + Environment.NewLine +
           "         @DateNotif," + Environment.NewLine +
           "         @ModeNotif," + Environment.NewLine +
           "         @DateEvt," + Environment.NewLine +
           "         @HeureEvt," + Environment.NewLine +
           "         @NbOvins," + Environment.NewLine +
           "         @NbCaprins," + Environment.NewLine +
           "         @NbMorts," + Environment.NewLine +
           "         @CamionVide," + Environment.NewLine +
           "         @Observation," + Environment.NewLine +
           "         CONVERT(date, @TDEnvoi, 102)," + Environment.NewLine +
           "         @Departement," + Environment.NewLine +
           "         @IdentifiantNumerique," + Environment.NewLine +
           "         @SemaineNotif," + Environment.NewLine +
           "         @MoisNotif," + Environment.NewLine +
           "         CAST(@DateHeureEvt AS datetime2(0))," + Environment.NewLine +
           "         @SemaineEvt," + Environment.NewLine +
           "         @MoisEvt);" + Environment.NewLine + Environment.NewLine +
           "END");
    }

    /// <summary>
    /// Presumptions of movement, keyed by IdentPREMV. Identifiant and IdentCOR hold movement
    /// identifiers by value only, with no foreign key to CIRC, so a presumption loads even when its
    /// movement row is absent.
    /// </summary>
    private void Create_PRECIRC()
    {
        // Cheptel and CheptelDP are fixed char(8), so shorter holding numbers are stored
        // space-padded; SQL Server equality ignores trailing spaces, so lookups with unpadded
        // values still match. All seven counts are NOT NULL, and the procedure passes them through
        // unchanged, so a NULL count fails the insert.
        EnqueueWithInfo(
           "CREATE TABLE belterex.PRECIRC (" + Environment.NewLine +
           "  IdentPREMV varchar(20) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Identifiant varchar(20) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  IdentCOR varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  NaturePre char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," +  Environment.NewLine +
           "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Typexp char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TDEvt date NOT NULL," + Environment.NewLine +
           "  NBOVIN int NOT NULL," + Environment.NewLine +
           "  NBCAPR int NOT NULL," + Environment.NewLine +
           "  NBMORT int NOT NULL," + Environment.NewLine +
           "  NBODER int NOT NULL," + Environment.NewLine +
           "  NBONDE int NOT NULL," + Environment.NewLine +
           "  NBCDER int NOT NULL," + Environment.NewLine +
           "  NBCNDE int NOT NULL," + Environment.NewLine +
           "  CpCheptelDP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CheptelDP char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TypexpDP varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  TDPre date NOT NULL," + Environment.NewLine +
           "  TemoinPre tinyint NOT NULL," + Environment.NewLine +
           "  TDFinPre date NULL," + Environment.NewLine +
           "  NatEchec varchar(6) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  Departement char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CONSTRAINT PRECIRC_pk PRIMARY KEY CLUSTERED (IdentPREMV)" + Environment.NewLine +
           "    WITH (" + Environment.NewLine +
           "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
           "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        // Unlike CIRC, the indexes here exist before the bulk copy, so they are updated while the
        // old rows load.
        EnqueueCreateIndex("belterex", "PRECIRC", "PRECIRC_idx", "CpCheptel, Cheptel");
        EnqueueCreateIndex("belterex", "PRECIRC", "PRECIRC_idx2", "TDEvt");

        EnqueueAddTableDescription("belterex", "PRECIRC", "Table des présomptions de circulation Ovins/Caprins.");

        EnqueueAddColumnDescription("belterex", "PRECIRC", "IdentPREMV", "Identifiant de la présomption.");
        // Both identifiers refer to CIRC.Identifiant by value; only Identifiant is required, and
        // IdentCOR may be NULL.
        EnqueueAddColumnDescription("belterex", "PRECIRC", "Identifiant", "Identifiant SIMOC de la circulation qui a engendré la présomption.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "IdentCOR", "Identifiant SIMOC de la circulation qui a levé la présomption.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NaturePre", "Nature de la présomption.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "CpCheptel", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "Cheptel", "Numéro du cheptel.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "Typexp", "Type d’exploitation BDNI.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "TDEvt", "Date de l’évènement.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NBOVIN", "Nombre d’ovins.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NBCAPR", "Nombre de caprins.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NBMORT", "Nombre de morts.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NBODER", "Nombre d’ovins dérogataires.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NBONDE", "Nombre d’ovins non dérogataires.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NBCDER", "Nombre de caprins dérogataires.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NBCNDE", "Nombre de caprins non dérogataires.");
        // The destination or origin holding is required, but its holding type TypexpDP may be
        // NULL.
        EnqueueAddColumnDescription("belterex", "PRECIRC", "CpCheptelDP", "Code pays du cheptel destination ou provenance.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "CheptelDP", "Numéro du cheptel destination ou provenance.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "TypexpDP", "Type d’exploitation BDNI pour destination ou provenance.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "TDPre", "Date d’envoi de la présomption.");
        // TemoinPre is a tinyint, so the procedure's @TemoinPre accepts only 0 to 255.
        EnqueueAddColumnDescription("belterex", "PRECIRC", "TemoinPre", "Témoin de suivi de la présomption.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "TDFinPre", "Date de traitement de la présomption.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "NatEchec", "Nature du constat d’échec.");
        EnqueueAddColumnDescription("belterex", "PRECIRC", "Departement", "Département.");

        // The three date parameters are varchar(30) and are read with CONVERT style 102, the
        // yyyy.mm.dd form, so '2022.06.01' gives 2022-06-01. TDEvt and TDPre must convert, or the
        // NOT NULL columns reject the row, while a NULL TDFinPre is stored as NULL. @TypexpDP is
        // char(2) but the column is varchar(2), so a one-character value arrives padded with a
        // space.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_PRECIRC" + Environment.NewLine +
           "      @IdentPREMV varchar(20)," + Environment.NewLine +
           "      @Identifiant varchar(20)," + Environment.NewLine +
           "      @IdentCOR varchar(20)," + Environment.NewLine +
           "      @NaturePre char(5)," + Environment.NewLine +
           "      @CpCheptel char(2)," + Environment.NewLine +
           "      @Cheptel char(8)," + Environment.NewLine +
           "      @Typexp char(2)," + Environment.NewLine +
           "      @TDEvt varchar(30)," + Environment.NewLine +
           "      @NBOVIN int," + Environment.NewLine +
           "      @NBCAPR int," + Environment.NewLine +
           "      @NBMORT int," + Environment.NewLine +
           "      @NBODER int," + Environment.NewLine +
           "      @NBONDE int," + Environment.NewLine +
           "      @NBCDER int," + Environment.NewLine +
           "      @NBCNDE int," + Environment.NewLine +
           "      @CpCheptelDP char(2)," + Environment.NewLine +
           "      @CheptelDP char(8)," + Environment.NewLine +
           "      @TypexpDP char(2)," + Environment.NewLine +
           "      @TDPre varchar(30)," + Environment.NewLine +
           "      @TemoinPre tinyint," + Environment.NewLine +
           "      @TDFinPre varchar(30)," + Environment.NewLine +
           "      @NatEchec varchar(6)," + Environment.NewLine +
           "      @Departement char(2)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +
           "    INSERT INTO belterex.PRECIRC" + Environment.NewLine +
           "        (IdentPREMV," + Environment.NewLine +
           "         Identifiant," + Environment.NewLine +
           "         IdentCOR," + Environment.NewLine +
           "         NaturePre," + Environment.NewLine +
           "         CpCheptel," + Environment.NewLine +
           "         Cheptel," + Environment.NewLine +
           "         Typexp," + Environment.NewLine +
           "         TDEvt," + Environment.NewLine +
           "         NBOVIN," + Environment.NewLine +
           "         NBCAPR," + Environment.NewLine +
           "         NBMORT," + Environment.NewLine +
           "         NBODER," + Environment.NewLine +
           "         NBONDE," + Environment.NewLine +
           "         NBCDER," + Environment.NewLine +
           "         NBCNDE," + Environment.NewLine +
           "         CpCheptelDP," + Environment.NewLine +
           "         CheptelDP," + Environment.NewLine +
           "         TypexpDP," + Environment.NewLine +
           "         TDPre," + Environment.NewLine +
           "         TemoinPre," + Environment.NewLine +
           "         TDFinPre," + Environment.NewLine +
           "         NatEchec," + Environment.NewLine +
           "         Departement)" + Environment.NewLine +
           "     VALUES" + Environment.NewLine +
           "        (@IdentPREMV," + Environment.NewLine +
           "         @Identifiant," + Environment.NewLine +
           "         @IdentCOR," + Environment.NewLine +
           "         @NaturePre," + Environment.NewLine +
           "         @CpCheptel," + Environment.NewLine +
           "         @Cheptel," + Environment.NewLine +
           "         @Typexp," + Environment.NewLine +
           "         CONVERT(date, @TDEvt, 102)," + Environment.NewLine +
           "         @NBOVIN," + Environment.NewLine +
           "         @NBCAPR," + Environment.NewLine +
           "         @NBMORT," + Environment.NewLine +
           "         @NBODER," + Environment.NewLine +
           "         @NBONDE," + Environment.NewLine +
           "         @NBCDER," + Environment.NewLine +
           "         @NBCNDE," + Environment.NewLine +
           "         @CpCheptelDP," + Environment.NewLine +
           "         @CheptelDP," + Environment.NewLine +
           "         @TypexpDP," + Environment.NewLine +
           "         CONVERT(date, @TDPre, 102)," + Environment.NewLine +
           "         @TemoinPre," + Environment.NewLine +
           "         CONVERT(date, @TDFinPre, 102)," + Environment.NewLine +
           "         @NatEchec," + Environment.NewLine +
           "         @Departement);" + Environment.NewLine + Environment.NewLine +
           "END");

        // PRECIRC, COMOC, FOC, ROC, ROCBL and ROCBC all share the batch size of 500 and the notify
        // interval of 1000. TimeOut is 0 for every copy in this class.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.PRECIRC;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.PRECIRC;",
            DestinationTableName = "belterex.PRECIRC",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        // Queued last for this table, after the procedure, so copied rows keep their stored values
        // exactly; nothing is trimmed or recomputed on the way.
        EnqueueBulkCopy(cp);
    }

    /// <summary>
    /// Order lines for tags and accessories. The table has no primary key, so the same line can be
    /// inserted or copied twice without error, and any duplicates reach every reader as separate
    /// rows.
    /// </summary>
    private void Create_COMOC()
    {
        // Of the two derived columns, TypeCommande is NOT NULL and always computed by the
        // procedure, while IndicatifFR is nullable and set only for tags with country code FR.
        EnqueueWithInfo(
           "CREATE TABLE belterex.COMOC (" + Environment.NewLine +
           "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  FicFab varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TyComm char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  SsTyCo char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpRep varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  NumRep varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  CpOrig varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  Quanti int NOT NULL," + Environment.NewLine +
           "  TDSaisie date NOT NULL," + Environment.NewLine +
           "  TDValid date NULL," + Environment.NewLine +
           "  LibPdt varchar(50) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CdC varchar(10) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TDExp date NULL," + Environment.NewLine +
           "  CodCoul char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  Paire bit NOT NULL," + Environment.NewLine +
           "  NomFab varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  TypeCommande char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  IndicatifFR varchar(6) COLLATE French_CI_AS NULL" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        // Seven lookup indexes, none of them unique. FicFab ties each line to a file in FOC, but
        // no foreign key enforces that link.
        EnqueueCreateIndex("belterex", "COMOC", "COMOC_idx", "FicFab");
        EnqueueCreateIndex("belterex", "COMOC", "COMOC_idx2", "CpRep, NumRep");
        EnqueueCreateIndex("belterex", "COMOC", "COMOC_idx3", "CpCheptel, Cheptel");
        EnqueueCreateIndex("belterex", "COMOC", "COMOC_idx4", "TyComm");
        EnqueueCreateIndex("belterex", "COMOC", "COMOC_idx5", "SsTyCo");
        EnqueueCreateIndex("belterex", "COMOC", "COMOC_idx6", "TypeCommande");
        EnqueueCreateIndex("belterex", "COMOC", "COMOC_idx7", "IndicatifFR");

        EnqueueAddTableDescription("belterex", "COMOC", "Table des lignes de commande des repères et accessoires Ovins / Caprins commandés aux fabricants.");

        EnqueueAddColumnDescription("belterex", "COMOC", "CpCheptel", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "COMOC", "Cheptel", "Numéro du cheptel.");
        EnqueueAddColumnDescription("belterex", "COMOC", "FicFab", "Numéro du fichier fabricant.");
        // TyComm and SsTyCo are one character each and are the two pieces the procedure joins into
        // TypeCommande.
        EnqueueAddColumnDescription("belterex", "COMOC", "TyComm", "Type de commande (I, R, P, A).");
        EnqueueAddColumnDescription("belterex", "COMOC", "SsTyCo", "Sous-type de commande.");
        EnqueueAddColumnDescription("belterex", "COMOC", "CpRep", "Code pays du repère.");
        EnqueueAddColumnDescription("belterex", "COMOC", "NumRep", "Numéro du repère.");
        // CpOrig is nullable and is passed through unchanged.
        EnqueueAddColumnDescription("belterex", "COMOC", "CpOrig", "Code pays d’origine (pour les rebouclages d’animaux importés).");
        EnqueueAddColumnDescription("belterex", "COMOC", "Quanti", "Quantité commandée.");
        EnqueueAddColumnDescription("belterex", "COMOC", "TDSaisie", "Date de saisie de la commande.");
        EnqueueAddColumnDescription("belterex", "COMOC", "TDValid", "Date de validation de la commande.");
        EnqueueAddColumnDescription("belterex", "COMOC", "LibPdt", "Libellé du produit.");
        EnqueueAddColumnDescription("belterex", "COMOC", "CdC", "Cahier des charges.");
        EnqueueAddColumnDescription("belterex", "COMOC", "TDExp", "Date de départ de la commande de chez le fabricant.");
        EnqueueAddColumnDescription("belterex", "COMOC", "CodCoul", "Code couleur.");
        EnqueueAddColumnDescription("belterex", "COMOC", "Paire", "Indique si la commande concerne un couple de repère (I1+I2 ou I3+I4).");
        EnqueueAddColumnDescription("belterex", "COMOC", "NomFab", "Nom du fabricant.");
        // TypeCommande is not a procedure parameter; it is built from TyComm and SsTyCo, which is
        // how 'R' and 'I' become 'RI'.
        EnqueueAddColumnDescription("belterex", "COMOC", "TypeCommande", "Type de commande complet (ex: I1, RI, etc...).");
        EnqueueAddColumnDescription("belterex", "COMOC", "IndicatifFR", "Indicatif de marquage des repères (France uniquement).");

        // IndicatifFR takes the first six characters of NumRep only when CpRep equals 'FR'; for
        // any other country, or a NULL CpRep, it stays NULL. TypeCommande is RTRIM(TyComm+SsTyCo):
        // 'I' and '1' give 'I1', and a blank sub-type leaves just the type letter. Under the
        // default CONCAT_NULL_YIELDS_NULL setting, a NULL in either part makes the sum NULL, and
        // the NOT NULL column then rejects the row. The three dates are read with style 102;
        // TDValid and TDExp may be NULL.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_COMOC" + Environment.NewLine +
           "       @CpCheptel char(2)," + Environment.NewLine +
           "       @Cheptel char(8)," + Environment.NewLine +
           "       @FicFab varchar(12)," + Environment.NewLine +
           "       @TyComm char(1)," + Environment.NewLine +
           "       @SsTyCo char(1)," + Environment.NewLine +
           "       @CpRep varchar(2)," + Environment.NewLine +
           "       @NumRep varchar(12)," + Environment.NewLine +
           "       @CpOrig varchar(2)," + Environment.NewLine +
           "       @Quanti int," + Environment.NewLine +
           "       @TDSaisie varchar(10)," + Environment.NewLine +
           "       @TDValid varchar(10)," + Environment.NewLine +
           "       @LibPdt varchar(50)," + Environment.NewLine +
           "       @CdC varchar(10)," + Environment.NewLine +
           "       @TDExp varchar(10)," + Environment.NewLine +
           "       @CodCoul char(1)," + Environment.NewLine +
           "       @Paire bit," + Environment.NewLine +
           "       @NomFab varchar(30)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +

           "     DECLARE @IndicatifFR char(6);" + Environment.NewLine +
           "     IF (@CpRep='FR') SET @IndicatifFR=LEFT(@NumRep,6);" + Environment.NewLine + Environment.NewLine +

           "     INSERT INTO belterex.COMOC" + Environment.NewLine +
           "         (CpCheptel," + Environment.NewLine +
           "          Cheptel," + Environment.NewLine +
           "          FicFab," + Environment.NewLine +
           "          TyComm," + Environment.NewLine +
           "          SsTyCo," + Environment.NewLine +
           "          CpRep," + Environment.NewLine +
           "          NumRep," + Environment.NewLine +
           "          CpOrig," + Environment.NewLine +
           "          Quanti," + Environment.NewLine +
           "          TDSaisie," + Environment.NewLine +
           "          TDValid," + Environment.NewLine +
           "          LibPdt," + Environment.NewLine +
           "          CdC," + Environment.NewLine +
           "          TDExp," + Environment.NewLine +
           "          CodCoul," + Environment.NewLine +
           "          Paire," + Environment.NewLine +
           "          NomFab," + Environment.NewLine +
           "          TypeCommande," + Environment.NewLine +
           "          IndicatifFR)" + Environment.NewLine +
           "     VALUES" + Environment.NewLine +
           "         (@CpCheptel," + Environment.NewLine +
           "          @Cheptel," + Environment.NewLine +
           "          @FicFab," + Environment.NewLine +
           "          @TyComm," + Environment.NewLine +
           "          @SsTyCo," + Environment.NewLine +
           "          @CpRep," + Environment.NewLine +
           "          @NumRep," + Environment.NewLine +
           "          @CpOrig," + Environment.NewLine +
           "          @Quanti," + Environment.NewLine +
           "          CONVERT(date, @TDSaisie, 102)," + Environment.NewLine +
           "          CONVERT(date, @TDValid, 102)," + Environment.NewLine +
           "          @LibPdt," + Environment.NewLine +
           "          @CdC," + Environment.NewLine +
           "          CONVERT(date, @TDExp, 102)," + Environment.NewLine +
           "          @CodCoul," + Environment.NewLine +
           "          @Paire," + Environment.NewLine +
           "          @NomFab," + Environment.NewLine +
           "          RTRIM(@TyComm+@SsTyCo)," + Environment.NewLine +
           "          @IndicatifFR);" + Environment.NewLine + Environment.NewLine +

           "END");

        // Copied lines keep the TypeCommande and IndicatifFR already stored in EdeOld; the RTRIM
        // and 'FR' rules above apply only to rows inserted through the procedure. With no key on
        // COMOC, every source row is accepted.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.COMOC;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.COMOC;",
            DestinationTableName = "belterex.COMOC",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        EnqueueBulkCopy(cp);
    }

    /// <summary>
    /// One row per file sent to a tag maker, keyed by FicFab. V_REPOC_I1_SEUL joins REPOC to this
    /// table for the file and dispatch dates; because FicFab is the key here, each REPOC row
    /// matches at most one FOC row.
    /// </summary>
    private void Create_FOC()
    {
        // CdC is char(10) here but varchar(10) in COMOC, so a shorter code is stored space-padded
        // in FOC; equality between the two still matches, since trailing spaces are ignored.
        EnqueueWithInfo(
           "CREATE TABLE belterex.FOC (" + Environment.NewLine +
           "  FicFab varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  NomFab varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CdC char(10) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TDDateFic date NOT NULL," + Environment.NewLine +
           "  TDDateExp date NULL," + Environment.NewLine +
           "  CONSTRAINT FOC_pk PRIMARY KEY CLUSTERED (FicFab)" + Environment.NewLine +
           "    WITH (" + Environment.NewLine +
           "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
           "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        // Three lookup indexes, on the specification code and on each of the two dates.
        EnqueueCreateIndex("belterex", "FOC", "FOC_idx", "CdC");
        EnqueueCreateIndex("belterex", "FOC", "FOC_idx2", "TDDateFic");
        EnqueueCreateIndex("belterex", "FOC", "FOC_idx3", "TDDateExp");

        EnqueueAddTableDescription("belterex", "FOC", "Table des fichiers transmis aux fabricants concernant les commandes de repères Ovins / Caprins.");

        // FicFab is the same value stored in COMOC.FicFab and REPOC.FicFab, which is how order
        // lines and tags are traced back to their file.
        EnqueueAddColumnDescription("belterex", "FOC", "FicFab", "Numéro du fichier fabricant.");
        EnqueueAddColumnDescription("belterex", "FOC", "NomFab", "Nom du fabricant.");
        EnqueueAddColumnDescription("belterex", "FOC", "CdC", "Cahier des charges.");
        EnqueueAddColumnDescription("belterex", "FOC", "TDDateFic", "Date de validation du fichier.");
        EnqueueAddColumnDescription("belterex", "FOC", "TDDateExp", "Date d’expédition des articles par le fabricant.");

        // Both dates arrive as yyyy.mm.dd text. TDDATEFIC must convert, because TDDateFic is NOT
        // NULL, while a NULL TDDATEEXP stores NULL. A repeated FICFAB fails the insert on the
        // clustered key.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_FOC" + Environment.NewLine +
           "       @FICFAB varchar(12)," + Environment.NewLine +
           "       @NOMFAB varchar(30)," + Environment.NewLine +
           "       @CDC char(10)," + Environment.NewLine +
           "       @TDDATEFIC varchar(10)," + Environment.NewLine +
           "       @TDDATEEXP varchar(10)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +

           "     INSERT INTO belterex.FOC" + Environment.NewLine +
           "         (FicFab," + Environment.NewLine +
           "          NomFab," + Environment.NewLine +
           "          CdC," + Environment.NewLine +
           "          TDDateFic," + Environment.NewLine +
           "          TDDateExp)" + Environment.NewLine +
           "     VALUES" + Environment.NewLine +
           "         (@FICFAB," + Environment.NewLine +
           "          @NOMFAB," + Environment.NewLine +
           "          @CDC," + Environment.NewLine +
           "          CONVERT(date, @TDDATEFIC, 102)," + Environment.NewLine +
           "          CONVERT(date, @TDDATEEXP, 102));" + Environment.NewLine + Environment.NewLine +

           "END");

        // The key on FicFab is already in place, so a file number that appears twice in EdeOld
        // stops this copy.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.FOC;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.FOC;",
            DestinationTableName = "belterex.FOC",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        EnqueueBulkCopy(cp);
    }

    /// <summary>
    /// Census counts in long form, one row per holding, year and category code. V_RECENSEMENT_OC
    /// pivots these rows into one column per category. There is no primary key, so two rows for the
    /// same holding, year and category are both kept, and the pivot adds them together.
    /// </summary>
    private void Create_ROC()
    {
        // Annee is char(4) text, not a number. MAX over it in V_MAX_RECENSEMENT_OC compares
        // strings, which orders four-digit years correctly, and V_RECENSEMENT_OC relies on
        // implicit conversion to add 1. Effectif is smallint, so each count must lie between
        // -32768 and 32767.
        EnqueueWithInfo(
           "CREATE TABLE belterex.ROC (" + Environment.NewLine +
           "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Annee char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Categorie char(6) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Effectif smallint NOT NULL," + Environment.NewLine +
           "  ModeNotif varchar(1) COLLATE French_CI_AS NULL" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        // Four lookup indexes; the holding index leads with CpCheptel, while both views group and
        // join on Cheptel.
        EnqueueCreateIndex("belterex", "ROC", "ROC_idx", "CpCheptel, Cheptel");
        EnqueueCreateIndex("belterex", "ROC", "ROC_idx2", "Annee");
        EnqueueCreateIndex("belterex", "ROC", "ROC_idx3", "Categorie");
        EnqueueCreateIndex("belterex", "ROC", "ROC_idx4", "ModeNotif");

        EnqueueAddTableDescription("belterex", "ROC", "Table des recensements des effectifs Ovins / Caprins.");

        EnqueueAddColumnDescription("belterex", "ROC", "CpCheptel", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "ROC", "Cheptel", "Numéro du cheptel.");
        // Annee is kept as four characters, the form the views compare and convert.
        EnqueueAddColumnDescription("belterex", "ROC", "Annee", "Année de recensement (AAAA).");
        EnqueueAddColumnDescription("belterex", "ROC", "Categorie", "Catégorie de recensement.");
        EnqueueAddColumnDescription("belterex", "ROC", "Effectif", "Effectif.");
        EnqueueAddColumnDescription("belterex", "ROC", "ModeNotif", "Mode de notification.");

        // A straight pass-through: nothing is converted or defaulted, so a NULL in any NOT NULL
        // column fails the insert, while ModeNotif may be NULL.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_ROC" + Environment.NewLine +
           "       @CPCHEPTEL char(2)," + Environment.NewLine +
           "       @CHEPTEL char(8)," + Environment.NewLine +
           "       @ANNEE char(4)," + Environment.NewLine +
           "       @CATEGORIE char(6)," + Environment.NewLine +
           "       @EFFECTIF smallint," + Environment.NewLine +
           "       @ModeNotif varchar(1)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +

           "     INSERT INTO belterex.ROC" + Environment.NewLine +
           "         (CpCheptel," + Environment.NewLine +
           "          Cheptel," + Environment.NewLine +
           "          Annee," + Environment.NewLine +
           "          Categorie," + Environment.NewLine +
           "          Effectif," + Environment.NewLine +
           "          ModeNotif)" + Environment.NewLine +
           "     VALUES" + Environment.NewLine +
           "         (@CPCHEPTEL," + Environment.NewLine +
           "          @CHEPTEL," + Environment.NewLine +
           "          @ANNEE," + Environment.NewLine +
           "          @CATEGORIE," + Environment.NewLine +
           "          @EFFECTIF," + Environment.NewLine +
           "          @ModeNotif);" + Environment.NewLine + Environment.NewLine +

           "END");

        // ROC has no key, so this copy accepts every source row, duplicates included, and the
        // indexes queued above are updated during the load.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.ROC;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.ROC;",
            DestinationTableName = "belterex.ROC",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        EnqueueBulkCopy(cp);
    }

    /// <summary>
    /// One row per ram per holding and census year. The five-column key rejects the same ram
    /// reported twice for the same holding and year, but allows it under another holding or year.
    /// No secondary index is created.
    /// </summary>
    private void Create_ROCBL()
    {
        // COAL1B and COAL2B are the only nullable columns; every other value, CORAOV included,
        // must be supplied.
        EnqueueWithInfo(
           "CREATE TABLE belterex.ROCBL (" + Environment.NewLine +
           "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Annee char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpBelier char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Belier varchar(14) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TDNotif date NOT NULL," + Environment.NewLine +
           "  ModeNotif char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CORAOV char(3) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  COAL1B varchar(3) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  COAL2B varchar(3) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  CONSTRAINT ROCBL_pk PRIMARY KEY CLUSTERED (CpCheptel, Cheptel, Annee, CpBelier, Belier)" + Environment.NewLine +
           "    WITH (" + Environment.NewLine +
           "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
           "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        EnqueueAddTableDescription("belterex", "ROCBL", "Table des recensements des béliers (liste).");

        EnqueueAddColumnDescription("belterex", "ROCBL", "CpCheptel", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "ROCBL", "Cheptel", "Numéro du cheptel.");
        EnqueueAddColumnDescription("belterex", "ROCBL", "Annee", "Année de recensement (AAAA).");
        EnqueueAddColumnDescription("belterex", "ROCBL", "CpBelier", "Code pays du bélier.");
        // Belier is varchar(14), the same width as CIRA.NuAnim.
        EnqueueAddColumnDescription("belterex", "ROCBL", "Belier", "Numéro national du bélier.");
        EnqueueAddColumnDescription("belterex", "ROCBL", "TDNotif", "Date de notification.");
        EnqueueAddColumnDescription("belterex", "ROCBL", "ModeNotif", "Mode de notification.");
        EnqueueAddColumnDescription("belterex", "ROCBL", "CORAOV", "Code race du bélier.");
        EnqueueAddColumnDescription("belterex", "ROCBL", "COAL1B", "Code allèle 1.");
        EnqueueAddColumnDescription("belterex", "ROCBL", "COAL2B", "Code allèle 2.");

        // TDNotif arrives as yyyy.mm.dd text and is converted with style 102; every other value is
        // stored as given. A repeated key raises an error from the insert rather than updating the
        // existing row.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_ROCBL" + Environment.NewLine +
           "       @CpCheptel char(2)," + Environment.NewLine +
           "       @Cheptel char(8)," + Environment.NewLine +
           "       @Annee char(4)," + Environment.NewLine +
           "       @CpBelier char(2)," + Environment.NewLine +
           "       @Belier varchar(14)," + Environment.NewLine +
           "       @TDNotif varchar(10)," + Environment.NewLine +
           "       @ModeNotif char(1)," + Environment.NewLine +
           "       @CORAOV char(3)," + Environment.NewLine +
           "       @COAL1B varchar(3)," + Environment.NewLine +
           "       @COAL2B varchar(3)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +

           "     INSERT INTO belterex.ROCBL" + Environment.NewLine +
           "         (CpCheptel," + Environment.NewLine +
           "          Cheptel," + Environment.NewLine +
           "          Annee," + Environment.NewLine +
           "          CpBelier," + Environment.NewLine +
           "          Belier," + Environment.NewLine +
           "          TDNotif," + Environment.NewLine +
           "          ModeNotif," + Environment.NewLine +
           "          CORAOV," + Environment.NewLine +
           "          COAL1B," + Environment.NewLine +
           "          COAL2B)" + Environment.NewLine +
           "     VALUES" + Environment.NewLine +
           "         (@CpCheptel," + Environment.NewLine +
           "          @Cheptel," + Environment.NewLine +
           "          @Annee," + Environment.NewLine +
           "          @CpBelier," + Environment.NewLine +
           "          @Belier," + Environment.NewLine +
           "          CONVERT(date, @TDNotif, 102)," + Environment.NewLine +
           "          @ModeNotif," + Environment.NewLine +
           "          @CORAOV," + Environment.NewLine +
           "          @COAL1B," + Environment.NewLine +
           "          @COAL2B);" + Environment.NewLine + Environment.NewLine +

           "END");

        // ROCBL's clustered key is enforced during the copy, so a holding, year and ram that
        // repeat in EdeOld stop the load.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.ROCBL;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.ROCBL;",
            DestinationTableName = "belterex.ROCBL",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        EnqueueBulkCopy(cp);
    }

    /// <summary>
    /// One summary row per holding and census year. It shares its holding-and-year key with the
    /// per-ram rows in ROCBL, but nothing links the two tables in the schema.
    /// </summary>
    private void Create_ROCBC()
    {
        // NbBeli is tinyint, so the ram count must fit in 0 to 255.
        EnqueueWithInfo(
           "CREATE TABLE belterex.ROCBC (" + Environment.NewLine +
           "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Annee char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TyProd char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  NbBeli tinyint NOT NULL," + Environment.NewLine +
           "  EstAuCP bit NOT NULL," + Environment.NewLine +
           "  CONSTRAINT ROCBC_pk PRIMARY KEY CLUSTERED (CpCheptel, Cheptel, Annee)" + Environment.NewLine +
           "    WITH (" + Environment.NewLine +
           "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
           "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        EnqueueAddTableDescription("belterex", "ROCBC", "Table des recensements des béliers sur les données cheptel.");

        EnqueueAddColumnDescription("belterex", "ROCBC", "CpCheptel", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "ROCBC", "Cheptel", "Numéro du cheptel.");
        EnqueueAddColumnDescription("belterex", "ROCBC", "Annee", "Année de recensement (AAAA).");
        EnqueueAddColumnDescription("belterex", "ROCBC", "TyProd", "Type de production.");
        // Optional on input, yet the column is NOT NULL; the procedure fills the gap with 0.
        EnqueueAddColumnDescription("belterex", "ROCBC", "NbBeli", "Nombre de béliers (information facultative).");
        EnqueueAddColumnDescription("belterex", "ROCBC", "EstAuCP", "Indique si l’éleveur est au contrôle de performance.");

        // The NOT NULL NbBeli column would reject a missing count, so a NULL @NbBeli is stored as
        // 0. EstAuCP has no such default, so a NULL there fails the insert, as does a second row
        // for the same holding and year.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_ROCBC" + Environment.NewLine +
           "       @CpCheptel char(2)," + Environment.NewLine +
           "       @Cheptel char(8)," + Environment.NewLine +
           "       @Annee char(4)," + Environment.NewLine +
           "       @TyProd char(1)," + Environment.NewLine +
           "       @NbBeli tinyint," + Environment.NewLine +
           "       @EstAuCP bit" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +

           "                IF (@NbBeli IS NULL) SET @NbBeli=0;" + Environment.NewLine + Environment.NewLine +

           "     INSERT INTO belterex.ROCBC" + Environment.NewLine +
           "         (CpCheptel," + Environment.NewLine +
           "          Cheptel," + Environment.NewLine +
           "          Annee," + Environment.NewLine +
           "          TyProd," + Environment.NewLine +
           "          NbBeli," + Environment.NewLine +
           "          EstAuCP)" + Environment.NewLine +
           "     VALUES" + Environment.NewLine +
           "         (@CpCheptel," + Environment.NewLine +
           "          @Cheptel," + Environment.NewLine +
           "          @Annee," + Environment.NewLine +
           "          @TyProd," + Environment.NewLine +
           "          @NbBeli," + Environment.NewLine +
           "          @EstAuCP);" + Environment.NewLine + Environment.NewLine +

           "END");

        // Copied rows keep whatever NbBeli the source stored, without the procedure's NULL-to-0
        // step; a NULL there cannot go into the NOT NULL column.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.ROCBC;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.ROCBC;",
            DestinationTableName = "belterex.ROCBC",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        EnqueueBulkCopy(cp);
    }

    private void Create_REPOC()
    {
        // TypeBoucle and IndicatifFR are filled by the procedure rather than passed in. TypeBoucle
        // is char(2) and NOT NULL, and IndicatifFR is nullable.
        EnqueueWithInfo(
           "CREATE TABLE belterex.REPOC (" + Environment.NewLine +
           "  FicFab varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpRep char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  NumRep varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TyComm char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  SsTyCo char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TypRep char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CpOr varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
           "  CodCoul char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CoPaMa char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  CodPdt char(6) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  LibPdt varchar(50) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  TypeBoucle char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
           "  IndicatifFR varchar(6) COLLATE French_CI_AS NULL" + Environment.NewLine +
           ")" + Environment.NewLine +
           "ON [PRIMARY]");

        // Eight lookup indexes. CpRep and NumRep are indexed as a pair, while V_REPOC_I1_SEUL
        // matches tags on NumRep alone.
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx", "FicFab");
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx2", "CpRep, NumRep");
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx3", "CpCheptel, Cheptel");
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx4", "TyComm");
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx5", "SsTyCo");
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx6", "TypeBoucle");
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx7", "IndicatifFR");
        EnqueueCreateIndex("belterex", "REPOC", "REPOC_idx8", "CodPdt");

        EnqueueAddTableDescription("belterex", "REPOC", "Table des repères Ovins / Caprins commandés aux fabricants.");

        EnqueueAddColumnDescription("belterex", "REPOC", "FicFab", "Numéro du fichier fabricant.");
        EnqueueAddColumnDescription("belterex", "REPOC", "CpRep", "Code pays du repère.");
        EnqueueAddColumnDescription("belterex", "REPOC", "NumRep", "Numéro du repère.");
        EnqueueAddColumnDescription("belterex", "REPOC", "CpCheptel", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "REPOC", "Cheptel", "Numéro du cheptel.");
        EnqueueAddColumnDescription("belterex", "REPOC", "TyComm", "Type de commande (I, R, P, A).");
        EnqueueAddColumnDescription("belterex", "REPOC", "SsTyCo", "Sous-type de commande.");
        // TypRep, CodCoul and CoPaMa are each a single required character.
        EnqueueAddColumnDescription("belterex", "REPOC", "TypRep", "Type de repère (C = Conventionnel, E = Electronique).");
        EnqueueAddColumnDescription("belterex", "REPOC", "CpOr", "Code pays d’origine (pour les rebouclages d’animaux importés).");
        EnqueueAddColumnDescription("belterex", "REPOC", "CodCoul", "Code couleur.");
        EnqueueAddColumnDescription("belterex", "REPOC", "CoPaMa", "Code partie mâle.");
        EnqueueAddColumnDescription("belterex", "REPOC", "CodPdt", "Référence produit.");
        EnqueueAddColumnDescription("belterex", "REPOC", "LibPdt", "Libellé du produit.");
        // TypeBoucle is built from TyComm and SsTyCo, just as COMOC's TypeCommande is.
        EnqueueAddColumnDescription("belterex", "REPOC", "TypeBoucle", "Type de repère complet (ex: I1, RI, etc...).");
        EnqueueAddColumnDescription("belterex", "REPOC", "IndicatifFR", "Indicatif de marquage des repères (France uniquement).");

        // Uses the same IndicatifFR rule as COMOC: the first six characters of NUMREP when CPREP
        // is 'FR', otherwise NULL. TypeBoucle is @TYCOMM+@SSTYCO without RTRIM; both parts are
        // char(1), and the column is char(2), so a blank sub-type is stored as the type letter
        // padded to two characters, the same as COMOC ends up storing. A NULL in either part fails
        // the NOT NULL column.
        EnqueueWithInfo(
           "CREATE PROCEDURE belterex.sp_SPTBCH_VS_REPOC" + Environment.NewLine +
           "       @FICFAB varchar(12)," + Environment.NewLine +
           "       @CPREP char(2)," + Environment.NewLine +
           "       @NUMREP varchar(12)," + Environment.NewLine +
           "       @CPCHEPTEL char(2)," + Environment.NewLine +
           "       @CHEPTEL char(8)," + Environment.NewLine +
           "       @TYCOMM char(1)," + Environment.NewLine +
           "       @SSTYCO char(1)," + Environment.NewLine +
           "       @TYPREP char(1)," + Environment.NewLine +
           "       @CPOR varchar(2)," + Environment.NewLine +
           "       @CODCOUL char(1)," + Environment.NewLine +
           "       @COPAMA char(1)," + Environment.NewLine +
           "       @CODPDT char(6)," + Environment.NewLine +
           "       @LIBPDT varchar(50)" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "BEGIN" + Environment.NewLine + Environment.NewLine +

           "     DECLARE @IndicatifFR char(6);" + Environment.NewLine +
           "     IF (@CPREP='FR') SET @IndicatifFR=LEFT(@NUMREP,6);" + Environment.NewLine + Environment.NewLine +

           "     INSERT INTO belterex.REPOC" + Environment.NewLine +
           "         (FicFab," + Environment.NewLine +
           "          CpRep," + Environment.NewLine +
           "          NumRep," + Environment.NewLine +
           "          CpCheptel," + Environment.NewLine +
           "          Cheptel," + Environment.NewLine +
           "          TyComm," + Environment.NewLine +
           "          SsTyCo," + Environment.NewLine +
           "          TypRep," + Environment.NewLine +
           "          CpOr," + Environment.NewLine +
           "          CodCoul," + Environment.NewLine +
           "          CoPaMa," + Environment.NewLine +
           "          CodPdt," + Environment.NewLine +
           "          LibPdt," + Environment.NewLine +
           "          TypeBoucle," + Environment.NewLine +
           "          IndicatifFR)" + Environment.NewLine +
           "     VALUES" + Environment.NewLine +
           "         (@FICFAB," + Environment.NewLine +
           "          @CPREP," + Environment.NewLine +
           "          @NUMREP," + Environment.NewLine +
           "          @CPCHEPTEL," + Environment.NewLine +
           "          @CHEPTEL," + Environment.NewLine +
           "          @TYCOMM," + Environment.NewLine +
           "          @SSTYCO," + Environment.NewLine +
           "          @TYPREP," + Environment.NewLine +
           "          @CPOR," + Environment.NewLine +
           "          @CODCOUL," + Environment.NewLine +
           "          @COPAMA," + Environment.NewLine +
           "          @CODPDT," + Environment.NewLine +
           "          @LIBPDT," + Environment.NewLine +
           "          @TYCOMM+@SSTYCO," + Environment.NewLine +
           "          @IndicatifFR);" + Environment.NewLine + Environment.NewLine +

           "END");

        // Uses the larger batch settings, as CIRA and CIRC do. As a table without a key, REPOC
        // accepts every copied row, and the eight indexes queued above are updated while the rows
        // load.
        var cp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.REPOC;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.REPOC;",
            DestinationTableName = "belterex.REPOC",
            BatchSize = 2500,
            NotifyAfter = 10000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };
        EnqueueBulkCopy(cp);
    }

    /// <summary>
    /// All four views are schema-bound, so while they exist SQL Server refuses to drop REPOC, FOC
    /// or ROC, or to alter or drop any column they name. A later change to those columns first has
    /// to drop and then recreate the views that depend on them. The views are created in dependency
    /// order, and each refers to tables and views by schema-qualified two-part names, as schema
    /// binding requires.
    /// </summary>
    private void Create_Views()
    {
        // Lists tags of type I, sub-type 1 whose number has no type I, sub-type 2 row anywhere in
        // REPOC, together with the file dates from FOC. The LEFT JOIN with IS NULL keeps an I1 row
        // only when no I2 row shares its NumRep: with I1 rows for numbers A and B and an I2 row
        // for A, only B is returned. The match ignores CpRep and holding. The inner join drops I1
        // rows whose FicFab has no FOC row, and, since REPOC has no key, a duplicated I1 row
        // appears twice.
        EnqueueWithInfo(
           "CREATE VIEW belterex.V_REPOC_I1_SEUL" + Environment.NewLine +
           "WITH SCHEMABINDING" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "  SELECT I1.FicFab," + Environment.NewLine +
           "         I1.CpRep," + Environment.NewLine +
           "         I1.NumRep," + Environment.NewLine +
           "         I1.CpCheptel," + Environment.NewLine +
           "         I1.Cheptel," + Environment.NewLine +
           "         I1.TyComm," + Environment.NewLine +
           "         I1.SsTyCo," + Environment.NewLine +
           "         I1.TypRep," + Environment.NewLine +
           "         I1.CpOr," + Environment.NewLine +
           "         I1.CodCoul," + Environment.NewLine +
           "         I1.CoPaMa," + Environment.NewLine +
           "         I1.CodPdt," + Environment.NewLine +
           "         I1.LibPdt," + Environment.NewLine +
           "         I1.IndicatifFR," + Environment.NewLine +
           "         I1.TDDateExp," + Environment.NewLine +
           "         I1.TDDateFic" + Environment.NewLine +
           "  FROM" + Environment.NewLine +
           "      (SELECT rp.FicFab," + Environment.NewLine +
           "              rp.CpRep," + Environment.NewLine +
           "              rp.NumRep," + Environment.NewLine +
           "              rp.CpCheptel," + Environment.NewLine +
           "              rp.Cheptel," + Environment.NewLine +
           "              rp.TyComm," + Environment.NewLine +
           "              rp.SsTyCo," + Environment.NewLine +
           "              rp.TypRep," + Environment.NewLine +
           "              rp.CpOr," + Environment.NewLine +
           "              rp.CodCoul," + Environment.NewLine +
           "              rp.CoPaMa," + Environment.NewLine +
           "              rp.CodPdt," + Environment.NewLine +
           "              rp.LibPdt," + Environment.NewLine +
           "              rp.IndicatifFR," + Environment.NewLine +
           "              fo.TDDateExp," + Environment.NewLine +
           "              fo.TDDateFic" + Environment.NewLine +
           "       FROM belterex.REPOC rp" + Environment.NewLine +
           "       INNER JOIN belterex.FOC fo" + Environment.NewLine +
           "       ON fo.FicFab = rp.FicFab" + Environment.NewLine +
           "       WHERE ((rp.TyComm='I') AND (rp.SsTyCo='1'))" + Environment.NewLine +
           "      ) AS I1" + Environment.NewLine +
           "  LEFT JOIN" + Environment.NewLine +
           "      (SELECT r.NumRep" + Environment.NewLine +
           "       FROM belterex.REPOC r" + Environment.NewLine +
           "       WHERE ((r.TyComm='I') AND (r.SsTyCo='2'))" + Environment.NewLine +
           "     ) AS I2" + Environment.NewLine +
           "  ON I1.NumRep = I2.NumRep" + Environment.NewLine +
           "  WHERE I2.NumRep Is Null;");

        // Gives the latest census year per holding number as a string MAX, so '2019' and '2021'
        // give '2021'. It groups on Cheptel alone, so the same number under two country codes
        // yields one row covering both. The last view joins on Cheptel in the same way.
        EnqueueWithInfo(
           "CREATE VIEW belterex.V_MAX_RECENSEMENT_OC" + Environment.NewLine +
           "WITH SCHEMABINDING" + Environment.NewLine +
           "AS" + Environment.NewLine +
           "  SELECT Cheptel," + Environment.NewLine +
           "         MAX(Annee) AS MaxAnneeBDNI" + Environment.NewLine +
           "  FROM belterex.ROC" + Environment.NewLine +
           "  GROUP BY Cheptel;");

        // PIVOT turns ROC rows into one column per listed category code, summing Effectif. A code
        // outside the IN list is dropped, and a code absent for a holding and year comes out NULL,
        // which ISNULL turns into 0. PIVOT groups by its remaining source columns, ModeNotif
        // included, so a holding-year reported under two modes gives two rows; the outer GROUP BY
        // adds these together, and MAX keeps one of the modes. CampagneRecensement converts Annee
        // to int before adding 1, so '2020' gives '2021'.
        EnqueueWithInfo(
           "CREATE VIEW belterex.V_RECENSEMENT_OC" + Environment.NewLine +
           "WITH SCHEMABINDING" + Environment.NewLine +
           "AS" + Environment.NewLine + Environment.NewLine +

           "  SELECT Rec.CpCheptel AS CpCheptel," + Environment.NewLine +
           "         Rec.Cheptel AS Cheptel," + Environment.NewLine +
           "         Rec.Annee AS AnneeBDNI," + Environment.NewLine +
           "         CONVERT(char(4),(Rec.Annee + 1)) AS CampagneRecensement," + Environment.NewLine +
           "         MAX(Rec.ModeNotif) AS ModeNotif," + Environment.NewLine +
           "         SUM(Rec.OvinsLaitAnneePassee) AS OvinsLaitAnneePassee," + Environment.NewLine +
           "         SUM(Rec.OvinsViandeAnneePassee) AS OvinsViandeAnneePassee," + Environment.NewLine +
           "         SUM(Rec.OvinsAnneePasse) AS OvinsAnneePasse," + Environment.NewLine +
           "         SUM(Rec.OvinsLaitReproducteurs) AS OvinsLaitReproducteurs," + Environment.NewLine +
           "         SUM(Rec.OvinsViandeReproducteurs) AS OvinsViandeReproducteurs," + Environment.NewLine +
           "         SUM(Rec.OvinsReproducteurs) AS OvinsReproducteurs," + Environment.NewLine +
           "         SUM(Rec.OvinsEngraissesAnneePassee) AS OvinsEngraissesAnneePassee," + Environment.NewLine +
           "         SUM(Rec.CaprinsLaitAnneePassee) AS CaprinsLaitAnneePassee," + Environment.NewLine +
           "         SUM(Rec.CaprinsViandeAnneePassee) AS CaprinsViandeAnneePassee," + Environment.NewLine +
           "         SUM(Rec.CaprinsAnneePasse) AS CaprinsAnneePasse," + Environment.NewLine +
           "         SUM(Rec.CaprinsLaitReproducteurs) AS CaprinsLaitReproducteurs," + Environment.NewLine +
           "         SUM(Rec.CaprinsViandeReproducteurs) AS CaprinsViandeReproducteurs," + Environment.NewLine +
           "         SUM(Rec.CaprinsReproducteurs) AS CaprinsReproducteurs," + Environment.NewLine +
           "         SUM(Rec.CaprinsEngraissesAnneePassee) AS CaprinsEngraissesAnneePassee" + Environment.NewLine +
           "  FROM (" + Environment.NewLine +
           "    SELECT CpCheptel," + Environment.NewLine +
           "         Cheptel," + Environment.NewLine +
           "         Annee," + Environment.NewLine +
           "         ModeNotif," + Environment.NewLine +
           "         ISNULL([EFOLAN],0) AS OvinsLaitAnneePassee," + Environment.NewLine +
           "         ISNULL([EFOVAN],0) AS OvinsViandeAnneePassee," + Environment.NewLine +
           "         (ISNULL([EFOLAN],0)+ISNULL([EFOVAN],0)) AS OvinsAnneePasse," + Environment.NewLine +
           "         ISNULL([REOLAN],0) AS OvinsLaitReproducteurs," + Environment.NewLine +
           "         ISNULL([REOVAN],0) AS OvinsViandeReproducteurs," + Environment.NewLine +
           "         (ISNULL([REOLAN],0)+ISNULL([REOVAN],0)) AS OvinsReproducteurs," + Environment.NewLine +
           "         ISNULL([EFOEAP],0) AS OvinsEngraissesAnneePassee," + Environment.NewLine +
           "         ISNULL([EFCAAN],0) AS CaprinsLaitAnneePassee," + Environment.NewLine +
           "         ISNULL([EFCVAN],0) AS CaprinsViandeAnneePassee," + Environment.NewLine +
           "         (ISNULL([EFCAAN],0)+ISNULL([EFCVAN],0)) AS CaprinsAnneePasse," + Environment.NewLine +
           "         ISNULL([RECAAN],0) AS CaprinsLaitReproducteurs," + Environment.NewLine +
           "         ISNULL([RECVAN],0) AS CaprinsViandeReproducteurs," + Environment.NewLine +
           "         (ISNULL([RECAAN],0)+ISNULL([RECVAN],0)) AS CaprinsReproducteurs," + Environment.NewLine +
           "         ISNULL([EFCEAP],0) AS CaprinsEngraissesAnneePassee" + Environment.NewLine +
           "    FROM" + Environment.NewLine +
           "      (SELECT CpCheptel," + Environment.NewLine +
           "            Cheptel," + Environment.NewLine +
           "            Annee," + Environment.NewLine +
           "            ModeNotif," + Environment.NewLine +
           "            Categorie," + Environment.NewLine +
           "            Effectif" + Environment.NewLine +
           "       FROM belterex.ROC" + Environment.NewLine +
           "      ) AS Recensement" + Environment.NewLine +
           "    PIVOT (Sum(Effectif) FOR Categorie" + Environment.NewLine +
           "           IN ([EFOLAN]," + Environment.NewLine +
           "               [EFOVAN]," + Environment.NewLine +
           "               [REOLAN]," + Environment.NewLine +
           "               [REOVAN]," + Environment.NewLine +
           "               [EFOEAP]," + Environment.NewLine +
           "               [EFCAAN]," + Environment.NewLine +
           "               [EFCVAN]," + Environment.NewLine +
           "               [RECAAN]," + Environment.NewLine +
           "               [RECVAN]," + Environment.NewLine +
           "               [EFCEAP])" + Environment.NewLine +
           "          ) AS Pvt" + Environment.NewLine +
           "  ) AS Rec" + Environment.NewLine +
           "  GROUP BY Rec.Cheptel, Rec.CpCheptel, Rec.Annee");

        // TOP(100000) is what allows ORDER BY inside a view definition. Any rows beyond that count
        // are cut off. The view reads belterex.V_ELEVEURS_OC_ACTIFS, and with SCHEMABINDING that
        // view must already exist and be schema-bound, or this CREATE fails.
        EnqueueWithInfo(
           "CREATE VIEW belterex.V_ELEVEURS_OC_DERNIER_RECENSEMENT" + Environment.NewLine +
           "WITH SCHEMABINDING" + Environment.NewLine +
           "AS" + Environment.NewLine + Environment.NewLine +

           "  SELECT TOP(100000)" + Environment.NewLine +
           "         el.Departement," + Environment.NewLine +
           "         el.CpCheptel," + Environment.NewLine +
           "         el.Cheptel," + Environment.NewLine +
           "         el.TDDebPrOvin," + Environment.NewLine +
           "         el.TDDebPrCaprin," + Environment.NewLine +
           "         el.Productions," + Environment.NewLine +
           "         el.CpIndic," + Environment.NewLine +
           "         el.Indic," + Environment.NewLine +
           "         el.TDDebAff," + Environment.NewLine +
           "         el.TDFinAff," + Environment.NewLine +
           "         rec.AnneeBDNI," + Environment.NewLine +
           "         rec.CampagneRecensement," + Environment.NewLine +
           "         rec.ModeNotif," + Environment.NewLine +
           "         rec.OvinsLaitAnneePassee," + Environment.NewLine +
           "         rec.OvinsViandeAnneePassee," + Environment.NewLine +
           "         rec.OvinsAnneePasse," + Environment.NewLine +
           "         rec.OvinsLaitReproducteurs," + Environment.NewLine +
           "         rec.OvinsViandeReproducteurs," + Environment.NewLine +
           "         rec.OvinsReproducteurs," + Environment.NewLine +
           "         rec.OvinsEngraissesAnneePassee," + Environment.NewLine +
           "         rec.CaprinsLaitAnneePassee," + Environment.NewLine +
           "         rec.CaprinsViandeAnneePassee," + Environment.NewLine +
           "         rec.CaprinsAnneePasse," + Environment.NewLine +
           "         rec.CaprinsLaitReproducteurs," + Environment.NewLine +
           "         rec.CaprinsViandeReproducteurs," + Environment.NewLine +
           "         rec.CaprinsReproducteurs," + Environment.NewLine +
           "         rec.CaprinsEngraissesAnneePassee" + Environment.NewLine +
           "   FROM (belterex.V_ELEVEURS_OC_ACTIFS el" + Environment.NewLine +
           "   LEFT JOIN belterex.V_MAX_RECENSEMENT_OC mr" + Environment.NewLine +
           "   ON el.Cheptel = mr.Cheptel)" + Environment.NewLine +
           "   LEFT JOIN belterex.V_RECENSEMENT_OC rec" + Environment.NewLine +
           "   ON (mr.MaxAnneeBDNI = rec.AnneeBDNI AND mr.Cheptel = rec.Cheptel)" + Environment.NewLine +
           "   ORDER BY el.Cheptel ASC;");
    }
}
