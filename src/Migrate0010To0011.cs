/*
 * Builds the belterex schema in the RendaTo database: five tables that the descriptions tie to
 * bovine tag orders, manufacturer orders, order lines, a product reference and the tags
 * themselves, each with its indexes, column descriptions and an insert procedure. It also adds a
 * synonym into the Elevage database and four schema-bound views. FillSqlCommands queues this work
 * in a fixed order, and each table step ends by bulk-copying the same-named table from the EdeOld
 * database into the new one. The views come last because they bind to SKB, COF and REFREP and to
 * one another. SKB's nonclustered indexes are disabled before its load, and ExecuteCodeAfterCommit
 * queues their rebuild once the migration has committed.
 */
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Migration step whose work is mostly queued through the base updater's Enqueue helpers rather
/// than run directly. Everything queued in FillSqlCommands is part of the migration's commit. The
/// index rebuild in ExecuteCodeAfterCommit is queued only after that commit.
/// </summary>
internal class Migrate0010To0011 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// The base constructor receives RendaTo as the database to update. Elevage is registered as a
    /// neighbor requirement because Create_Remotes resolves that database's name and points a
    /// synonym into it.
    /// </summary>
    public Migrate0010To0011(IServiceProvider serviceProvider) : base(LordarenDatabases.RendaTo, serviceProvider)
    {
        AddNeighborDbRequirement(LordarenDatabases.Elevage);
    }


    /// <summary>
    /// The order of these calls matters. Each table must exist before the schema-bound views that
    /// reference it, so Create_Views runs last. Moving it earlier would make the CREATE VIEW
    /// statements fail on objects that do not exist yet. The table steps do not depend on each
    /// other, because no foreign keys link them.
    /// </summary>
    protected override void FillSqlCommands()
    {
        Create_Remotes();
        Create_CMO();
        Create_COF();
        Create_LCM();
        Create_REFREP();
        Create_SKB();
        Create_Views();
    }

    /// <summary>
    /// Runs after the migration commits. SKB's nonclustered indexes were created and then disabled
    /// in Create_SKB, so they stay unusable until this rebuild restores them. Rebuilding a disabled
    /// index also enables it again. The base result is passed through unchanged.
    /// </summary>
    protected override bool ExecuteCodeAfterCommit()
    {
        EnqueueTableRebuildAllNonClusteredIndex("belterex", "SKB");
        return base.ExecuteCodeAfterCommit();
    }

    /// <summary>
    /// The database name is looked up through DBStore at run time, so the synonym follows whatever
    /// physical name Elevage has in the current environment. Going by the arguments, the synonym is
    /// created under the remote schema for the ref.TYPE_CC_BOVINS object in that database.
    /// </summary>
    private void Create_Remotes()
    {
        var dbName = DBStore.DatabaseName(LordarenDatabases.Elevage);
        EnqueueCreateSynonym("remote", dbName, "ref", "TYPE_CC_BOVINS");
    }

    /// <summary>
    /// Creates CMO, indexes NuComFab, describes every column, adds the insert procedure and then
    /// loads existing rows from EdeOld. The primary key (NuCom, Departement) is clustered and has
    /// IGNORE_DUP_KEY OFF. A second row with the same order number and department is therefore
    /// rejected with an error, not silently skipped. TDaSaiBonCom, NuCom and Departement are the
    /// only NOT NULL columns.
    /// </summary>
    private void Create_CMO()
    {
        EnqueueWithInfo(
            """
            CREATE TABLE belterex.CMO (
              CodPreta bit NULL,
              TDaEnvBonCom date NULL,
              TDaLiv date NULL,
              TDaSaiBonCom date NOT NULL,
              TDaPreta date NULL,
              NuComFab int NULL,
              NuEnt varchar(8) COLLATE French_CI_AS NULL,
              NuMoe varchar(8) COLLATE French_CI_AS NULL,
              NuCom int NOT NULL,
              Departement varchar(2) COLLATE French_CI_AS NOT NULL,
              NbPoint int NULL,
              NbPinc int NULL,
              CONSTRAINT CMO_pk PRIMARY KEY CLUSTERED (NuCom, Departement)
                WITH (
                  PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
                  ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
            )
            ON [PRIMARY]
            """);

        // Non-unique index on the manufacturer order number. It supports lookups of CMO rows by
        // the value that COF and SKB also carry.
        EnqueueCreateIndex("belterex", "CMO", "CMO_idx", "NuComFab");
        EnqueueAddTableDescription("belterex", "CMO", "Table des commandes de boucles bovines.");
        EnqueueAddColumnDescription("belterex", "CMO", "CodPreta", "Code prétabulé.");
        EnqueueAddColumnDescription("belterex", "CMO", "TDaEnvBonCom", "Date d'envoi du bon de commande.");
        EnqueueAddColumnDescription("belterex", "CMO", "TDaLiv", "Date d'expédition.");
        EnqueueAddColumnDescription("belterex", "CMO", "TDaSaiBonCom", "Date de saisie du bon de commande.");
        EnqueueAddColumnDescription("belterex", "CMO", "TDaPreta", "Date de prétabulation.");
        EnqueueAddColumnDescription("belterex", "CMO", "NuComFab", "Numéro de commande fabricant.");
        EnqueueAddColumnDescription("belterex", "CMO", "NuEnt", "Numéro de l'entité qui commande.");
        EnqueueAddColumnDescription("belterex", "CMO", "NuMoe", "Numéro du maître d'oeuvre.");
        EnqueueAddColumnDescription("belterex", "CMO", "NuCom", "Numéro de commande.");
        EnqueueAddColumnDescription("belterex", "CMO", "Departement", "Département.");
        EnqueueAddColumnDescription("belterex", "CMO", "NbPoint", "Nombre de pointeaux.");
        EnqueueAddColumnDescription("belterex", "CMO", "NbPinc", "Nombre de pinces.");

        // Insert procedure that takes the four dates as varchar(10) strings and converts them with
        // CONVERT style 102, the ANSI yyyy.mm.dd form, which is exactly ten characters. A NULL
        // date string converts to NULL. A NULL @TDaSaiBonCom therefore fails the insert against
        // its NOT NULL column. A NULL @CodPreta is replaced by 0 before the insert, so CodPreta is
        // never NULL for rows added through this procedure.
        EnqueueWithInfo(
            """
            CREATE PROCEDURE belterex.sp_SPTBCH_V_CMO
                   @CodPreta bit,
                   @TDaEnvBonCom varchar(10),
                   @TDaLiv varchar(10),
                   @TDaSaiBonCom varchar(10),
                   @TDaPreta varchar(10),
                   @NuComFab int,
                   @NuEnt varchar(8),
                   @NuMoe varchar(8),
                   @NuCom int,
                   @Departement varchar(2),
                   @NbPoint int,
                   @NbPinc int
            AS
            BEGIN
            
                 IF (@CodPreta is null) SET @CodPreta=0;
            
                 INSERT INTO belterex.CMO
                     (CodPreta,
                      TDaEnvBonCom,
                      TDaLiv,
                      TDaSaiBonCom,
                      TDaPreta,
                      NuComFab,
                      NuEnt,
                      NuMoe,
                      NuCom,
                      Departement,
                      NbPoint,
                      NbPinc)
                 VALUES
                     (@CodPreta,
                      CONVERT(date, @TDaEnvBonCom, 102),
                      CONVERT(date, @TDaLiv, 102),
                      CONVERT(date, @TDaSaiBonCom, 102),
                      CONVERT(date, @TDaPreta, 102),
                      @NuComFab,
                      @NuEnt,
                      @NuMoe,
                      @NuCom,
                      @Departement,
                      @NbPoint,
                      @NbPinc);
            
            END
            """);

        // Copies the whole CMO table from EdeOld into the new table. The count query supplies the
        // expected total and the reader query streams the rows. The rows go in batches of 500 with
        // a progress notice every 1000 rows. For 2,300 source rows that makes five batches, the
        // last one holding 300 rows, and two notices. A TimeOut of 0 is SqlBulkCopy's value for no
        // time limit. SqlBulkCopyOptions.Default neither checks constraints nor fires triggers nor
        // keeps identity values.
        var qbcp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CMO;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CMO;",
            DestinationTableName = "belterex.CMO",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default,
        };
        // Queued after the CREATE TABLE and the index steps, so the data is copied into the
        // finished table with its primary key already in force. A duplicate key coming from the
        // source makes this step fail.
        EnqueueBulkCopy(qbcp);
    }

    /// <summary>
    /// Creates COF, keyed on NuComFab alone, so each manufacturer order number appears at most
    /// once. That uniqueness is what keeps the INNER JOIN in V_BOUCLES_BOVINES from duplicating tag
    /// rows. CodeIEFabricant is a persisted computed column derived from NuCahCharg. If NuCahCharg
    /// starts with 'X', the column is 'D'. Otherwise it is the 7th character, so 'ABCDEFGH' gives
    /// 'G'. A NULL NuCahCharg gives NULL, and a value shorter than 7 characters gives an empty
    /// string.
    /// </summary>
    private void Create_COF()
    {
        EnqueueWithInfo(
            """
            CREATE TABLE belterex.COF (
              NuComFab int NOT NULL,
              TDaLiv date NULL,
              NuCahCharg varchar(10) COLLATE French_CI_AS NULL,
              TDaEnvAuFab date NULL,
              Departement varchar(2) COLLATE French_CI_AS NOT NULL,
              CodeIEFabricant AS case left([NuCahCharg],(1)) when 'X' then 'D' else substring([NuCahCharg],(7),(1)) end PERSISTED,
              CONSTRAINT COF_pk PRIMARY KEY CLUSTERED (NuComFab)
                WITH (
                  PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
                  ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
            )
            ON [PRIMARY]
            """);

        EnqueueCreateIndex("belterex", "COF", "COF_idx", "Departement");
        // CodeIEFabricant can be indexed because it is PERSISTED and its expression is
        // deterministic. The index is filled from the stored computed values.
        EnqueueCreateIndex("belterex", "COF", "COF_idx2", "CodeIEFabricant");
        EnqueueAddTableDescription("belterex", "COF", "Table des commandes de boucles bovines au fabricant.");
        EnqueueAddColumnDescription("belterex", "COF", "NuComFab", "Numéro de commande fabricant.");
        EnqueueAddColumnDescription("belterex", "COF", "TDaLiv", "Date d'expédition usine.");
        EnqueueAddColumnDescription("belterex", "COF", "NuCahCharg", "Numéro de cahier des charges.");
        EnqueueAddColumnDescription("belterex", "COF", "TDaEnvAuFab", "Date d'envoi de la commande au fabricant.");
        EnqueueAddColumnDescription("belterex", "COF", "Departement", "Département.");
        EnqueueAddColumnDescription("belterex", "COF", "CodeIEFabricant", "Code IE du fabricant.");

        // Insert procedure with no parameter for CodeIEFabricant, since SQL Server computes that
        // column from @NuCahCharg and rejects explicit values for it. Dates use the same
        // yyyy.mm.dd style 102 conversion as the CMO procedure, and NULL strings become NULL
        // dates. A repeated @NuComFab fails on the primary key.
        EnqueueWithInfo(
            """
            CREATE PROCEDURE belterex.sp_SPTBCH_V_COF
                   @NuComFab int,
                   @TDaLiv varchar(10),
                   @NuCahCharg varchar(10),
                   @TDaEnvAuFab varchar(10),
                   @Departement varchar(2)
            AS
            BEGIN
            
                 INSERT INTO belterex.COF
                     (NuComFab,
                      TDaLiv,
                      NuCahCharg,
                      TDaEnvAuFab,
                      Departement)
                 VALUES
                     (@NuComFab,
                      CONVERT(date, @TDaLiv, 102),
                      @NuCahCharg,
                      CONVERT(date, @TDaEnvAuFab, 102),
                      @Departement);
            
            END
            """);

        // The reader lists its five columns explicitly instead of using SELECT *. This keeps the
        // computed CodeIEFabricant out of the copied rows, because the destination computes it
        // itself and cannot accept values for it. The batch and progress sizes match CMO: 500 rows
        // per batch, with a notice every 1000 rows.
        var qbcp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.COF;",
            SourceSqlReaderCommand = "SELECT NuComFab, TDaLiv, NuCahCharg, TDaEnvAuFab, Departement FROM belterex.COF;",
            DestinationTableName = "belterex.COF",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default,
        };
        EnqueueBulkCopy(qbcp);
    }

    /// <summary>
    /// Creates LCM as a table without a primary key. Only TypLigCom and Departement are required.
    /// The clustered index on (NuCom, Departement) is non-unique, so one order can have any number
    /// of lines and fully duplicated rows are accepted.
    /// </summary>
    private void Create_LCM()
    {
        EnqueueWithInfo(
            """
            CREATE TABLE belterex.LCM (
              NuDebTran varchar(12) COLLATE French_CI_AS NULL,
              NuFinTran varchar(12) COLLATE French_CI_AS NULL,
              NbCom int NULL,
              TypLigCom char(1) COLLATE French_CI_AS NOT NULL,
              NuCom int NULL,
              Departement varchar(2) COLLATE French_CI_AS NOT NULL
            )
            ON [PRIMARY]
            """);

        // Because the table is created as a heap, this index is the one that orders its rows
        // physically by order and department. That lets the lines of one order be read together.
        EnqueueCreateClusteredIndex("belterex", "LCM", "LCM_idx", "NuCom, Departement");
        EnqueueCreateIndex("belterex", "LCM", "LCM_idx2", "TypLigCom");
        EnqueueAddTableDescription("belterex", "LCM", "Table des lignes de commandes de boucles bovines.");
        EnqueueAddColumnDescription("belterex", "LCM", "NuDebTran", "Numéro de début de tranche.");
        EnqueueAddColumnDescription("belterex", "LCM", "NuFinTran", "Numéro de fin de tranche.");
        EnqueueAddColumnDescription("belterex", "LCM", "NbCom", "Nombre de boucles commandées.");
        EnqueueAddColumnDescription("belterex", "LCM", "TypLigCom", "Type de ligne de commande. 1=T1,2= T2,3=T3,4=N1, N98/N10,5=N2,7=R1,8=R2.");
        EnqueueAddColumnDescription("belterex", "LCM", "NuCom", "Numéro de commande.");
        EnqueueAddColumnDescription("belterex", "LCM", "Departement", ".");

        // Insert procedure that passes every value through unchanged. LCM has no date columns, so
        // no CONVERT calls are needed. A NULL @TypLigCom or @Departement fails against the NOT
        // NULL columns.
        EnqueueWithInfo(
            """
            CREATE PROCEDURE belterex.sp_SPTBCH_V_LCM
                   @NuDebTran varchar(12),
                   @NuFinTran varchar(12),
                   @NbCom int,
                   @TypLigCom char(1),
                   @NuCom int,
                   @Departement varchar(2)
            AS
            BEGIN
            
                 INSERT INTO belterex.LCM
                     (NuDebTran,
                      NuFinTran,
                      NbCom,
                      TypLigCom,
                      NuCom,
                      Departement)
                 VALUES
                     (@NuDebTran,
                      @NuFinTran,
                      @NbCom,
                      @TypLigCom,
                      @NuCom,
                      @Departement)
            END
            """);

        // Full-table copy from EdeOld with the same batch settings as CMO and COF. The destination
        // has no unique key, so duplicate rows in the source are copied as they are.
        var qbcp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.LCM;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.LCM;",
            DestinationTableName = "belterex.LCM",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default,
        };
        EnqueueBulkCopy(qbcp);
    }

    /// <summary>
    /// Creates REFREP, keyed on (CodeFab, TypPdt, RefPdt, CodeEspece). The views join SKB to it on
    /// exactly these four columns, so each join finds at most one REFREP row. TDDaDeVa is required,
    /// while TDDaFiVa may be NULL.
    /// </summary>
    private void Create_REFREP()
    {
        EnqueueWithInfo(
            """
            CREATE TABLE belterex.REFREP (
              CodeFab char(1) COLLATE French_CI_AS NOT NULL,
              NomFab varchar(30) COLLATE French_CI_AS NOT NULL,
              TypPdt char(1) COLLATE French_CI_AS NOT NULL,
              RefPdt char(8) COLLATE French_CI_AS NOT NULL,
              CodeEspece char(1) COLLATE French_CI_AS NOT NULL,
              DescPdt varchar(50) COLLATE French_CI_AS NOT NULL,
              CodePdtIE varchar(6) COLLATE French_CI_AS NULL,
              TypRep varchar(1) COLLATE French_CI_AS NULL,
              TypLecElec varchar(1) COLLATE French_CI_AS NULL,
              CodePdtAcc varchar(3) COLLATE French_CI_AS NULL,
              FoPaFe varchar(2) COLLATE French_CI_AS NULL,
              FoPaMa varchar(2) COLLATE French_CI_AS NULL,
              TDDaDeVa date NOT NULL,
              TDDaFiVa date NULL,
              CONSTRAINT REFREP_pk PRIMARY KEY CLUSTERED (CodeFab, TypPdt, RefPdt, CodeEspece)
                WITH (
                  PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
                  ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
            )
            ON [PRIMARY]
            """);

        EnqueueCreateIndex("belterex", "REFREP", "REFREP_idx", "TypRep");
        EnqueueCreateIndex("belterex", "REFREP", "REFREP_idx2", "CodePdtIE");
        EnqueueCreateIndex("belterex", "REFREP", "REFREP_idx3", "CodePdtAcc");
        // Index on the end-of-validity date, which supports range filters on TDDaFiVa, including
        // IS NULL tests for open-ended entries.
        EnqueueCreateIndex("belterex", "REFREP", "REFREP_idx4", "TDDaFiVa");
        EnqueueAddTableDescription("belterex", "REFREP", "Table de référence nationale des repères d'identification et accessoires.");
        EnqueueAddColumnDescription("belterex", "REFREP", "CodeFab", "Code fabricant.");
        EnqueueAddColumnDescription("belterex", "REFREP", "NomFab", "Nom du fabricant.");
        EnqueueAddColumnDescription("belterex", "REFREP", "TypPdt", "Type de produit (R=Repère, A=Accessoire).");
        EnqueueAddColumnDescription("belterex", "REFREP", "RefPdt", "Référence du produit.");
        EnqueueAddColumnDescription("belterex", "REFREP", "CodeEspece", "Code espèce.");
        EnqueueAddColumnDescription("belterex", "REFREP", "DescPdt", "Description du produit.");
        EnqueueAddColumnDescription("belterex", "REFREP", "CodePdtIE", "Code du repère référencé à l’Institut de l’Elevage.");
        EnqueueAddColumnDescription("belterex", "REFREP", "TypRep", "Type de repère (E=Electronique, C=Conventionnel).");
        EnqueueAddColumnDescription("belterex", "REFREP", "TypLecElec", "Type de boucle électronique (H=Half duplex, F=Full duplex).");
        EnqueueAddColumnDescription("belterex", "REFREP", "CodePdtAcc", "Code de l’accessoire référencé à l’Institut de l’Elevage.");
        EnqueueAddColumnDescription("belterex", "REFREP", "FoPaFe", "Format de la partie femelle.");
        EnqueueAddColumnDescription("belterex", "REFREP", "FoPaMa", "Format de la partie mâle.");
        EnqueueAddColumnDescription("belterex", "REFREP", "TDDaDeVa", "Date de début de validité.");
        EnqueueAddColumnDescription("belterex", "REFREP", "TDDaFiVa", "Date de fin de validité.");

        // Insert procedure that converts both validity dates from yyyy.mm.dd strings with style
        // 102. A NULL @TDDaFiVa yields a NULL end date. A NULL @TDDaDeVa fails against the NOT
        // NULL start date, and a repeated four-column key fails on the primary key.
        EnqueueWithInfo(
            """
            CREATE PROCEDURE belterex.sp_SPTBCH_VS_REFREP
                   @CodeFab char(1),
                   @NomFab varchar(30),
                   @TypPdt char(1),
                   @RefPdt char(8),
                   @CodeEspece char(1),
                   @DescPdt varchar(50),
                   @CodePdtIE varchar(6),
                   @TypRep varchar(1),
                   @TypLecElec varchar(1),
                   @CodePdtAcc varchar(3),
                   @FoPaFe varchar(2),
                   @FoPaMa varchar(2),
                   @TDDaDeVa varchar(10),
                   @TDDaFiVa varchar(10)
            AS
            BEGIN
            
                 INSERT INTO belterex.REFREP
                     (CodeFab,
                      NomFab,
                      TypPdt,
                      RefPdt,
                      CodeEspece,
                      DescPdt,
                      CodePdtIE,
                      TypRep,
                      TypLecElec,
                      CodePdtAcc,
                      FoPaFe,
                      FoPaMa,
                      TDDaDeVa,
                      TDDaFiVa)
                 VALUES
                     (@CodeFab,
                      @NomFab,
                      @TypPdt,
                      @RefPdt,
                      @CodeEspece,
                      @DescPdt,
                      @CodePdtIE,
                      @TypRep,
                      @TypLecElec,
                      @CodePdtAcc,
                      @FoPaFe,
                      @FoPaMa,
                      CONVERT(date, @TDDaDeVa, 102),
                      CONVERT(date, @TDDaFiVa, 102));
            
            END
            """);

        // Full copy of REFREP from EdeOld, with 500-row batches and a progress notice every 1000
        // rows. The primary key is in place before the load, so duplicate keys in the source stop
        // this step.
        var qbcp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.REFREP;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.REFREP;",
            DestinationTableName = "belterex.REFREP",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default,
        };
        EnqueueBulkCopy(qbcp);
    }

    /// <summary>
    /// Creates SKB as a heap with no primary key or clustered index. Every column except
    /// Departement accepts NULL. Thirteen nonclustered indexes are declared on it, and the load
    /// from EdeOld follows.
    /// </summary>
    private void Create_SKB()
    {
        EnqueueWithInfo(
            """
            CREATE TABLE belterex.SKB (
              CodUtil char(1) COLLATE French_CI_AS NULL,
              TDaUtil date NULL,
              NuCom int NULL,
              NuCompRendu int NULL,
              NuEnt char(8) COLLATE French_CI_AS NULL,
              TypeBou char(1) COLLATE French_CI_AS NULL,
              Cheptel char(8) COLLATE French_CI_AS NULL,
              CpBovin varchar(2) COLLATE French_CI_AS NULL,
              Bovin char(12) COLLATE French_CI_AS NULL,
              NuSerie varchar(8) COLLATE French_CI_AS NULL,
              NuTrav varchar(4) COLLATE French_CI_AS NULL,
              CodReb char(1) COLLATE French_CI_AS NULL,
              TDComm date NULL,
              TDLivr date NULL,
              TDRetour date NULL,
              NuComFab varchar(8) COLLATE French_CI_AS NULL,
              TDAttribution date NULL,
              Departement varchar(2) COLLATE French_CI_AS NOT NULL,
              CodRetour varchar(1) COLLATE French_CI_AS NULL,
              Electro varchar(3) COLLATE French_CI_AS NULL,
              CodeFab varchar(1) COLLATE French_CI_AS NULL,
              CodeEspece varchar(1) COLLATE French_CI_AS NULL,
              TypPdt varchar(1) COLLATE French_CI_AS NULL,
              RepPdt1 varchar(8) COLLATE French_CI_AS NULL,
              RepPdt2 varchar(8) COLLATE French_CI_AS NULL,
              TypeBoucle varchar(3) COLLATE French_CI_AS NULL,
              TypForm1 varchar(2) COLLATE French_CI_AS NULL,
              TypForm2 varchar(2) COLLATE French_CI_AS NULL
            )
            ON [PRIMARY]
            """);

        EnqueueCreateIndex("belterex", "SKB", "SKB_idx", "CodUtil");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx2", "NuCom");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx3", "NuEnt");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx4", "TypeBou");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx5", "Cheptel");
        // Composite index whose order matches the CpBovin then Bovin pairing. Queries filtering on
        // CpBovin alone, or on both columns, can seek on it.
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx6", "CpBovin, Bovin");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx7", "TDComm");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx8", "TDLivr");
        // Composite index leading with TDRetour. CodRetour is a second key column, so filters on
        // both the return date and the return code can be answered from one index.
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx9", "TDRetour, CodRetour");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx10", "NuComFab");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx11", "TypeBoucle");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx12", "Departement");
        EnqueueCreateIndex("belterex", "SKB", "SKB_idx13", "Electro");
        // Disables the nonclustered indexes that were just defined, before the bulk copy below.
        // The load then writes only the heap, without updating thirteen index structures row by
        // row. A disabled nonclustered index cannot be used by queries. The rebuild queued in
        // ExecuteCodeAfterCommit is what makes these indexes usable again, so that rebuild must
        // stay in place as long as this step does.
        EnqueueTableDisableAllNonClusteredIndex("belterex", "SKB");
        EnqueueAddTableDescription("belterex", "SKB", "Table des repères d'identification bovins.");
        EnqueueAddColumnDescription("belterex", "SKB", "CodUtil", "Code utilisation de la boucle 1=utilisée, 2=perdue, 3=détériorée, 4=reprise, 5=transférée, 9=autre, S= suppression.");
        EnqueueAddColumnDescription("belterex", "SKB", "TDaUtil", "Date utilisation de la boucle.");
        EnqueueAddColumnDescription("belterex", "SKB", "NuCom", "Numéro de la commande.");
        EnqueueAddColumnDescription("belterex", "SKB", "NuCompRendu", "Numéro de compte-rendu.");
        EnqueueAddColumnDescription("belterex", "SKB", "NuEnt", "Entité ayant commandé.");
        EnqueueAddColumnDescription("belterex", "SKB", "TypeBou", "Type national de la boucle. 1=T1,2= T2,3=T3,4=N1, N98/N10,5=N2,7=R1,8=R2");
        EnqueueAddColumnDescription("belterex", "SKB", "Cheptel", "Zone numéro de cheptel.");
        EnqueueAddColumnDescription("belterex", "SKB", "CpBovin", "Zone code pays.");
        EnqueueAddColumnDescription("belterex", "SKB", "Bovin", "Zone numéro national.");
        EnqueueAddColumnDescription("belterex", "SKB", "NuSerie", "Zone numéro de série.");
        EnqueueAddColumnDescription("belterex", "SKB", "NuTrav", "Zone numéro de travail.");
        EnqueueAddColumnDescription("belterex", "SKB", "CodReb", "Code rebouclage zone pour les T2 R=identique, D=doublon.");
        EnqueueAddColumnDescription("belterex", "SKB", "TDComm", "Date de commande de la boucle.");
        EnqueueAddColumnDescription("belterex", "SKB", "TDLivr", "Date d'expédition de la boucle à l'entité.");
        EnqueueAddColumnDescription("belterex", "SKB", "TDRetour", "Date de retour de boucle.");
        EnqueueAddColumnDescription("belterex", "SKB", "NuComFab", "Numéro de commande fabricant");
        EnqueueAddColumnDescription("belterex", "SKB", "TDAttribution", "Date d'attribution.");
        EnqueueAddColumnDescription("belterex", "SKB", "Departement", "Département.");
        EnqueueAddColumnDescription("belterex", "SKB", "CodRetour", "Code de retour de la boucle 2 : Perdue, 3 : Détruite, 4 : Reprise.");
        EnqueueAddColumnDescription("belterex", "SKB", "Electro", "Type boucle électronique : ISO, HDX, FDX , NULL (conventionnelle).");
        EnqueueAddColumnDescription("belterex", "SKB", "CodeFab", "Code fabricant.");
        EnqueueAddColumnDescription("belterex", "SKB", "CodeEspece", "Code espèce.");
        EnqueueAddColumnDescription("belterex", "SKB", "TypPdt", "Type de produit (R=Repère, A=Accessoire).");
        EnqueueAddColumnDescription("belterex", "SKB", "RepPdt1", "Référence du produit 1.");
        EnqueueAddColumnDescription("belterex", "SKB", "RepPdt2", "Référence du produit 2.");
        EnqueueAddColumnDescription("belterex", "SKB", "TypeBoucle", "Type de boucle.");
        EnqueueAddColumnDescription("belterex", "SKB", "TypForm1", "Type de format produit 1 (PE=Pendentif, PR=Prélèvement).");
        EnqueueAddColumnDescription("belterex", "SKB", "TypForm2", "Type de format produit 2 (PE=Pendentif, PR=Prélèvement).");

        // Insert procedure that converts the four date strings with CONVERT style 102, and a NULL
        // string becomes a NULL date. It takes no TDAttribution or TypeBoucle parameter, so rows
        // inserted through it leave both columns NULL. The views that filter on TypeBoucle do not
        // select rows with a NULL TypeBoucle. Departement is the only required value.
        EnqueueWithInfo(
            """
            CREATE PROCEDURE belterex.sp_SPTBCH_V_SKB
                   @CodUtil char(1),
                   @TDaUtil char(10),
                   @NuCom int,
                   @NuCompRendu int,
                   @NuEnt char(8),
                   @TypeBou char(1),
                   @Cheptel char(8),
                   @CpBovin varchar(2),
                   @Bovin varchar(12),
                   @NuSerie varchar(8),
                   @NuTrav varchar(4),
                   @CodReb char(1),
                   @TDComm varchar(10),
                   @TDLivr varchar(10),
                   @TDRetour varchar(10),
                   @NuComFab varchar(8),
                   @CodRetour varchar(1),
                   @Electro varchar(3),
                   @CodeFab varchar(1),
                   @CodeEspece varchar(1),
                   @TypPdt varchar(1),
                   @RepPdt1 varchar(8),
                   @RepPdt2 varchar(8),
                   @TypForm1 varchar(2),
                   @TypForm2 varchar(2),
                   @Departement varchar(2)
            AS
            BEGIN
            
                 INSERT INTO belterex.SKB
                     (CodUtil,
                      TDaUtil,
                      NuCom,
                      NuCompRendu,
                      NuEnt,
                      TypeBou,
                      Cheptel,
                      CpBovin,
                      Bovin,
                      NuSerie,
                      NuTrav,
                      CodReb,
                      TDComm,
                      TDLivr,
                      TDRetour,
                      NuComFab,
                      CodRetour,
                      Electro,
                      CodeFab,
                      CodeEspece,
                      TypPdt,
                      RepPdt1,
                      RepPdt2,
                      TypForm1,
                      TypForm2,
                      Departement)
                 VALUES
                     (@CodUtil,
                      CONVERT(date, @TDaUtil, 102),
                      @NuCom,
                      @NuCompRendu,
                      @NuEnt,
                      @TypeBou,
                      @Cheptel,
                      @CpBovin,
                      @Bovin,
                      @NuSerie,
                      @NuTrav,
                      @CodReb,
                      CONVERT(date, @TDComm, 102),
                      CONVERT(date, @TDLivr, 102),
                      CONVERT(date, @TDRetour, 102),
                      @NuComFab,
                      @CodRetour,
                      @Electro,
                      @CodeFab,
                      @CodeEspece,
                      @TypPdt,
                      @RepPdt1,
                      @RepPdt2,
                      @TypForm1,
                      @TypForm2,
                      @Departement);
            
            END
            """);

        // SKB uses batches of 5000 rows and a progress notice every 10000 rows. For 1,000,000
        // source rows that gives 200 batches and 100 notices. Because the nonclustered indexes are
        // disabled at this point, each batch writes only the heap.
        var qbcp = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.SKB;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.SKB;",
            DestinationTableName = "belterex.SKB",
            BatchSize = 5000,
            NotifyAfter = 10000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default,
        };
        EnqueueBulkCopy(qbcp);
    }

    /// <summary>
    /// Every view here is created WITH SCHEMABINDING. SQL Server then refuses to drop or change the
    /// referenced columns of SKB, COF, REFREP or of a bound view while these views exist. Each view
    /// also requires the views it reads to be schema-bound themselves. The order inside this method
    /// follows the dependencies: V_BOUCLES_BOVINES first, then the views built on it, with
    /// V_STOCK_ELEVEUR_DISPO after V_BOUCLES_NAISSANCES_LIVREES.
    /// </summary>
    private void Create_Views()
    {
        // Base view that joins each SKB row to its COF manufacturer order and to up to two REFREP
        // products. The INNER JOIN drops any SKB row whose NuComFab is NULL or has no matching COF
        // row. COF.NuComFab is int while SKB.NuComFab is varchar, so SQL Server converts the
        // varchar side to int for the comparison. Both LEFT JOINs match the four-column REFREP
        // key, so a product reference without a match, such as a NULL RepPdt2, keeps the row and
        // yields NULL CodePdt2, FoPaFe2 and FoPaMa2.
        EnqueueWithInfo(
            """
            CREATE VIEW belterex.V_BOUCLES_BOVINES
            WITH SCHEMABINDING
            AS
              SELECT b.CodUtil,
                     b.TDaUtil,
                     b.NuCom,
                     b.NuCompRendu,
                     b.NuEnt,
                     b.TypeBou,
                     b.Cheptel,
                     b.CpBovin,
                     b.Bovin,
                     b.NuSerie,
                     b.NuTrav,
                     b.CodReb,
                     b.TDComm,
                     b.TDLivr,
                     b.TDRetour,
                     b.CodRetour,
                     b.NuComFab,
                     b.TDAttribution,
                     b.Electro,
                     b.CodeFab,
                     b.CodeEspece,
                     b.TypPdt,
                     b.RepPdt1,
                     refb1.CodePdtIE AS CodePdt1,
                     refb1.FoPaFe AS FoPaFe1,
                     refb1.FoPaMa AS FoPaMa1,
                     b.RepPdt2,
                     refb2.CodePdtIE AS CodePdt2,
                     refb2.FoPaFe AS FoPaFe2,
                     refb2.FoPaMa AS FoPaMa2,
                     b.Departement,
                     b.TypeBoucle,
                     cf.NuCahCharg
              FROM belterex.SKB b
              INNER JOIN belterex.COF cf ON b.NuComFab = cf.NuComFab
              LEFT JOIN belterex.REFREP refb1 ON b.CodeFab = refb1.CodeFab AND b.TypPdt = refb1.TypPdt AND b.RepPdt1 = refb1.RefPdt AND b.CodeEspece = refb1.CodeEspece
              LEFT JOIN belterex.REFREP refb2 ON b.CodeFab = refb2.CodeFab AND b.TypPdt = refb2.TypPdt AND b.RepPdt2 = refb2.RefPdt AND b.CodeEspece = refb2.CodeEspece;
            """);

        // Narrows V_BOUCLES_BOVINES to rows whose TypeBoucle is 'N98' or 'N10' and whose TDLivr is
        // set. A row with TypeBoucle 'N98' and a NULL TDLivr is excluded. A row with a NULL
        // TypeBoucle never satisfies either equality, so it is excluded as well.
        EnqueueWithInfo(
            """
            CREATE VIEW belterex.V_BOUCLES_NAISSANCES_LIVREES
            WITH SCHEMABINDING
            AS
            SELECT b.CodUtil,
                   b.TDaUtil,
                   b.NuCom,
                   b.NuCompRendu,
                   b.NuEnt,
                   b.TypeBou,
                   b.Cheptel,
                   b.CpBovin,
                   b.Bovin,
                   b.NuSerie,
                   b.NuTrav,
                   b.CodReb,
                   b.TDComm,
                   b.TDLivr,
                   b.TDRetour,
                   b.CodRetour,
                   b.NuComFab,
                   b.TDAttribution,
                   b.Electro,
                   b.CodeFab,
                   b.CodeEspece,
                   b.TypPdt,
                   b.RepPdt1,
                   b.CodePdt1,
                   b.FoPaFe1,
                   b.FoPaMa1,
                   b.RepPdt2,
                   b.CodePdt2,
                   b.FoPaFe2,
                   b.FoPaMa2,
                   b.Departement,
                   b.TypeBoucle,
                   b.NuCahCharg
            FROM   belterex.V_BOUCLES_BOVINES b
            WHERE  (((b.TypeBoucle = 'N98') OR (b.TypeBoucle='N10')) AND (b.TDLivr IS NOT NULL));
            """);

        // Built on V_BOUCLES_NAISSANCES_LIVREES, so it inherits the N98/N10 and TDLivr filters. On
        // top of those it keeps only rows whose CodUtil is NULL or '5'. The SKB column description
        // lists 5 as the transferred code. A delivered N10 row with CodUtil '1' is therefore
        // excluded, while the same row with CodUtil NULL is kept.
        EnqueueWithInfo(
            """
            CREATE VIEW belterex.V_STOCK_ELEVEUR_DISPO
            WITH SCHEMABINDING
            AS
            SELECT b.CodUtil,
                   b.TDaUtil,
                   b.NuCom,
                   b.NuCompRendu,
                   b.NuEnt,
                   b.TypeBou,
                   b.Cheptel,
                   b.CpBovin,
                   b.Bovin,
                   b.NuSerie,
                   b.NuTrav,
                   b.CodReb,
                   b.TDComm,
                   b.TDLivr,
                   b.TDRetour,
                   b.CodRetour,
                   b.NuComFab,
                   b.TDAttribution,
                   b.Electro,
                   b.CodeFab,
                   b.CodeEspece,
                   b.TypPdt,
                   b.RepPdt1,
                   b.CodePdt1,
                   b.FoPaFe1,
                   b.FoPaMa1,
                   b.RepPdt2,
                   b.CodePdt2,
                   b.FoPaFe2,
                   b.FoPaMa2,
                   b.Departement,
                   b.TypeBoucle,
                   b.NuCahCharg
            FROM   belterex.V_BOUCLES_NAISSANCES_LIVREES b
            WHERE  ((b.CodUtil IS NULL) OR (b.CodUtil = '5'));
            """);

        // Reads V_BOUCLES_BOVINES directly rather than the delivered-births view, so TDLivr is not
        // tested here. The LIKE patterns contain no wildcards and act as equality tests. R1 rows
        // need CodUtil '1', while R2 rows accept '1' or NULL. An R2 row with a NULL CodUtil is
        // included, but an R1 row with a NULL CodUtil is not. The unqualified column names resolve
        // to b, the only source in the query.
        EnqueueWithInfo(
            """
            CREATE VIEW belterex.V_REBOUCLAGES
            WITH SCHEMABINDING
            AS
              SELECT b.CodUtil,
                     b.TDaUtil,
                     b.NuCom,
                     b.NuCompRendu,
                     b.NuEnt,
                     b.TypeBou,
                     b.Cheptel,
                     b.CpBovin,
                     b.Bovin,
                     b.NuSerie,
                     b.NuTrav,
                     b.CodReb,
                     b.TDComm,
                     b.TDLivr,
                     b.TDRetour,
                     b.CodRetour,
                     b.NuComFab,
                     b.TDAttribution,
                     b.Electro,
                     b.CodeFab,
                     b.CodeEspece,
                     b.TypPdt,
                     b.RepPdt1,
                     b.CodePdt1,
                     b.FoPaFe1,
                     b.FoPaMa1,
                     b.RepPdt2,
                     b.CodePdt2,
                     b.FoPaFe2,
                     b.FoPaMa2,
                     b.Departement,
                     b.TypeBoucle,
                     b.NuCahCharg
              FROM   belterex.V_BOUCLES_BOVINES b
              WHERE ((TypeBoucle like 'R1') AND (CodUtil='1'))
                    OR
                    ((TypeBoucle like 'R2') AND ((CodUtil='1') OR (CodUtil IS NULL)));
            """);
    }
}
