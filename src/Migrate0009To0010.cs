/*
 * Builds an ordered series of SQL steps that adds two cattle-movement tables, IPGMOU and OPE, to
 * the target database and fills them from the EdeOld database. FillSqlCommands overrides the base
 * updater's hook and hands off to one method per table. Each method enqueues the same chain:
 * CREATE TABLE, indexes, table and column descriptions, an insert procedure, then a bulk copy of
 * every source row. The order within a chain matters, because the indexes, descriptions and copy
 * all name a table that exists only once its CREATE TABLE has run. The class keeps no state of its
 * own, and everything it produces goes through the base class's Enqueue methods.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Migration step that takes the RendaTo database from schema 0009 to 0010. It creates the IPGMOU
/// and OPE movement tables with their indexes, descriptions and insert procedures, then copies the
/// existing rows from the EdeOld database.
/// </summary>
class Migrate0009To0010 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// The base class receives RendaTo as the target, so every enqueued command and every
    /// bulk-copy destination in this class runs against that database.
    /// </summary>
    public Migrate0009To0010(IServiceProvider serviceProvider)
                     : base(LordarenDatabases.RendaTo, serviceProvider)
    { }

    /// <summary>
    /// Enqueues the IPGMOU chain before the OPE chain. The two chains share no table or procedure,
    /// so this order only decides which table is built and copied first. The order that must be
    /// kept is the one inside each method.
    /// </summary>
    protected override void FillSqlCommands()
    {
        Create_IPGMOU();
        Create_OPE();
    }

    /// <summary>
    /// Enqueues every step for IPGMOU. The table is created empty and has no primary key or unique
    /// constraint, so nothing here stops duplicate rows coming in from the source copy. The indexes
    /// below only speed up lookups.
    /// </summary>
    void Create_IPGMOU()
    {
        // Text columns use French_CI_AS, so comparisons ignore case but not accents. char(n)
        // columns pad short values with blanks, so a one-letter COPAIP is stored as that letter
        // plus a space, while varchar columns keep the length they are given. DAENCH and DASORT
        // hold no time part, and DCRE and DMAJ keep whole seconds only. ON [PRIMARY] places the
        // table on the PRIMARY filegroup.
        EnqueueWithInfo("CREATE TABLE belterex.IPGMOU (" + Environment.NewLine +
                        "  COPAIP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  DAENCH date NOT NULL," + Environment.NewLine +
                        "  COPACH char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  CHEIPG char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  CAENTR char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  DASORT date NULL," + Environment.NewLine +
                        "  CASORT char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  INNUEN char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  INNUSO char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  COSICO char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
                        "  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
                        "  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  DAEICV char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  DASICV char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  COOVEN varchar(60) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  COPAVE char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  NUCHVE char(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  COOACH varchar(60) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  COPAAC char(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  NUCHAC char(12) COLLATE French_CI_AS NULL" + Environment.NewLine +
                        ")" + Environment.NewLine +
                        "ON [PRIMARY]");
        // In a composite index the column order matters. This index helps queries that filter on
        // COPACH, or on COPACH with CHEIPG, but not on CHEIPG alone. Every index names the table
        // by schema and name, so it has to follow the CREATE TABLE.
        EnqueueCreateIndex("belterex", "IPGMOU", "IPGMOU_idx", "COPACH, CHEIPG");
        // The same leading-column rule applies here. This index serves lookups by COPAIP, or by
        // COPAIP with NUNATI, the country-and-number pair that identifies an animal according to
        // the descriptions below.
        EnqueueCreateIndex("belterex", "IPGMOU", "IPGMOU_idx2", "COPAIP, NUNATI");
        // Single-column indexes on the entry and exit dates support date-range queries on either
        // date independently.
        EnqueueCreateIndex("belterex", "IPGMOU", "IPGMOU_idx3", "DAENCH");
        EnqueueCreateIndex("belterex", "IPGMOU", "IPGMOU_idx4", "DASORT");
        // Table description, followed by one description per column. All 24 columns of the CREATE
        // TABLE are covered exactly once, so a column added to the table needs its own line here.
        EnqueueAddTableDescription("belterex", "IPGMOU", "Table SIG des mouvements IPG des bovins.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COPAIP", "Code pays du bovin.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "NUNATI", "Numéro national du bovin.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COPACH", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "CHEIPG", "Numéro du cheptel.");
        // INNUEN and INNUSO, like DAEICV and DASICV further down, get a placeholder text rather
        // than a meaning.
        EnqueueAddColumnDescription("belterex", "IPGMOU", "INNUEN", "N/A");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "INNUSO", "N/A");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COSICO", "Code situation courante.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "DAENCH", "Date d'entrée du bovin.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "CAENTR", "Cause d'entrée.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "DASORT", "Date de sortie.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "CASORT", "Cause de sortie.");
        // DCRE, DMAJ, COOC, COSI and COSU are described as SIG bookkeeping fields: creation and
        // update timestamps, collecting body, site and deletion code. All five are NOT NULL, so
        // every copied or inserted row must supply them.
        EnqueueAddColumnDescription("belterex", "IPGMOU", "DCRE", "Date de création SIG.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "DMAJ", "Date de mise à jour SIG.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COOC", "Code Organisme Collecteur SIG.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COSI", "Code Site SIG.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COSU", "Code de suppression SIG.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "DAEICV", "N/A.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "DASICV", "N/A");
        // The seller and the buyer each get a three-column group: free-text details as
        // varchar(60), a country code as char(2) and a herd number as char(12). All six columns
        // are nullable, so a row may name neither party.
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COOVEN", "Coordonnées du vendeur.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COPAVE", "Code pays du vendeur.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "NUCHVE", "Numéro de cheptel du vendeur.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COOACH", "Coordonnées de l'acheteur.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "COPAAC", "Code pays de l'acheteur.");
        EnqueueAddColumnDescription("belterex", "IPGMOU", "NUCHAC", "Numéro de cheptel de l'acheteur.");

        // Insert procedure for IPGMOU. The INSERT names its columns, so it does not depend on the
        // physical column order, and it makes no duplicate check, so repeated calls store repeated
        // rows. Three kinds of value are reshaped on the way in. NUNATI is right-trimmed, so
        // 'AB123   ' is stored as 'AB123'. DAENCH and DASORT arrive as datetime and lose their
        // time part in the date columns. DCRE and DMAJ are cast to datetime2(0), which rounds to
        // whole seconds, so 10:15:30.997 becomes 10:15:31. A NULL for any NOT NULL column makes
        // the insert fail.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_X_IPGMOU_67" + Environment.NewLine +
                        "       @COPAIP char(2)," + Environment.NewLine +
                        "       @NUNATI varchar(12)," + Environment.NewLine +
                        "       @DAENCH datetime," + Environment.NewLine +
                        "       @COPACH char(2)," + Environment.NewLine +
                        "       @CHEIPG char(8)," + Environment.NewLine +
                        "       @CAENTR char(1)," + Environment.NewLine +
                        "       @DASORT datetime," + Environment.NewLine +
                        "       @CASORT char(1)," + Environment.NewLine +
                        "       @INNUEN char(1)," + Environment.NewLine +
                        "       @INNUSO char(1)," + Environment.NewLine +
                        "       @COSICO char(1)," + Environment.NewLine +
                        "       @DCRE datetime," + Environment.NewLine +
                        "       @DMAJ datetime," + Environment.NewLine +
                        "       @COOC char(4)," + Environment.NewLine +
                        "       @COSI char(1)," + Environment.NewLine +
                        "       @COSU char(1)," + Environment.NewLine +
                        "       @DAEICV char(1)," + Environment.NewLine +
                        "       @DASICV char(1)," + Environment.NewLine +
                        "       @COOVEN varchar(60)," + Environment.NewLine +
                        "       @COPAVE char(2)," + Environment.NewLine +
                        "       @NUCHVE char(12)," + Environment.NewLine +
                        "       @COOACH varchar(60)," + Environment.NewLine +
                        "       @COPAAC char(2)," + Environment.NewLine +
                        "       @NUCHAC char(12)" + Environment.NewLine +
                        "AS" + Environment.NewLine +
                        "BEGIN" + Environment.NewLine + Environment.NewLine +
                        "     INSERT INTO belterex.IPGMOU" + Environment.NewLine +
                        "         (COPAIP," + Environment.NewLine +
                        "          NUNATI," + Environment.NewLine +
                        "          DAENCH," + Environment.NewLine +
                        "          COPACH," + Environment.NewLine +
                        "          CHEIPG," + Environment.NewLine +
                        "          CAENTR," + Environment.NewLine +
                        "          DASORT," + Environment.NewLine +
                        "          CASORT," + Environment.NewLine +
                        "          INNUEN," + Environment.NewLine +
                        "          INNUSO," + Environment.NewLine +
                        "          COSICO," + Environment.NewLine +
                        "          DCRE," + Environment.NewLine +
                        "          DMAJ," + Environment.NewLine +
                        "          COOC," + Environment.NewLine +
                        "          COSI," + Environment.NewLine +
                        "          COSU," + Environment.NewLine +
                        "          DAEICV," + Environment.NewLine +
                        "          DASICV," + Environment.NewLine +
                        "          COOVEN," + Environment.NewLine +
                        "          COPAVE," + Environment.NewLine +
                        "          NUCHVE," + Environment.NewLine +
                        "          COOACH," + Environment.NewLine +
                        "          COPAAC," + Environment.NewLine +
                        "          NUCHAC)" + Environment.NewLine +
                        "     VALUES" + Environment.NewLine +
                        "         (@COPAIP," + Environment.NewLine +
                        "          RTRIM(@NUNATI)," + Environment.NewLine +
                        "          @DAENCH," + Environment.NewLine +
                        "          @COPACH," + Environment.NewLine +
                        "          @CHEIPG," + Environment.NewLine +
                        "          @CAENTR," + Environment.NewLine +
                        "          @DASORT," + Environment.NewLine +
                        "          @CASORT," + Environment.NewLine +
                        "          @INNUEN," + Environment.NewLine +
                        "          @INNUSO," + Environment.NewLine +
                        "          @COSICO," + Environment.NewLine +
                        "          CAST(@DCRE AS datetime2(0))," + Environment.NewLine +
                        "          CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
                        "          @COOC," + Environment.NewLine +
                        "          @COSI," + Environment.NewLine +
                        "          @COSU," + Environment.NewLine +
                        "          @DAEICV," + Environment.NewLine +
                        "          @DASICV," + Environment.NewLine +
                        "          @COOVEN," + Environment.NewLine +
                        "          @COPAVE," + Environment.NewLine +
                        "          @NUCHVE," + Environment.NewLine +
                        "          @COOACH," + Environment.NewLine +
                        "          @COPAAC," + Environment.NewLine +
                        "          @NUCHAC);" + Environment.NewLine + Environment.NewLine +
                        "END");

        // Copy settings for IPGMOU, which read the table with the same schema and name in EdeOld.
        // The bulk copy writes straight into the table and does not go through the procedure
        // above, so no RTRIM or datetime2(0) rounding happens here. SELECT * returns columns in
        // the source table's order. If the copy matches columns by position, the EdeOld table must
        // list compatible columns in the same order as the CREATE TABLE. The count and reader
        // queries scan the same table, so their figures agree unless the source changes between
        // them.
        var options = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,     // source database

            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.IPGMOU;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.IPGMOU;",

            DestinationTableName = "belterex.IPGMOU",      // destination database is always rendaTo

            BatchSize = 5000,                           // see: https://docs.microsoft.com/fr-fr/sql/connect/ado-net/sql/api-bulk-copy-impacts-ram
            NotifyAfter = 10000,                        // when notification is fired
            TimeOut = 0,                                // no limit

            Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
        };

        // This step is enqueued last, after the table and procedure exist. With
        // SqlBulkCopyOptions.Default the copy checks no constraints, fires no triggers and takes
        // no table lock. Suppose BatchSize and NotifyAfter feed SqlBulkCopy's properties of the
        // same names. Then a source of 23000 rows goes in five batches, four of 5000 and one of
        // 3000, with notifications at 10000 and 20000 rows.
        EnqueueBulkCopy(options);
    }

    /// <summary>
    /// Enqueues every step for OPE, in the same order used for IPGMOU: table, indexes,
    /// descriptions, insert procedure, bulk copy. Like IPGMOU, this table has no key or unique
    /// constraint.
    /// </summary>
    void Create_OPE()
    {
        // Most columns here are NOT NULL. Only LibChep, MarApp, MarDes, MarTMort, MarTDer and
        // TDExtr may be empty, so each source row must supply the other fourteen. The herd numbers
        // Cheptel, ChepDep and ChepArr are varchar(12), whereas the IPGMOU herd number is char(8).
        EnqueueWithInfo("CREATE TABLE belterex.OPE (" + Environment.NewLine +
                        "  CpBovin char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  Bovin varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  Cheptel varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  TDMvt date NOT NULL," + Environment.NewLine +
                        "  Folio varchar(10) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  TDSign date NOT NULL," + Environment.NewLine +
                        "  CauseMvt char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  CpChepDep char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  ChepDep varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  CpChepArr char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  ChepArr varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  LibChep varchar(60) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  TypExp char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  MarApp varchar(60) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  MarDes varchar(60) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  MarTMort char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  MarTDer char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
                        "  Orig char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                        "  TDExtr date NULL" + Environment.NewLine +
                        ")" + Environment.NewLine +
                        "ON [PRIMARY]");
        // The leading-column rule applies again: this index serves lookups by CpBovin, or by
        // CpBovin with Bovin.
        EnqueueCreateIndex("belterex", "OPE", "OPE_idx", "CpBovin, Bovin");
        // Serves lookups by herd, either CpCheptel alone or CpCheptel with Cheptel. The departure
        // and arrival herds, ChepDep and ChepArr, are not covered by any of these indexes.
        EnqueueCreateIndex("belterex", "OPE", "OPE_idx2", "CpCheptel, Cheptel");
        // Movement-date index for date-range queries. TDSign and TDExtr are not indexed.
        EnqueueCreateIndex("belterex", "OPE", "OPE_idx3", "TDMvt");
        // Table description, followed by one description per column. All 20 columns of the CREATE
        // TABLE are covered exactly once, so a column added there needs its own line here.
        EnqueueAddTableDescription("belterex", "OPE", "Table des mouvements d'opérateurs commerciaux et des marchés (bovins).");
        EnqueueAddColumnDescription("belterex", "OPE", "CpBovin", "Code pays du bovin.");
        EnqueueAddColumnDescription("belterex", "OPE", "Bovin", "Numéro national du bovin.");
        EnqueueAddColumnDescription("belterex", "OPE", "CpCheptel", "Code pays du cheptel.");
        EnqueueAddColumnDescription("belterex", "OPE", "Cheptel", "Numéro du cheptel.");
        EnqueueAddColumnDescription("belterex", "OPE", "TDMvt", "Date de mouvement.");
        EnqueueAddColumnDescription("belterex", "OPE", "Folio", "Numéro du folio.");
        EnqueueAddColumnDescription("belterex", "OPE", "TDSign", "Date de signature.");
        EnqueueAddColumnDescription("belterex", "OPE", "CauseMvt", "Cause de mouvement.");
        EnqueueAddColumnDescription("belterex", "OPE", "CpChepDep", "Code pays du cheptel de départ.");
        EnqueueAddColumnDescription("belterex", "OPE", "ChepDep", "Numéro du cheptel de départ.");
        EnqueueAddColumnDescription("belterex", "OPE", "CpChepArr", "Code pays du cheptel d'arrivé.");
        EnqueueAddColumnDescription("belterex", "OPE", "ChepArr", "Numéro du cheptel d'arrivée.");
        EnqueueAddColumnDescription("belterex", "OPE", "LibChep", "Libellé provenance / destination selon la cause du mouvement.");
        EnqueueAddColumnDescription("belterex", "OPE", "TypExp", "Type d'exploitation BDNI.");
        // According to their descriptions, MarApp and MarDes hold either a country code with a
        // holding number, or a name and address. They are therefore free text of up to 60
        // characters, and nullable because they apply only to markets.
        EnqueueAddColumnDescription("belterex", "OPE", "MarApp", "Code pays et numéro exploitation ou nom et adresse de l'apporteur (seulement pour les marchés).");
        EnqueueAddColumnDescription("belterex", "OPE", "MarDes", "Code pays et numéro exploitation ou nom et adresse du destinataire (seulement pour les marchés).");
        EnqueueAddColumnDescription("belterex", "OPE", "MarTMort", "Témoin bovin mort sur marché.");
        EnqueueAddColumnDescription("belterex", "OPE", "MarTDer", "Témoin de déroulement de la procédure (seulement pour les marchés).");
        // Orig is NOT NULL, so every row must state where its information comes from. TDExtr is
        // the only nullable one of the three dates.
        EnqueueAddColumnDescription("belterex", "OPE", "Orig", "Origine de l'information.");
        EnqueueAddColumnDescription("belterex", "OPE", "TDExtr", "Date d'extraction pour alimenter le Fichier National des Opérateurs Commerciaux.");

        // Insert procedure for OPE. As with IPGMOU, its columns are named and no duplicate check
        // is made. The three dates arrive as char(10) text and are parsed with CONVERT style 102,
        // the ANSI yyyy.mm.dd form, whose 4+1+2+1+2 characters exactly fill char(10). Text that
        // does not parse makes the insert fail. A NULL @TDExtr becomes NULL and is stored, but the
        // NOT NULL columns reject a NULL @TDMvt or @TDSign. @MarTMort is a bit and lands in a
        // char(1) column as '1' or '0'.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_OPE" + Environment.NewLine +
                        "       @CpBovin char(2)," + Environment.NewLine +
                        "       @Bovin varchar(12)," + Environment.NewLine +
                        "       @CpCheptel char(2)," + Environment.NewLine +
                        "       @Cheptel varchar(12)," + Environment.NewLine +
                        "       @TDMvt char(10)," + Environment.NewLine +
                        "       @Folio varchar(10)," + Environment.NewLine +
                        "       @TDSign char(10)," + Environment.NewLine +
                        "       @CauseMvt char(1)," + Environment.NewLine +
                        "       @CpChepDep char(2)," + Environment.NewLine +
                        "       @ChepDep varchar(12)," + Environment.NewLine +
                        "       @CpChepArr char(2)," + Environment.NewLine +
                        "       @ChepArr varchar(12)," + Environment.NewLine +
                        "       @LibChep varchar(60)," + Environment.NewLine +
                        "       @TypExp char(2)," + Environment.NewLine +
                        "       @MarApp varchar(60)," + Environment.NewLine +
                        "       @MarDes varchar(60)," + Environment.NewLine +
                        "       @MarTMort bit," + Environment.NewLine +
                        "       @MarTDer char(1)," + Environment.NewLine +
                        "       @Orig char(1)," + Environment.NewLine +
                        "       @TDExtr char(10)" + Environment.NewLine +
                        "AS" + Environment.NewLine +
                        "BEGIN" + Environment.NewLine + Environment.NewLine +
                        "     INSERT INTO belterex.OPE" + Environment.NewLine +
                        "         (CpBovin," + Environment.NewLine +
                        "          Bovin," + Environment.NewLine +
                        "          CpCheptel," + Environment.NewLine +
                        "          Cheptel," + Environment.NewLine +
                        "          TDMvt," + Environment.NewLine +
                        "          Folio," + Environment.NewLine +
                        "          TDSign," + Environment.NewLine +
                        "          CauseMvt," + Environment.NewLine +
                        "          CpChepDep," + Environment.NewLine +
                        "          ChepDep," + Environment.NewLine +
                        "          CpChepArr," + Environment.NewLine +
                        "          ChepArr," + Environment.NewLine +
                        "          LibChep," + Environment.NewLine +
                        "          TypExp," + Environment.NewLine +
                        "          MarApp," + Environment.NewLine +
                        "          MarDes," + Environment.NewLine +
                        "          MarTMort," + Environment.NewLine +
                        "          MarTDer," + Environment.NewLine +
                        "          Orig," + Environment.NewLine +
                        "          TDExtr)" + Environment.NewLine +
                        "     VALUES" + Environment.NewLine +
                        "         (@CpBovin," + Environment.NewLine +
                        "          @Bovin," + Environment.NewLine +
                        "          @CpCheptel," + Environment.NewLine +
                        "          @Cheptel," + Environment.NewLine +
                        "          CONVERT(date, @TDMvt, 102)," + Environment.NewLine +
                        "          @Folio," + Environment.NewLine +
                        "          CONVERT(date, @TDSign, 102)," + Environment.NewLine +
                        "          @CauseMvt," + Environment.NewLine +
                        "          @CpChepDep," + Environment.NewLine +
                        "          @ChepDep," + Environment.NewLine +
                        "          @CpChepArr," + Environment.NewLine +
                        "          @ChepArr," + Environment.NewLine +
                        "          @LibChep," + Environment.NewLine +
                        "          @TypExp," + Environment.NewLine +
                        "          @MarApp," + Environment.NewLine +
                        "          @MarDes," + Environment.NewLine +
                        "          @MarTMort," + Environment.NewLine +
                        "          @MarTDer," + Environment.NewLine +
                        "          @Orig," + Environment.NewLine +
                        "          CONVERT(date, @TDExtr, 102))" + Environment.NewLine + Environment.NewLine +
                        "END");

        // Copy settings for OPE, identical to those for IPGMOU except for the table names. The
        // bulk copy writes straight into the table and bypasses the procedure above, so none of
        // its text-to-date parsing applies. The EdeOld columns must therefore already hold values
        // that are compatible with date columns.
        var options = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,     // source database

            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.OPE;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.OPE;",

            DestinationTableName = "belterex.OPE",         // destination database is always rendaTo

            BatchSize = 5000,                           // see: https://docs.microsoft.com/fr-fr/sql/connect/ado-net/sql/api-bulk-copy-impacts-ram
            NotifyAfter = 10000,                        // when notification is fired
            TimeOut = 0,                                // no limit

            Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
        };

        // This is the last step enqueued in the whole migration. It needs both the OPE table
        // created above and the source OPE table in EdeOld.
        EnqueueBulkCopy(options);
    }
}
