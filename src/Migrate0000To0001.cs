/*
 * Builds the first version of the belterex schema in the RendaTo database. It creates a synonym in
 * a remote schema that points into the Elevage database, then four tables: internet subscriptions,
 * mailing addresses, notification anomalies and associate addresses. For each table, its Create_
 * method hands the base updater, in this order, the table DDL, its indexes, the extended-property
 * descriptions, the row-by-row insert procedures and a bulk copy of the same table from EdeOld.
 * The bulk copies write straight into the destination tables. The trimming, lookups and date
 * checks in the procedures therefore apply only to rows inserted through those procedures, never
 * to copied rows.
 */
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations {
    /// <summary>
    /// Every object below is created in the database passed to the base constructor. The one
    /// exception is the synonym's target table, which sits in Elevage.
    /// </summary>
    internal class Migrate0000To0001 : BaseSqlServerDapperUpdater {
        public Migrate0000To0001(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider) {
            AddNeighborDbRequirement(LordarenDatabases.InfraElevage, 1);
            // Elevage is also the database whose name Create_Remotes reads to point the synonym
            // at, so the subscription import procedure depends on it being present.
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 2);
        }

        /// <summary>
        /// Each schema is created before the objects placed in it. The remote schema is filled at
        /// once, and the belterex schema is created just before the four table builders that use
        /// it.
        /// </summary>
        protected override void FillSqlCommands() {
            EnqueueCreateSchema("remote", "dbo");
            // Created before the belterex objects, so the reference lookup is in place when the
            // import procedures are first used.
            Create_Remotes();

            EnqueueCreateSchema("belterex", "dbo");
            // No foreign key links the four tables, so the SQL does not force their order among
            // themselves. All four only need the belterex schema created on the line above.
            Create_ABO_INTERNET();
            Create_ADR();
            Create_ANONOT();
            Create_ASS();
        }

        private void Create_Remotes() {
            // Resolves the physical name of Elevage through DBStore instead of using a literal, so
            // the synonym follows whatever name that store gives for the target server.
            string elevageDbName = DBStore.DatabaseName(LordarenDatabases.Elevage);
            // sp_SPTBCH_V_ABO_INTERNET queries remote.ref_TYPE_ABO_INTERNET. The synonym created
            // here must therefore have that name in the remote schema, and its target must expose
            // Code, CodeServiceParent, Categorie, NomBelterex1 and NomBelterex2.
            EnqueueCreateSynonym("remote", elevageDbName, "ref", "TYPE_ABO_INTERNET");
        }

        /// <summary>
        /// Creates the internet subscription table, its descriptions, its import procedures, then
        /// copies the existing rows from the old database. The table and procedures must exist
        /// before the bulk copy runs, because it writes into belterex.ABO_INTERNET.
        /// </summary>
        private void Create_ABO_INTERNET() {
            // Ajout de la table
            EnqueueWithInfo($"""
                CREATE TABLE belterex.ABO_INTERNET (
                  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
                  Civil varchar(35) COLLATE French_CI_AS NOT NULL,
                  Adresse varchar(30) COLLATE French_CI_AS NOT NULL,
                  Adresse2 varchar(30) COLLATE French_CI_AS NULL,
                  CPostal varchar(5) COLLATE French_CI_AS NOT NULL,
                  Commune varchar(30) COLLATE French_CI_AS NOT NULL,
                  Service varchar(50) COLLATE French_CI_AS NOT NULL,
                  TDatDebAbo date NOT NULL,
                  TDatFinAbo date NULL,
                  Departement char(2) COLLATE French_CI_AS NOT NULL,
                  Pack varchar(50) COLLATE French_CI_AS NULL,
                  CodeService varchar(10) COLLATE French_CI_AS NOT NULL,
                  CodePack varchar(10) COLLATE French_CI_AS NOT NULL,
                  CONSTRAINT ABO_INTERNET_pk PRIMARY KEY CLUSTERED (Cheptel, TDatDebAbo, CodePack)
                    WITH (
                      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
                      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
                )
                ON [PRIMARY]
                """);

            // Ajout des MS
            EnqueueAddTableDescription("belterex", "ABO_INTERNET", "Table regroupant les abonnements aux services par Internet.");

            // The primary key is (Cheptel, TDatDebAbo, CodePack). sp_SPTBCH_V_ABO_INTERNET counts
            // rows on those three values and inserts only when the count is 0, so a repeated
            // subscription is skipped silently rather than raising a key violation, and the
            // existing row is not updated. Example: a second call for cheptel 12345678, start
            // 2016.01.01 and the same pack leaves the first row unchanged.
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Cheptel", "Numéro de cheptel.");
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Civil", "Civilité.");
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Adresse", "Premiere ligne d'adresse.");
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Adresse2", "Seconde ligne d'adresse.");
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "CPostal", "Code postal.");
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Commune", "Commune.");
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Service", "Service souscrit.");
            // The procedure receives dates as varchar(10) and converts them with style 102, the
            // ANSI yyyy.mm.dd form, so '2016.01.01' becomes 2016-01-01. A string that SQL Server
            // cannot read under that style makes the whole call fail.
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "TDatDebAbo", "Date de début d'abonnement.");
            // An end date earlier than the start is replaced by NULL: start 2016.03.01 with end
            // 2015.12.31 stores NULL. A NULL end makes the comparison unknown, so the IF is
            // skipped and NULL is stored anyway. Equal start and end dates are kept.
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "TDatFinAbo", "Date de fin d'abonnement.");
            // Not a procedure parameter. The insert takes it as the first two characters of
            // Cheptel, so cheptel 35123456 gives 35.
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Departement", "Département.");
            // The procedure fills Pack with the same trimmed text it stores in Service, so for
            // rows inserted through it the two columns hold identical text. Bulk-copied rows keep
            // whatever the source held.
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "Pack", "Pack souscrit.");
            // Service is trimmed on both sides before the lookup, so ' Pack A ' is matched as
            // 'Pack A'. Both lookups are scalar subqueries. If more than one PACK row matches
            // through either name, SQL Server raises an error and nothing is inserted. A pack
            // whose CodeServiceParent is NULL leaves CodeService NULL, and the NOT NULL column
            // then rejects the row.
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "CodeService", "Code du service souscrit.");
            // CodePack is looked up from the trimmed Service among the PACK entries of the
            // reference table, using either of its two Belterex names. CodeService is then taken as
            // the parent code of that pack. A Service with no matching PACK leaves CodePack null,
            // and the NOT NULL column then rejects the insert.
            EnqueueAddColumnDescription("belterex", "ABO_INTERNET", "CodePack", "Code du pack souscrit.");

            // Ajout des procédures stockées pour l'ADO.NET provider
            EnqueueWithInfo($"""
                CREATE PROCEDURE belterex.sp_SPTBCH_V_ABO_INTERNET
                       @Cheptel varchar(15),
                       @Civil varchar(35),
                       @Adresse varchar(30),
                       @Adresse2 varchar(30),
                       @CPostal varchar(5),
                       @Commune varchar(30),
                       @Service varchar(50),
                       @TDatDebAbo varchar(10),
                       @TDatFinAbo varchar(10)
                AS
                BEGIN

                       -- On nettoie la valeur @Service des espaces à droite et à gauche
                       SET @Service = RTRIM(LTRIM(@Service));

                       -- On détermine le CodePack (à partir de Service depuis refonte abonnements fin 2015)
                       DECLARE @CodePack varchar(10);
                       SET @CodePack=(SELECT Code FROM remote.ref_TYPE_ABO_INTERNET
                                         WHERE (((NomBelterex1 IS NOT NULL) AND (NomBelterex1=@Service) AND (Categorie='PACK'))
                                             OR ((NomBelterex2 IS NOT NULL) AND (NomBelterex2=@Service) AND (Categorie='PACK'))))

                       -- On détermine le CodeService (qui découle du CodePack)
                       DECLARE @CodeService varchar(10);
                       SET @CodeService=(SELECT CodeServiceParent FROM remote.ref_TYPE_ABO_INTERNET
                                         WHERE (Code=@CodePack) AND (Categorie='PACK'))

                	   -- A activer si blocage nouveau pack hors table de référence --
                	   /*IF (@CodePack IS NULL) SET @CodePack='## NULL ##';
                	   IF (@CodeService IS NULL) SET @CodeService='## NULL ##'; */

                       -- On fait un test si la date de fin est avant la date de début
                       -- On met la date de fin à NULL si c'est le cas
                       IF (CONVERT(date, @TDatDebAbo, 102)>CONVERT(date, @TDatFinAbo, 102)) SET @TDatFinAbo=NULL;

                       -- On cherche si l'enregistrement existe déjà (sur les champs clé)
                       DECLARE @NbEnr int;
                       SET @NbEnr = (SELECT COUNT(*) FROM belterex.ABO_INTERNET
                                     WHERE ((Cheptel=@Cheptel) AND
                                            (TDatDebAbo=CONVERT(date, @TDatDebAbo, 102)) AND
                                            (CodePack=@CodePack)))

                       -- On ajoute l'enregistrement s'il n'exite pas encore
                       IF (@NbEnr=0)
                       BEGIN
                         INSERT INTO belterex.ABO_INTERNET
                                (Cheptel,
                                 Civil,
                                 Adresse,
                                 Adresse2,
                                 CPostal,
                                 Commune,
                                 Service,
                                 Pack,
                                 TDatDebAbo,
                                 TDatFinAbo,
                                 Departement,
                                 CodeService,
                                 CodePack)
                         VALUES
                                (@Cheptel,
                                 @Civil,
                                 @Adresse,
                                 @Adresse2,
                                 @CPostal,
                                 @Commune,
                                 @Service,
                                 @Service, -- Pack identique au service depuis refonte abonnement fin 2015
                                 CONVERT(date, @TDatDebAbo, 102),
                                 CONVERT(date, @TDatFinAbo, 102),
                                 LEFT(@Cheptel, 2),
                                 @CodeService,
                                 @CodePack)
                       END

                END
                """);

            // TRUNCATE removes every row at once, including rows loaded by the bulk copy. The
            // insert procedure skips keys that already exist, so new data for an existing key can
            // replace the old row only after this procedure has emptied the table.
            EnqueueWithInfo($"""
                CREATE PROCEDURE belterex.sp_SPGLBE_ABO_INTERNET
                AS
                BEGIN

                     TRUNCATE TABLE belterex.ABO_INTERNET;

                END
                """);

            // Takes the same nine parameters in the same order and forwards them by position to
            // the main insert procedure. Any change to that procedure's parameter list must be
            // repeated here in the same order, or values land in the wrong parameters.
            EnqueueWithInfo($"""
                CREATE PROCEDURE belterex.sp_SPTBCH_V_ABO_INTERNET_AUTRES
                       @Cheptel varchar(15),
                       @Civil varchar(35),
                       @Adresse varchar(30),
                       @Adresse2 varchar(30),
                       @CPostal varchar(5),
                       @Commune varchar(30),
                       @Service varchar(50),
                       @TDatDebAbo varchar(10),
                       @TDatFinAbo varchar(10)
                AS
                BEGIN

                       EXEC belterex.SP_SPTBCH_V_ABO_INTERNET @Cheptel, @Civil, @Adresse, @Adresse2, @CPostal, @Commune,
                                                           @Service, @TDatDebAbo, @TDatFinAbo

                END
                """);

            // Copies every row of belterex.ABO_INTERNET in EdeOld into the table just created, and
            // the count query reads the same source table. No column mapping is set here. If none
            // is added downstream, SqlBulkCopy matches columns by position, so the SELECT * column
            // order in the source must follow the CREATE TABLE above.
            SqlServerQueryBulkCopyParams bulkCopyParams = new SqlServerQueryBulkCopyParams() {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = """
                    SELECT COUNT(*) FROM belterex.ABO_INTERNET;
                    """,

                SourceSqlReaderCommand = """
                    SELECT * FROM belterex.ABO_INTERNET;
                    """,

                DestinationTableName = "belterex.ABO_INTERNET",

                BatchSize = 500,
                NotifyAfter = 2500,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default,
            };
            // SqlBulkCopyOptions.Default leaves check constraints and triggers off, but the
            // primary key and NOT NULL rules still apply. A source duplicate of (Cheptel,
            // TDatDebAbo, CodePack) therefore fails the copy. Read as SqlBulkCopy settings of the
            // same names, 10,000 rows give 20 batches of 500 and 4 progress points, and TimeOut 0
            // sets no time limit.
            EnqueueBulkCopy(bulkCopyParams);
        }

        /// <summary>
        /// Follows the same sequence as Create_ABO_INTERNET: table, index, descriptions, insert
        /// procedure, bulk copy. Its procedure does no lookup, trimming or existence check.
        /// </summary>
        private void Create_ADR() {
            // Ajout de la table
            EnqueueWithInfo($"""
                CREATE TABLE belterex.ADR (
                  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,
                  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
                  Civil nvarchar(4) COLLATE French_CI_AS NULL,
                  Nom nvarchar(30) COLLATE French_CI_AS NULL,
                  Tel1 nvarchar(20) COLLATE French_CI_AS NULL,
                  Tel2 nvarchar(20) COLLATE French_CI_AS NULL,
                  Fax nvarchar(20) COLLATE French_CI_AS NULL,
                  Adresse nvarchar(30) COLLATE French_CI_AS NULL,
                  Adresse2 nvarchar(30) COLLATE French_CI_AS NULL,
                  CPostal nvarchar(5) COLLATE French_CI_AS NULL,
                  Commune nvarchar(30) COLLATE French_CI_AS NULL,
                  TDFin date NULL,
                  Departement varchar(2) COLLATE French_CI_AS NOT NULL,
                  AdrSpec bit NOT NULL,
                  CONSTRAINT ADR_pk PRIMARY KEY CLUSTERED (CpCheptel, Cheptel)
                    WITH (
                      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
                      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
                )
                ON [PRIMARY]
                """);

            // Création de l'index sur Departement
            EnqueueCreateIndex("belterex", "ADR", "ADR_idx", "Departement");

            // Ajout des MS
            EnqueueAddTableDescription("belterex", "ADR", "Table regroupant les adresses courrier des cheptels.");

            // The primary key is (CpCheptel, Cheptel). sp_SPTBCH_V_ADR inserts with no existence
            // check, so a second call for the same country code and cheptel raises a key violation
            // rather than replacing the address.
            EnqueueAddColumnDescription("belterex", "ADR", "CpCheptel", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Cheptel", "Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Civil", "Civilité de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Nom", "Nom de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Tel1", "Téléphone 1 de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Tel2", "Téléphone 2 de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Fax", "Fax de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Adresse", "Première ligne de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Adresse2", "Seconde ligne de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "CPostal", "Code postam de l'adresse courrier du cheptel.");
            EnqueueAddColumnDescription("belterex", "ADR", "Commune", "Commune de l'adresse courrier du cheptel.");
            // Passed to the procedure as nvarchar(10) and converted with style 102, so
            // '2021.06.30' becomes 2021-06-30. A NULL argument converts to NULL, which this
            // nullable column accepts.
            EnqueueAddColumnDescription("belterex", "ADR", "TDFin", "Date de cessation complète du cheptel.");
            // The procedure derives this from the first two characters of Cheptel, not from
            // CpCheptel: CpCheptel FR with cheptel 22123456 stores 22. ADR_idx indexes this
            // column.
            EnqueueAddColumnDescription("belterex", "ADR", "Departement", "Département.");
            // The procedure receives char(1) and relies on SQL Server's implicit conversion to
            // bit, so '1' stores 1 and '0' stores 0. A NULL argument is rejected by the NOT NULL
            // column.
            EnqueueAddColumnDescription("belterex", "ADR", "AdrSpec", "Indique si l'adresse courrier spécifique par rapport à l'adresse du détenteur du cheptel.");

            // Ajout des procédures stockées pour l'ADO.NET provider
            EnqueueWithInfo($"""
                CREATE PROCEDURE belterex.sp_SPTBCH_V_ADR
                       @CpCheptel char(2),
                       @Cheptel char(8),
                       @Civil nvarchar(4),
                       @Nom nvarchar(30),
                       @Tel1 nvarchar(20),
                       @Tel2 nvarchar(20),
                       @Fax nvarchar(20),
                       @Adresse nvarchar(30),
                       @Adresse2 nvarchar(30),
                       @CPostal nvarchar(5),
                       @Commune nvarchar(30),
                       @TDFin nvarchar(10),
                       @AdrSpec char(1)
                AS
                BEGIN

                     INSERT INTO belterex.ADR
                         (CpCheptel,
                          Cheptel,
                          Civil,
                          Nom,
                          Tel1,
                          Tel2,
                          Fax,
                          Adresse,
                          Adresse2,
                          CPostal,
                          Commune,
                          TDFin,
                          Departement,
                          AdrSpec)
                     VALUES
                         (@CpCheptel,
                          @Cheptel,
                          @Civil,
                          @Nom,
                          @Tel1,
                          @Tel2,
                          @Fax,
                          @Adresse,
                          @Adresse2,
                          @CPostal,
                          @Commune,
                          CONVERT(date, @TDFin, 102),
                          LEFT(@Cheptel,2),
                          @AdrSpec);

                END
                """);

            // The copy runs after the table and procedure exist. Source rows are rejected if they
            // repeat a (CpCheptel, Cheptel) pair or hold NULL in CpCheptel, Cheptel, Departement
            // or AdrSpec. Departement comes from the source as stored, not from LEFT(Cheptel, 2).
            SqlServerQueryBulkCopyParams bulkCopyParams = new SqlServerQueryBulkCopyParams() {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = """
                    SELECT COUNT(*) FROM belterex.ADR;
                    """,

                SourceSqlReaderCommand = """
                    SELECT * FROM belterex.ADR;
                    """,

                DestinationTableName = "belterex.ADR",

                BatchSize = 500,
                NotifyAfter = 2500,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default,
            };
            EnqueueBulkCopy(bulkCopyParams);
        }

        /// <summary>
        /// Unlike ADR and ABO_INTERNET, ANONOT has no primary key, so the same anomaly can be
        /// stored several times. Searches rely on the seven indexes created below.
        /// </summary>
        private void Create_ANONOT() {
            // Ajout de la table
            EnqueueWithInfo($"""
                CREATE TABLE belterex.ANONOT (
                  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,
                  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
                  CodeAno varchar(25) COLLATE French_CI_AS NOT NULL,
                  LibAno varchar(30) COLLATE French_CI_AS NOT NULL,
                  MessAno varchar(255) COLLATE French_CI_AS NULL,
                  CpBovin char(2) COLLATE French_CI_AS NULL,
                  Bovin varchar(12) COLLATE French_CI_AS NULL,
                  TDOuv date NOT NULL,
                  TDLim date NOT NULL,
                  TDClo date NULL,
                  TDNot date NOT NULL,
                  TypeAno varchar(10) COLLATE French_CI_AS NOT NULL,
                  Folio varchar(3) COLLATE French_CI_AS NULL,
                  Compostage varchar(6) COLLATE French_CI_AS NULL,
                  Departement char(2) COLLATE French_CI_AS NOT NULL
                )
                ON [PRIMARY]
                """);

            // Création des indexes
            EnqueueCreateIndex("belterex", "ANONOT", "ANONOT_idx", "Departement");
            // The column list is passed as one comma-separated string. The composite index it
            // names leads with CpCheptel and serves searches by country code alone or by country
            // code plus cheptel.
            EnqueueCreateIndex("belterex", "ANONOT", "ANONOT_idx2", "CpCheptel, Cheptel");
            EnqueueCreateIndex("belterex", "ANONOT", "ANONOT_idx3", "TDClo");
            EnqueueCreateIndex("belterex", "ANONOT", "ANONOT_idx4", "TypeAno");
            EnqueueCreateIndex("belterex", "ANONOT", "ANONOT_idx5", "CodeAno");
            // CpBovin and Bovin are nullable, so anomalies tied only to a cheptel still sit in
            // this index with NULL keys.
            EnqueueCreateIndex("belterex", "ANONOT", "ANONOT_idx6", "CpBovin, Bovin");
            EnqueueCreateIndex("belterex", "ANONOT", "ANONOT_idx7", "TDOuv");

            // Ajout des MS
            EnqueueAddTableDescription("belterex", "ANONOT", "Table regroupant les anomalies de notifications enregistrées avec GEREMIE.");

            EnqueueAddColumnDescription("belterex", "ANONOT", "CpCheptel", "Code pays cheptel.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "Cheptel", "Numéro cheptel.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "CodeAno", "Code anomalie.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "LibAno", "Libellé court décrivant l’anomalie.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "MessAno", "Message décrivant l’anomalie.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "CpBovin", "Code pays bovin.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "Bovin", "Numéro national bovin.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "TDOuv", "Date d’ouverture de l’anomalie.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "TDLim", "Date limite pour résoudre l’anomalie.");
            // TDClo is the only nullable date of the four. The procedure converts all four with
            // style 102, so a NULL TDOuv, TDLim or TDNot makes the NOT NULL check reject the row,
            // while a NULL TDClo is stored as NULL. ANONOT_idx3 indexes this column.
            EnqueueAddColumnDescription("belterex", "ANONOT", "TDClo", "Date de clôture de l’anomalie.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "TDNot", "Date de notification.");
            // The listed codes are not enforced. TypeAno is a plain varchar(10) with no check
            // constraint, and the procedure stores whatever it receives.
            EnqueueAddColumnDescription("belterex", "ANONOT", "TypeAno", "Type d’anomalie : [ANOBDN] Anomalie BDNi, [ANODOC] Anomalie sur document de notification, [ANOENTR] Anomalie sur notification d’entrée, [ANONAIS] Anomalie sur notification de naissance, [ANOREBO] Anomalie sur rebouclage, [ANOSORT] Anomalie sur notification de sortie, [ANOPOC] Anomalies de présomptions ovins/caprins.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "Folio", "Numéro de folio.");
            EnqueueAddColumnDescription("belterex", "ANONOT", "Compostage", "Numéro de compostage.");
            // Unlike the other tables, here Departement is a procedure parameter stored as sent
            // rather than cut from Cheptel, so it may differ from LEFT(Cheptel, 2).
            EnqueueAddColumnDescription("belterex", "ANONOT", "Departement", "Département.");

            // Ajout des procédures stockées pour l'ADO.NET provider
            EnqueueWithInfo($"""
                CREATE PROCEDURE belterex.sp_SPTBCH_V_ANONOT
                       @CpCheptel char(2),
                       @Cheptel char(8),
                       @CodeAno varchar(25),
                       @LibAno varchar(30),
                       @MessAno varchar(255),
                       @CpBovin char(2),
                       @Bovin varchar(12),
                       @TDOuv varchar(10),
                       @TDLim varchar(10),
                       @TDClo varchar(10),
                       @TDNot varchar(10),
                       @TypeAno varchar(10),
                       @Folio varchar(3),
                       @Compostage varchar(6),
                       @Departement varchar(2)
                AS
                BEGIN

                     INSERT INTO belterex.ANONOT
                         (CpCheptel,
                          Cheptel,
                          CodeAno,
                          LibAno,
                          MessAno,
                          CpBovin,
                          Bovin,
                          TDOuv,
                          TDLim,
                          TDClo,
                          TDNot,
                          TypeAno,
                          Folio,
                          Compostage,
                          Departement)
                     VALUES
                         (@CpCheptel,
                          @Cheptel,
                          @CodeAno,
                          @LibAno,
                          @MessAno,
                          @CpBovin,
                          @Bovin,
                          CONVERT(date, @TDOuv, 102),
                          CONVERT(date, @TDLim, 102),
                          CONVERT(date, @TDClo, 102),
                          CONVERT(date, @TDNot, 102),
                          @TypeAno,
                          @Folio,
                          @Compostage,
                          @Departement)

                END
                """);

            // The table has no key, so rows that repeat in the source are copied as they are. Only
            // a NULL in a NOT NULL column, such as TDOuv or TypeAno, makes a row fail.
            SqlServerQueryBulkCopyParams bulkCopyParams = new SqlServerQueryBulkCopyParams() {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = """
                    SELECT COUNT(*) FROM belterex.ANONOT;
                    """,

                SourceSqlReaderCommand = """
                    SELECT * FROM belterex.ANONOT;
                    """,

                DestinationTableName = "belterex.ANONOT",

                BatchSize = 500,
                NotifyAfter = 2500,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default,
            };
            EnqueueBulkCopy(bulkCopyParams);
        }

        /// <summary>
        /// ASS can hold several rows per cheptel. It has no primary key, only ASS_idx on
        /// (CpCheptel, Cheptel), and no date or Departement column, so its procedure passes every
        /// parameter through unchanged.
        /// </summary>
        private void Create_ASS() {
            // Ajout de la table
            EnqueueWithInfo($"""
                CREATE TABLE belterex.ASS (
                  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,
                  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
                  Civil varchar(4) COLLATE French_CI_AS NULL,
                  Nom varchar(30) COLLATE French_CI_AS NOT NULL,
                  Adresse varchar(30) COLLATE French_CI_AS NULL,
                  Adresse2 varchar(30) COLLATE French_CI_AS NULL,
                  CPostal char(5) COLLATE French_CI_AS NOT NULL,
                  Commune varchar(30) COLLATE French_CI_AS NOT NULL,
                  Tel1 varchar(20) COLLATE French_CI_AS NULL,
                  Tel2 varchar(20) COLLATE French_CI_AS NULL,
                  Fax varchar(20) COLLATE French_CI_AS NULL
                )
                ON [PRIMARY]
                """);

            // Création d'un index sur CpCheptel & Cheptel
            EnqueueCreateIndex("belterex", "ASS", "ASS_idx", "CpCheptel, Cheptel");

            // Ajout des MS
            EnqueueAddTableDescription("belterex", "ASS", "Table regroupant les adresses des associés de Cheptels.");

            EnqueueAddColumnDescription("belterex", "ASS", "CpCheptel", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "ASS", "Cheptel", "Numéro de Cheptel.");
            EnqueueAddColumnDescription("belterex", "ASS", "Civil", "Civilité.");
            // Nom, CPostal and Commune are the NOT NULL text columns besides the cheptel pair, so
            // a NULL in any of them makes sp_SPTBCH_V_ASS fail.
            EnqueueAddColumnDescription("belterex", "ASS", "Nom", "Nom et prénom.");
            EnqueueAddColumnDescription("belterex", "ASS", "Adresse", "Première ligne d'adresse.");
            EnqueueAddColumnDescription("belterex", "ASS", "Adresse2", "Seconde ligne d'adresse.");
            // char(5) pads shorter values with trailing spaces, so '1234' is stored as '1234 '.
            EnqueueAddColumnDescription("belterex", "ASS", "CPostal", "Code postal.");
            EnqueueAddColumnDescription("belterex", "ASS", "Commune", "Libellé de la commune.");
            EnqueueAddColumnDescription("belterex", "ASS", "Tel1", "Numéro de téléphone 1.");
            EnqueueAddColumnDescription("belterex", "ASS", "Tel2", "Numéro de téléphone 2.");
            EnqueueAddColumnDescription("belterex", "ASS", "Fax", "Numéro de télécopie.");

            // Ajout des procédures stockées pour l'ADO.NET provider
            EnqueueWithInfo($"""
                CREATE PROCEDURE belterex.sp_SPTBCH_V_ASS
                       @CpCheptel char(2),
                       @Cheptel char(8),
                       @Civil varchar(4),
                       @Nom varchar(30),
                       @Adresse varchar(30),
                       @Adresse2 varchar(30),
                       @CPostal char(5),
                       @Commune varchar(30),
                       @Tel1 varchar(20),
                       @Tel2 varchar(20),
                       @Fax varchar(20)
                AS
                BEGIN

                     INSERT INTO belterex.ASS
                           (CpCheptel,
                            Cheptel,
                            Civil,
                            Nom,
                            Adresse,
                            Adresse2,
                            CPostal,
                            Commune,
                            Tel1,
                            Tel2,
                            Fax)
                     VALUES
                           (@CpCheptel,
                            @Cheptel,
                            @Civil,
                            @Nom,
                            @Adresse,
                            @Adresse2,
                            @CPostal,
                            @Commune,
                            @Tel1,
                            @Tel2,
                            @Fax);

                END
                """);

            // Uses the same settings as the other three copies: source EdeOld, 500-row batches,
            // progress every 2,500 rows, TimeOut 0 and default options.
            SqlServerQueryBulkCopyParams bulkCopyParams = new SqlServerQueryBulkCopyParams() {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = """
                    SELECT COUNT(*) FROM belterex.ASS;
                    """,

                SourceSqlReaderCommand = """
                    SELECT * FROM belterex.ASS;
                    """,

                DestinationTableName = "belterex.ASS",

                BatchSize = 500,
                NotifyAfter = 2500,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default,
            };
            // This is the last step of the migration and runs after the ASS table, its index and
            // its procedure have been set up.
            EnqueueBulkCopy(bulkCopyParams);
        }
    }
}
