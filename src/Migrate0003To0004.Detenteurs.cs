/*
 * Builds four tables in the belterex schema and fills each one from the table of the same name in
 * the database identified by LordarenDatabases.EdeOld. Each private method follows one pattern. It
 * passes a CREATE TABLE statement to EnqueueWithInfo, then adds secondary indexes and the table
 * and column descriptions. For DET and PCO it adds a CREATE PROCEDURE for single-row inserts, and
 * it ends with an EnqueueBulkCopy. The order inside each method matters, because the indexes,
 * descriptions and copy all name a table that the first statement creates. The methods share no
 * fields of this class, and each one touches only its own table.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Class that migrates this database from version 3 to version 4.
///
/// 1) Creation of tables belterex.CONDUITE_CHEPTEL, belterex.DET, belterex.DETENTEUR and belterex.PCO
///    and copy data from EDE database
/// </summary>
internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
{

  #region DML and DDL

  /// <summary>
  /// belterex table generation 
  /// </summary>
  private void Create_CONDUITE_CHEPTEL()
  {
    // Every string column uses French_CI_AS, which is case-insensitive and accent-sensitive, so
    // 'ab' and 'AB' compare as equal in the key. The clustered key spans five columns and ends in
    // DtDebut. The same herd and holder may therefore appear several times with different start
    // dates. A second row with the same five values is rejected, because IGNORE_DUP_KEY is OFF.
    // DtFin is the only nullable column.
    EnqueueWithInfo("CREATE TABLE belterex.CONDUITE_CHEPTEL (" + Environment.NewLine +
                    "  PaysCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  NumCheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  PaysDetenteur char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  NumDetenteur varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  DtDebut date NOT NULL," + Environment.NewLine +
                    "  DtFin date NULL," + Environment.NewLine +
                    "  Departement varchar(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  CONSTRAINT CONDUITE_CHEPTEL_pk PRIMARY KEY CLUSTERED (PaysCheptel, NumCheptel, PaysDetenteur, NumDetenteur, DtDebut)" + Environment.NewLine +
                    "    WITH (" + Environment.NewLine +
                    "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
                    "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
                    ")" + Environment.NewLine +
                    "ON [PRIMARY]");

    // Secondary indexes come after CREATE TABLE because they name the table. The arguments are
    // schema, table, index name and a single column.
    EnqueueCreateIndex("belterex", "CONDUITE_CHEPTEL", "CONDUITE_CHEPTEL_idx", "DtFin");
    // A second single-column index, on Departement. Index names must differ within the table,
    // hence the _idx2 suffix.
    EnqueueCreateIndex("belterex", "CONDUITE_CHEPTEL", "CONDUITE_CHEPTEL_idx2", "Departement");


    #region Descriptions

    // Descriptions are added only once the table exists: one call for the table, then one call for
    // each of the seven columns of the CREATE TABLE above.
    EnqueueAddTableDescription("belterex", "CONDUITE_CHEPTEL", "Table des conduite de cheptel par un détenteur.");

    EnqueueAddColumnDescription("belterex", "CONDUITE_CHEPTEL", "PaysCheptel", "Code pays du cheptel.");
    EnqueueAddColumnDescription("belterex", "CONDUITE_CHEPTEL", "NumCheptel", "Numéro du cheptel.");
    EnqueueAddColumnDescription("belterex", "CONDUITE_CHEPTEL", "PaysDetenteur", "Code pays du détenteur.");
    EnqueueAddColumnDescription("belterex", "CONDUITE_CHEPTEL", "NumDetenteur", "Numéro du détenteur.");
    EnqueueAddColumnDescription("belterex", "CONDUITE_CHEPTEL", "DtDebut", "Date de début de conduite.");
    EnqueueAddColumnDescription("belterex", "CONDUITE_CHEPTEL", "DtFin", "Date de fin de conduite.");
    EnqueueAddColumnDescription("belterex", "CONDUITE_CHEPTEL", "Departement", "Département.");

    #endregion


    // Copies every row of the source belterex.CONDUITE_CHEPTEL from EdeOld into the new table. No
    // column mapping is set here, and SqlBulkCopy without mappings pairs columns by position.
    // SELECT * therefore works only while the source column order matches the CREATE TABLE above.
    // With SqlBulkCopyOptions.Default, triggers do not fire and CHECK constraints are not checked.
    // The primary key is still enforced, so a duplicate key in the source makes the copy fail.
    EnqueueBulkCopy(new SqlServerQueryBulkCopyParams()
                      {
                        SourceDBId = LordarenDatabases.EdeOld,
                        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CONDUITE_CHEPTEL;",
                        SourceSqlReaderCommand = "SELECT * FROM belterex.CONDUITE_CHEPTEL;",
                        DestinationTableName = "belterex.CONDUITE_CHEPTEL",
                        BatchSize = 500,
                        NotifyAfter = 1000,
                        TimeOut = 0,
                        Options = SqlBulkCopyOptions.Default
                      });
  }

  /// <summary>
  /// Sets up belterex.DET, keyed by herd, with holder contact details and two holder numbers. It
  /// also adds an insert procedure that derives NUPERS, then copies the source rows.
  /// </summary>
  private void Create_DET()
  {
    // The clustered key (Pays, Cheptel) allows one row per herd, and a second row for the same
    // pair fails. Detenteur is fixed at 11 characters and NUPERS at 10, and the procedure below
    // relies on these widths when it derives one from the other.
    EnqueueWithInfo("CREATE TABLE belterex.DET (" + Environment.NewLine +
                    "  Pays char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Cheptel varchar(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  UniteLait varchar(13) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Civil char(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Nom varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Tel1 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Tel2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Fax varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Adresse varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Adresse2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  CPostal char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Commune varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Siren varchar(14) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Courriel varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Detenteur char(11) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  NUPERS char(10) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  CONSTRAINT DET_pk PRIMARY KEY CLUSTERED (Pays, Cheptel)" + Environment.NewLine +
                    "    WITH (" + Environment.NewLine +
                    "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
                    "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
                    ")" + Environment.NewLine +
                    "ON [PRIMARY]");

    // Three single-column secondary indexes, on UniteLait, Detenteur and NUPERS. They let a lookup
    // by either holder number avoid scanning the clustered key, which leads with Pays and Cheptel.
    EnqueueCreateIndex("belterex", "DET", "DET_idx", "UniteLait");
    EnqueueCreateIndex("belterex", "DET", "DET_idx2", "Detenteur");
    EnqueueCreateIndex("belterex", "DET", "DET_idx3", "NUPERS");


    #region Descriptions

    // Descriptions follow creation. The two holder-number columns are told apart by the tags BDNI
    // on Detenteur and SIG on NUPERS.
    EnqueueAddTableDescription("belterex", "DET", "Table des détenteurs à partir de la vue de l'BELTEREX.");

    EnqueueAddColumnDescription("belterex", "DET", "Pays", "Code pays du cheptel.");
    EnqueueAddColumnDescription("belterex", "DET", "Cheptel", "Numéro du cheptel.");
    EnqueueAddColumnDescription("belterex", "DET", "UniteLait", "Unité laitière rattachée au cheptel.");
    EnqueueAddColumnDescription("belterex", "DET", "Civil", "Civilité du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Nom", "Nom du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Tel1", "Téléphone 1 du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Tel2", "Téléphone 2 du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Fax", "Fax du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Adresse", "1ère ligne d'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Adresse2", "2ème ligne d'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "CPostal", "Code postal de l'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Commune", "Commune de l'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Siren", "Numéro SIREN rattaché au détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Courriel", "Adresse courrier du détenteur.");
    EnqueueAddColumnDescription("belterex", "DET", "Detenteur", "Numéro du détenteur (BDNI).");
    EnqueueAddColumnDescription("belterex", "DET", "NUPERS", "Numéro du détenteur (SIG).");

    #endregion


    // Inserts one DET row from fifteen parameters. NUPERS has no parameter of its own:
    // SUBSTRING(@Detenteur,2,10) drops the first character and keeps the next ten. For example,
    // 'X1234567890' gives NUPERS '1234567890'. A NULL @Detenteur fails the NOT NULL columns, and
    // an existing (Pays, Cheptel) pair fails the primary key. CREATE PROCEDURE must be alone in
    // its batch, which is why it is passed as its own string.
    EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_DET" + Environment.NewLine +
                    "       @Pays char(2)," + Environment.NewLine +
                    "       @Cheptel varchar(8)," + Environment.NewLine +
                    "       @UniteLait varchar(13)," + Environment.NewLine +
                    "       @Civil char(4)," + Environment.NewLine +
                    "       @Nom varchar(30)," + Environment.NewLine +
                    "       @Tel1 varchar(30)," + Environment.NewLine +
                    "       @Tel2 varchar(20)," + Environment.NewLine +
                    "       @Fax varchar(20)," + Environment.NewLine +
                    "       @Adresse varchar(30)," + Environment.NewLine +
                    "       @Adresse2 varchar(30)," + Environment.NewLine +
                    "       @CPostal char(5)," + Environment.NewLine +
                    "       @Commune varchar(30)," + Environment.NewLine +
                    "       @Siren varchar(14)," + Environment.NewLine +
                    "       @Courriel varchar(50)," + Environment.NewLine +
                    "       @Detenteur char(11)" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "BEGIN" + Environment.NewLine + Environment.NewLine +
                    "     INSERT INTO belterex.DET" + Environment.NewLine +
                    "           (Pays," + Environment.NewLine +
                    "            Cheptel," + Environment.NewLine +
                    "            UniteLait," + Environment.NewLine +
                    "            Civil," + Environment.NewLine +
                    "            Nom," + Environment.NewLine +
                    "            Tel1," + Environment.NewLine +
                    "            Tel2," + Environment.NewLine +
                    "            Fax," + Environment.NewLine +
                    "            Adresse," + Environment.NewLine +
                    "            Adresse2," + Environment.NewLine +
                    "            CPostal," + Environment.NewLine +
                    "            Commune," + Environment.NewLine +
                    "            Siren," + Environment.NewLine +
                    "            Courriel," + Environment.NewLine +
                    "            Detenteur," + Environment.NewLine +
                    "            NUPERS)" + Environment.NewLine +
                    "     VALUES" + Environment.NewLine +
                    "           (@Pays," + Environment.NewLine +
                    "            @Cheptel," + Environment.NewLine +
                    "            @UniteLait," + Environment.NewLine +
                    "            @Civil," + Environment.NewLine +
                    "            @Nom," + Environment.NewLine +
                    "            @Tel1," + Environment.NewLine +
                    "            @Tel2," + Environment.NewLine +
                    "            @Fax," + Environment.NewLine +
                    "            @Adresse," + Environment.NewLine +
                    "            @Adresse2," + Environment.NewLine +
                    "            @CPostal," + Environment.NewLine +
                    "            @Commune," + Environment.NewLine +
                    "            @Siren," + Environment.NewLine +
                    "            @Courriel," + Environment.NewLine +
                    "            @Detenteur," + Environment.NewLine +
                    "            SUBSTRING(@Detenteur,2,10));" + Environment.NewLine + Environment.NewLine +
                    "END");

    // Copies the source belterex.DET rows. Read as the like-named SqlBulkCopy settings, 2,500 rows
    // would go in five batches of 500, with progress raised after rows 1,000 and 2,000, and
    // TimeOut 0 means no time limit. The copy writes columns directly rather than calling
    // sp_SPTBCH_VS_DET, so NUPERS comes from the source as stored there.
    EnqueueBulkCopy(new SqlServerQueryBulkCopyParams()
                      {
                        SourceDBId = LordarenDatabases.EdeOld,
                        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.DET;",
                        SourceSqlReaderCommand = "SELECT * FROM belterex.DET;",
                        DestinationTableName = "belterex.DET",
                        BatchSize = 500,
                        NotifyAfter = 1000,
                        TimeOut = 0,
                        Options = SqlBulkCopyOptions.Default
                      });
  }


  /// <summary>
  /// Sets up belterex.DETENTEUR, one row per holder keyed by country and number, then copies it
  /// from EdeOld. Unlike DET and PCO, it gets no insert procedure.
  /// </summary>
  private void Create_DETENTEUR()
  {

    // The key (PaysDetenteur, NumDetenteur) gives one row per holder. Here Commune is NOT NULL and
    // Siren holds at most 9 characters. Both are narrower than the DET columns of the same names,
    // so copied rows must meet these tighter limits.
    EnqueueWithInfo("CREATE TABLE belterex.DETENTEUR (" + Environment.NewLine +
                    "  PaysDetenteur char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  NumDetenteur varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Civil char(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Nom varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Adresse varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Adresse2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  CPostal char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Commune varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Tel1 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Tel2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Fax varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Courriel varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Siren varchar(9) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Numagrin varchar(9) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  CONSTRAINT DETENTEUR_pk PRIMARY KEY CLUSTERED (PaysDetenteur, NumDetenteur)" + Environment.NewLine +
                    "    WITH (" + Environment.NewLine +
                    "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
                    "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
                    ")" + Environment.NewLine +
                    "ON [PRIMARY]");

    // Single-column indexes on Siren and Numagrin. Both columns are nullable, and rows with NULL
    // in them are still indexed.
    EnqueueCreateIndex("belterex", "DETENTEUR", "DETENTEUR_idx", "Siren");
    EnqueueCreateIndex("belterex", "DETENTEUR", "DETENTEUR_idx2", "Numagrin");


    #region Descriptions

    // Descriptions follow creation, one per column. Their order differs from the CREATE TABLE
    // order, which has no effect because each call names its column.
    EnqueueAddTableDescription("belterex", "DETENTEUR", "Table des détenteurs reconstituée.");

    EnqueueAddColumnDescription("belterex", "DETENTEUR", "PaysDetenteur", "Code pays du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "NumDetenteur", "Numéro du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Civil", "Civilité du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Adresse", "1ère ligne d'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Adresse2", "2ème ligne d'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "CPostal", "Code postal de l'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Commune", "Commune de l'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Nom", "Nom du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Tel1", "Téléphone 1 du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Tel2", "Téléphone 2 du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Fax", "Fax du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Courriel", "Adresse courrier du détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Siren", "Numéro SIREN rattaché au détenteur.");
    EnqueueAddColumnDescription("belterex", "DETENTEUR", "Numagrin", "Numéro NUMAGRIN rattaché au détenteur.");

    #endregion


    // Copies the source DETENTEUR rows. No column mapping is set, so the source must have these
    // fourteen columns in this order.
    EnqueueBulkCopy(new SqlServerQueryBulkCopyParams()
                      {
                        SourceDBId = LordarenDatabases.EdeOld,
                        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.DETENTEUR;",
                        SourceSqlReaderCommand = "SELECT * FROM belterex.DETENTEUR;",
                        DestinationTableName = "belterex.DETENTEUR",
                        BatchSize = 500,
                        NotifyAfter = 1000,
                        TimeOut = 0,
                        Options = SqlBulkCopyOptions.Default
                      });
  }


  /// <summary>
  /// Sets up belterex.PCO, which holds holder periods per herd together with holder contact
  /// details. It adds an insert procedure that converts text dates and derives Departement, then
  /// copies the rows from EdeOld.
  /// </summary>
  private void Create_PCO()
  {
    // The key (Pays, Cheptel, Detenteur, TDDebut) allows several periods for one herd and holder,
    // as long as their start dates differ. Departement is NOT NULL and has no default, so every
    // insert must supply it; the procedure below computes it from Cheptel.
    EnqueueWithInfo("CREATE TABLE belterex.PCO (" + Environment.NewLine +
                    "  Pays char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Civil varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Nom varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Tel1 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Tel2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Fax varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Adresse varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Adresse2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  CPostal varchar(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Commune varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  Courriel varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
                    "  Detenteur varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  TDDebut date NOT NULL," + Environment.NewLine +
                    "  TDFin date NULL," + Environment.NewLine +
                    "  Departement varchar(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                    "  CONSTRAINT PCO_pk PRIMARY KEY CLUSTERED (Pays, Cheptel, Detenteur, TDDebut)" + Environment.NewLine +
                    "    WITH (" + Environment.NewLine +
                    "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
                    "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
                    ")" + Environment.NewLine +
                    "ON [PRIMARY]");

    // Only Departement gets a secondary index. A lookup by Detenteur alone cannot seek on the
    // clustered key, whose leading columns are Pays and Cheptel.
    EnqueueCreateIndex("belterex", "PCO", "PCO_idx", "Departement");


    #region Descriptions

    // Descriptions follow creation: one for the table and one for each of its sixteen columns.
    EnqueueAddTableDescription("belterex", "PCO", "Table BELTEREX des conduites d'un cheptel par des détenteurs.");

    EnqueueAddColumnDescription("belterex", "PCO", "Pays", "Code pays du cheptel.");
    EnqueueAddColumnDescription("belterex", "PCO", "Cheptel", "Numéro du cheptel.");
    EnqueueAddColumnDescription("belterex", "PCO", "Civil", "Civilité du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Nom", "Nom du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Tel1", "Téléphone 1 du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Tel2", "Téléphone 2 du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Fax", "Fax du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Adresse", "1ére ligne d'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Adresse2", "2ème ligne d'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "CPostal", "Code postal de l'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Commune", "Commune de l'adresse du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Courriel", "Adresse mail du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Detenteur", "Numéro du détenteur (BDNI).");
    EnqueueAddColumnDescription("belterex", "PCO", "TDDebut", "Date de début de conduite du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "TDFin", "Date de fin de conduite du détenteur.");
    EnqueueAddColumnDescription("belterex", "PCO", "Departement", "Département.");

    #endregion


    // Takes both dates as varchar(30) text and turns them into date with CONVERT style 102, the
    // ANSI yyyy.mm.dd form. Text that cannot be read that way raises a conversion error. A NULL
    // @TDFin stays NULL, which the nullable TDFin column accepts. Departement has no parameter:
    // LEFT(@Cheptel,2) keeps the first two characters, so a Cheptel of '35123456' stores '35'.
    // CREATE PROCEDURE must be alone in its batch, hence its own string.
    EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_PCO" + Environment.NewLine +
                    "       @Pays char(2)," + Environment.NewLine +
                    "       @Cheptel char(8)," + Environment.NewLine +
                    "       @Civil varchar(4)," + Environment.NewLine +
                    "       @Nom varchar(30)," + Environment.NewLine +
                    "       @Tel1 varchar(30)," + Environment.NewLine +
                    "       @Tel2 varchar(20)," + Environment.NewLine +
                    "       @Fax varchar(20)," + Environment.NewLine +
                    "       @Adresse varchar(30)," + Environment.NewLine +
                    "       @Adresse2 varchar(30)," + Environment.NewLine +
                    "       @CPostal varchar(5)," + Environment.NewLine +
                    "       @Commune varchar(30)," + Environment.NewLine +
                    "       @Courriel varchar(50)," + Environment.NewLine +
                    "       @Detenteur varchar(12)," + Environment.NewLine +
                    "       @TDDebut varchar(30)," + Environment.NewLine +
                    "       @TDFin varchar(30)" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "BEGIN" + Environment.NewLine + Environment.NewLine +
                    "     INSERT INTO belterex.PCO" + Environment.NewLine +
                    "         (Pays," + Environment.NewLine +
                    "          Cheptel," + Environment.NewLine +
                    "          Civil," + Environment.NewLine +
                    "          Nom," + Environment.NewLine +
                    "          Tel1," + Environment.NewLine +
                    "          Tel2," + Environment.NewLine +
                    "          Fax," + Environment.NewLine +
                    "          Adresse," + Environment.NewLine +
                    "          Adresse2," + Environment.NewLine +
                    "          CPostal," + Environment.NewLine +
                    "          Commune," + Environment.NewLine +
                    "          Courriel," + Environment.NewLine +
                    "          Detenteur," + Environment.NewLine +
                    "          TDDebut," + Environment.NewLine +
                    "          TDFin," + Environment.NewLine +
                    "          Departement)" + Environment.NewLine +
                    "     VALUES" + Environment.NewLine +
                    "         (@Pays," + Environment.NewLine +
                    "          @Cheptel," + Environment.NewLine +
                    "          @Civil," + Environment.NewLine +
                    "          @Nom," + Environment.NewLine +
                    "          @Tel1," + Environment.NewLine +
                    "          @Tel2," + Environment.NewLine +
                    "          @Fax," + Environment.NewLine +
                    "          @Adresse," + Environment.NewLine +
                    "          @Adresse2," + Environment.NewLine +
                    "          @CPostal," + Environment.NewLine +
                    "          @Commune," + Environment.NewLine +
                    "          @Courriel," + Environment.NewLine +
                    "          @Detenteur," + Environment.NewLine +
                    "          CONVERT(date, @TDDebut, 102)," + Environment.NewLine +
                    "          CONVERT(date, @TDFin, 102)," + Environment.NewLine +
                    "          LEFT(@Cheptel,2));" + Environment.NewLine + Environment.NewLine +
                    "END");

    // Copies the source PCO rows straight into the table without going through sp_SPTBCH_VS_PCO.
    // Departement and the dates therefore arrive as stored in the source rather than being
    // derived. The batch, notification and timeout values match those of the other three copies.
    EnqueueBulkCopy(new SqlServerQueryBulkCopyParams()
                      {
                        SourceDBId = LordarenDatabases.EdeOld,
                        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.PCO;",
                        SourceSqlReaderCommand = "SELECT * FROM belterex.PCO;",
                        DestinationTableName = "belterex.PCO",
                        BatchSize = 500,
                        NotifyAfter = 1000,
                        TimeOut = 0,
                        Options = SqlBulkCopyOptions.Default
                      });
  }

  #endregion
}
