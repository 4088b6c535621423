/*
 * Creates five SQL Server tables in the belterex schema and loads each one from the EdeOld
 * database. Each Create_ method makes the same series of calls into the base updater's Enqueue
 * methods, in this order: the CREATE TABLE text, single-column indexes, table and column
 * descriptions, a one-row insert procedure, and a bulk-copy request from the same-named source
 * table. The methods keep no state of their own and do not depend on each other; each one works
 * only on its own table. Every step that names a table or its columns comes after that table's
 * CREATE TABLE call. PERSID is the only table given a primary key; the other four are created
 * without any key or foreign key.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations
{
    internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// Builds PERSID with a clustered primary key on NUPERS, adds indexes on NUCOMM and
        /// DetenteurBDNI, then descriptions, then the insert procedure sp_SPTBCH_X_PERSID_67, and
        /// finally asks for a copy of every row of belterex.PERSID from EdeOld. The procedure has
        /// 17 parameters for the 18 columns, because DetenteurBDNI is computed from NUPERS rather
        /// than passed in. The bulk copy sends rows in batches of 500 and reports progress every
        /// 1000 rows. For example, 2600 source rows give six batches (five of 500 and one of 100)
        /// and notifications at rows 1000 and 2000.
        /// </summary>
        private void Create_PERSID()
        {
            // Every text column uses French_CI_AS, so comparisons and index lookups ignore letter
            // case but not accents. Char columns are padded with spaces to their full width. The
            // clustered key stores rows in NUPERS order. Because IGNORE_DUP_KEY is OFF, a second
            // row with the same NUPERS raises an error instead of being skipped, whether it comes
            // from the procedure or from the bulk copy. DCRE and DMAJ are datetime2(0), so they
            // keep whole seconds only.
            EnqueueWithInfo("CREATE TABLE belterex.PERSID (" + Environment.NewLine +
                            "  NUPERS char(10) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  SICIVI varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  COPOST char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  NUDEPA char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  NUCOMM char(3) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  NORASO varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  PRENOM varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  ADRES1 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  ADRES2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  NUTELE varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
                            "  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
                            "  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  NUSIPE varchar(14) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  COPRED varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  DetenteurBDNI varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  CONSTRAINT PERSID_pk PRIMARY KEY CLUSTERED (NUPERS)" + Environment.NewLine +
                            "    WITH (" + Environment.NewLine +
                            "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
                            "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
                            ")" + Environment.NewLine +
                            "ON [PRIMARY]");

            // Secondary index on NUCOMM. It lets rows be found by the 3-character code without a
            // scan of the clustered key, and the case-insensitive collation applies to these
            // lookups too.
            EnqueueCreateIndex("belterex", "PERSID", "PERSID_idx", "NUCOMM");
            // Index on DetenteurBDNI. The procedure fills this column with a '0' in front of
            // NUPERS, so the stored text never equals NUPERS itself, and searches by this value
            // need their own index instead of the primary key.
            EnqueueCreateIndex("belterex", "PERSID", "PERSID_idx2", "DetenteurBDNI");

            // The descriptions are queued after CREATE TABLE and the indexes because each call
            // names the table or one of its columns. A column renamed in the CREATE TABLE text
            // must also be renamed in these calls and in the procedure.
            EnqueueAddTableDescription("belterex", "PERSID", "Table SIG des productions d'un cheptel.");
            // NUPERS is char(10) and the primary key. The procedure stores it unchanged and also
            // uses it to build DetenteurBDNI, so a shorter value is padded with spaces to 10
            // characters in both columns.
            EnqueueAddColumnDescription("belterex", "PERSID", "NUPERS", "Numéro du détenteur (SIG).");
            // SICIVI is the only value the procedure trims. RTRIM removes trailing spaces, so 'AB
            // ' is stored as 'AB'. Rows loaded by the bulk copy do not pass through the procedure
            // and are not trimmed.
            EnqueueAddColumnDescription("belterex", "PERSID", "SICIVI", "Civilité du détenteur.");
            // COPOST, NUDEPA and NUCOMM are fixed-width and NOT NULL, so a row missing any of them
            // is refused. Shorter codes are padded; for example, '1' in NUDEPA is stored as '1 '.
            EnqueueAddColumnDescription("belterex", "PERSID", "COPOST", "Code postal de l'adresse du détenteur.");
            EnqueueAddColumnDescription("belterex", "PERSID", "NUDEPA", "Numéro de département de l'adresse du détenteur.");
            EnqueueAddColumnDescription("belterex", "PERSID", "NUCOMM", "Code commune de l'adresse du détenteur.");
            // NORASO through NUTELE are nullable varchar(30). A longer value sent to the procedure
            // is cut to 30 characters by the parameter's declared length before the insert runs,
            // while the same value in a direct INSERT fails with a truncation error.
            EnqueueAddColumnDescription("belterex", "PERSID", "NORASO", "Nom ou raison sociale du détenteur.");
            EnqueueAddColumnDescription("belterex", "PERSID", "PRENOM", "Prénom du détenteur.");
            EnqueueAddColumnDescription("belterex", "PERSID", "ADRES1", "1ère ligne d'adresse du détenteur.");
            EnqueueAddColumnDescription("belterex", "PERSID", "ADRES2", "2ème ligne d'adresse du détenteur.");
            EnqueueAddColumnDescription("belterex", "PERSID", "NUTELE", "Téléphone du détenteur.");
            // The procedure receives DCRE and DMAJ as datetime and casts them to datetime2(0),
            // which rounds away the fraction of a second. Both columns are NOT NULL, so a NULL
            // date makes the insert fail.
            EnqueueAddColumnDescription("belterex", "PERSID", "DCRE", "Date de création SIG.");
            EnqueueAddColumnDescription("belterex", "PERSID", "DMAJ", "Date de mise à jour SIG.");
            // COOC, COSI and COSU are NOT NULL char codes of 4, 1 and 1 characters. The
            // procedure's parameters have the same widths, so any longer value is cut before it
            // reaches the table.
            EnqueueAddColumnDescription("belterex", "PERSID", "COOC", "Code Organisme Collecteur SIG.");
            EnqueueAddColumnDescription("belterex", "PERSID", "COSI", "Code Site SIG.");
            EnqueueAddColumnDescription("belterex", "PERSID", "COSU", "Code de suppression SIG.");
            // NUSIPE and COPRED are nullable and are passed through the procedure without change.
            EnqueueAddColumnDescription("belterex", "PERSID", "NUSIPE", "Numéro SIREN du détenteur.");
            EnqueueAddColumnDescription("belterex", "PERSID", "COPRED", "Code pays du détenteur.");
            // DetenteurBDNI is NOT NULL varchar(12) but has no procedure parameter; the procedure
            // sets it to '0'+@NUPERS. For example, NUPERS '1234567890' gives '01234567890', which
            // is 11 characters, and a shorter NUPERS keeps its padding spaces after the '0'.
            EnqueueAddColumnDescription("belterex", "PERSID", "DetenteurBDNI", "Numéro du détenteur (BDNI).");

            // Support procedures.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_X_PERSID_67" + Environment.NewLine +
                            "       @NUPERS char(10)," + Environment.NewLine +
                            "       @SICIVI varchar(4)," + Environment.NewLine +
                            "       @COPOST char(5)," + Environment.NewLine +
                            "       @NUDEPA char(2)," + Environment.NewLine +
                            "       @NUCOMM char(3)," + Environment.NewLine +
                            "       @NORASO varchar(30)," + Environment.NewLine +
                            "       @PRENOM varchar(30)," + Environment.NewLine +
                            "       @ADRES1 varchar(30)," + Environment.NewLine +
                            "       @ADRES2 varchar(30)," + Environment.NewLine +
                            "       @NUTELE varchar(30)," + Environment.NewLine +
                            "       @DCRE datetime," + Environment.NewLine +
                            "       @DMAJ datetime," + Environment.NewLine +
                            "       @COOC char(4)," + Environment.NewLine +
                            "       @COSI char(1)," + Environment.NewLine +
                            "       @COSU char(1)," + Environment.NewLine +
                            "       @NUSIPE varchar(14)," + Environment.NewLine +
                            "       @COPRED varchar(2)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine + Environment.NewLine +

                            "     INSERT INTO belterex.PERSID" + Environment.NewLine +
                            "           (NUPERS," + Environment.NewLine +
                            "            SICIVI," + Environment.NewLine +
                            "            COPOST," + Environment.NewLine +
                            "            NUDEPA," + Environment.NewLine +
                            "            NUCOMM," + Environment.NewLine +
                            "            NORASO," + Environment.NewLine +
                            "            PRENOM," + Environment.NewLine +
                            "            ADRES1," + Environment.NewLine +
                            "            ADRES2," + Environment.NewLine +
                            "            NUTELE," + Environment.NewLine +
                            "            DCRE," + Environment.NewLine +
                            "            DMAJ," + Environment.NewLine +
                            "            COOC," + Environment.NewLine +
                            "            COSI," + Environment.NewLine +
                            "            COSU," + Environment.NewLine +
                            "            NUSIPE," + Environment.NewLine +
                            "            COPRED," + Environment.NewLine +
                            "            DetenteurBDNI)" + Environment.NewLine +
                            "     VALUES" + Environment.NewLine +
                            "           (@NUPERS," + Environment.NewLine +
                            "            RTRIM(@SICIVI)," + Environment.NewLine +
                            "            @COPOST," + Environment.NewLine +
                            "            @NUDEPA," + Environment.NewLine +
                            "            @NUCOMM," + Environment.NewLine +
                            "            @NORASO," + Environment.NewLine +
                            "            @PRENOM," + Environment.NewLine +
                            "            @ADRES1," + Environment.NewLine +
                            "            @ADRES2," + Environment.NewLine +
                            "            @NUTELE," + Environment.NewLine +
                            "            CAST(@DCRE AS datetime2(0))," + Environment.NewLine +
                            "            CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
                            "            @COOC," + Environment.NewLine +
                            "            @COSI," + Environment.NewLine +
                            "            @COSU," + Environment.NewLine +
                            "            @NUSIPE," + Environment.NewLine +
                            "            @COPRED," + Environment.NewLine +
                            "            ('0'+@NUPERS));" + Environment.NewLine + Environment.NewLine +

                        "END");

            // Contenu de la table.
            EnqueueBulkCopy(new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.PERSID;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.PERSID;",

                DestinationTableName = "belterex.PERSID",

                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,

                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            });
        }

        /// <summary>
        /// Builds PRD in the same order as Create_PERSID: the table, three indexes, descriptions,
        /// the procedure sp_SPTBCH_VS_PRD, then the bulk copy from EdeOld. The procedure takes both
        /// dates as varchar(10) text and reads them with CONVERT style 102, the yyyy.mm.dd layout,
        /// whose 10 characters exactly fill the parameter. A NULL end date stays NULL; text that
        /// cannot be read as a date makes the insert fail.
        /// </summary>
        private void Create_PRD()
        {
            // PRD has no key and no constraint other than NOT NULL, so the procedure or the bulk
            // copy can insert identical rows more than once. TDFinPr is the only nullable column.
            EnqueueWithInfo("CREATE TABLE belterex.PRD (" + Environment.NewLine +
                            "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Espece char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  TDDebPr date NOT NULL," + Environment.NewLine +
                            "  TDFinPr date NULL" + Environment.NewLine +
                            ")" + Environment.NewLine +
                            "ON [PRIMARY]");

            // Cheptel, Espece and TDDebPr each get their own index. CpCheptel has no index, so a
            // filter on CpCheptel alone scans the table.
            EnqueueCreateIndex("belterex", "PRD", "PRD_idx", "Cheptel");
            EnqueueCreateIndex("belterex", "PRD", "PRD_idx2", "Espece");
            // The index on TDDebPr serves searches by start date. TDFinPr has no index.
            EnqueueCreateIndex("belterex", "PRD", "PRD_idx3", "TDDebPr");

            // These descriptions name the five columns created above, so they must stay in step
            // with the CREATE TABLE text.
            EnqueueAddTableDescription("belterex", "PRD", "Table des productions d'un cheptel.");
            EnqueueAddColumnDescription("belterex", "PRD", "CpCheptel", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "PRD", "Cheptel", "Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "PRD", "Espece", "Code espèce.");
            // TDDebPr is NOT NULL. Because the procedure converts the text parameter, a NULL or
            // unreadable start date makes the insert fail.
            EnqueueAddColumnDescription("belterex", "PRD", "TDDebPr", "Date de début de production.");
            // TDFinPr is the only column where the procedure accepts NULL; CONVERT returns NULL
            // for a NULL input.
            EnqueueAddColumnDescription("belterex", "PRD", "TDFinPr", "Date de fin de production.");

            // Support procedures.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_PRD" + Environment.NewLine +
                            "       @CpCheptel char(2)," + Environment.NewLine +
                            "       @Cheptel char(8)," + Environment.NewLine +
                            "       @Espece char(1)," + Environment.NewLine +
                            "       @TDDebPr varchar(10)," + Environment.NewLine +
                            "       @TDFinPr varchar(10)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine + Environment.NewLine +

                            "     INSERT INTO belterex.PRD" + Environment.NewLine +
                            "         (CpCheptel," + Environment.NewLine +
                            "          Cheptel," + Environment.NewLine +
                            "          Espece," + Environment.NewLine +
                            "          TDDebPr," + Environment.NewLine +
                            "          TDFinPr)" + Environment.NewLine +
                            "     VALUES" + Environment.NewLine +
                            "         (@CpCheptel," + Environment.NewLine +
                            "          @Cheptel," + Environment.NewLine +
                            "          @Espece," + Environment.NewLine +
                            "          CONVERT(date, @TDDebPr, 102)," + Environment.NewLine +
                            "          CONVERT(date, @TDFinPr, 102));" + Environment.NewLine + Environment.NewLine +

                            "END");

            // Contenu de la table.
            EnqueueBulkCopy(new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.PRD;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.PRD;",

                DestinationTableName = "belterex.PRD",

                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,

                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            });
        }

        /// <summary>
        /// Builds ENT in the same order: the table, three indexes, descriptions, the procedure
        /// sp_SPTBCH_VS_ENT, then the bulk copy from EdeOld. The procedure has one parameter per
        /// column, in table order, and derives nothing. It only converts TDDebPrd and TDFinPrd from
        /// yyyy.mm.dd text with style 102.
        /// </summary>
        private void Create_ENT()
        {
            // Adresse1, CPostal, Commune and NomCommune are NOT NULL, so an entity without an
            // address line, postal code and commune is refused. Capacite is a nullable bigint.
            // Commune is char(5) here, while the NUCOMM column in PERSID is char(3). There is no
            // primary key, so Entite values can repeat.
            EnqueueWithInfo("CREATE TABLE belterex.ENT (" + Environment.NewLine +
                            "  CpEntite char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Entite varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Espece char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  NomEntite varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  Capacite bigint NULL," + Environment.NewLine +
                            "  Adresse1 varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Adresse2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  CPostal char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Commune char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  NomCommune varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  EspeceElem char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  TDDebPrd date NOT NULL," + Environment.NewLine +
                            "  TDFinPrd date NULL," + Environment.NewLine +
                            "  CodeFil varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
                            "  ModeElv varchar(1) COLLATE French_CI_AS NULL" + Environment.NewLine +
                            ")" + Environment.NewLine +
                            "ON [PRIMARY]");

            // Indexes on Entite, Espece and TDDebPrd. The RAT table also has an index on Entite,
            // so joins between the two tables on that column can use an index on both sides.
            EnqueueCreateIndex("belterex", "ENT", "ENT_idx", "Entite");
            EnqueueCreateIndex("belterex", "ENT", "ENT_idx2", "Espece");
            EnqueueCreateIndex("belterex", "ENT", "ENT_idx3", "TDDebPrd");

            // The descriptions follow the column list of the CREATE TABLE text above.
            EnqueueAddTableDescription("belterex", "ENT", "Table des entités de gestion élémentaire de la traçabilité.");
            EnqueueAddColumnDescription("belterex", "ENT", "CpEntite", "Code pays de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "Entite", "Numéro de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "Espece", "Code espèce principale de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "NomEntite", "Nom de l'entité.");
            // Capacite is the only numeric column. It is bigint in both the table and the
            // procedure, so its value is not converted.
            EnqueueAddColumnDescription("belterex", "ENT", "Capacite", "Capacité de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "Adresse1", "1ère ligne d'adresse de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "Adresse2", "2ème ligne d'adresse de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "CPostal", "Code postal de l'adresse de l'entité.");
            // Commune is char(5), so a shorter value is padded with spaces.
            EnqueueAddColumnDescription("belterex", "ENT", "Commune", "Code INSEE de la commune de l'adresse de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "NomCommune", "Nom de la commune de l'adresse de l'entité.");
            // EspeceElem and Espece are both NOT NULL char(1), and the procedure must receive a
            // value for each.
            EnqueueAddColumnDescription("belterex", "ENT", "EspeceElem", "Code espèce élémentaire de l'entité.");
            // The procedure converts TDDebPrd with style 102 from text. The column is NOT NULL, so
            // a NULL or unreadable value makes the insert fail.
            EnqueueAddColumnDescription("belterex", "ENT", "TDDebPrd", "Date de début de production de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "TDFinPrd", "Date de fin de production de l'entité.");
            // CodeFil and ModeElv are nullable and are passed through unchanged. Values longer
            // than 4 and 1 characters are cut by the parameter widths.
            EnqueueAddColumnDescription("belterex", "ENT", "CodeFil", "Code filière de l'entité.");
            EnqueueAddColumnDescription("belterex", "ENT", "ModeElv", "Mode d'élevage de l'entité.");

            // Support procedures.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_ENT" + Environment.NewLine +
                            "       @CpEntite char(2)," + Environment.NewLine +
                            "       @Entite varchar(12)," + Environment.NewLine +
                            "       @Espece char(1)," + Environment.NewLine +
                            "       @NomEntite varchar(30)," + Environment.NewLine +
                            "       @Capacite bigint," + Environment.NewLine +
                            "       @Adresse1 varchar(30)," + Environment.NewLine +
                            "       @Adresse2 varchar(30)," + Environment.NewLine +
                            "       @CPostal char(5)," + Environment.NewLine +
                            "       @Commune char(5)," + Environment.NewLine +
                            "       @NomCommune varchar(30)," + Environment.NewLine +
                            "       @EspeceElem char(1)," + Environment.NewLine +
                            "       @TDDebPrd varchar(10)," + Environment.NewLine +
                            "       @TDFinPrd varchar(10)," + Environment.NewLine +
                            "       @CodeFil varchar(4)," + Environment.NewLine +
                            "       @ModeElv varchar(1)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine + Environment.NewLine +

                            "     INSERT INTO belterex.ENT" + Environment.NewLine +
                            "         (CpEntite," + Environment.NewLine +
                            "          Entite," + Environment.NewLine +
                            "          Espece," + Environment.NewLine +
                            "          NomEntite," + Environment.NewLine +
                            "          Capacite," + Environment.NewLine +
                            "          Adresse1," + Environment.NewLine +
                            "          Adresse2," + Environment.NewLine +
                            "          CPostal," + Environment.NewLine +
                            "          Commune," + Environment.NewLine +
                            "          NomCommune," + Environment.NewLine +
                            "          EspeceElem," + Environment.NewLine +
                            "          TDDebPrd," + Environment.NewLine +
                            "          TDFinPrd," + Environment.NewLine +
                            "          CodeFil," + Environment.NewLine +
                            "          ModeElv)" + Environment.NewLine +
                            "     VALUES" + Environment.NewLine +
                            "         (@CpEntite," + Environment.NewLine +
                            "          @Entite," + Environment.NewLine +
                            "          @Espece," + Environment.NewLine +
                            "          @NomEntite," + Environment.NewLine +
                            "          @Capacite," + Environment.NewLine +
                            "          @Adresse1," + Environment.NewLine +
                            "          @Adresse2," + Environment.NewLine +
                            "          @CPostal," + Environment.NewLine +
                            "          @Commune," + Environment.NewLine +
                            "          @NomCommune," + Environment.NewLine +
                            "          @EspeceElem," + Environment.NewLine +
                            "          CONVERT(date, @TDDebPrd, 102)," + Environment.NewLine +
                            "          CONVERT(date, @TDFinPrd, 102)," + Environment.NewLine +
                            "          @CodeFil," + Environment.NewLine +
                            "          @ModeElv);" + Environment.NewLine + Environment.NewLine +

                            "END");

            // Contenu de la table.
            EnqueueBulkCopy(new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.ENT;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.ENT;",

                DestinationTableName = "belterex.ENT",

                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,

                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            });
        }

        /// <summary>
        /// Builds RAT in the same order: the table, four indexes, descriptions, the procedure
        /// sp_SPTBCH_VS_RAT, then the bulk copy from EdeOld. The procedure stores the four code
        /// columns as given and converts the start and end dates from yyyy.mm.dd text with style
        /// 102. A NULL end date stays NULL.
        /// </summary>
        private void Create_RAT()
        {
            // Each row holds a CpCheptel/Cheptel pair and a CpEntite/Entite pair for one Espece
            // and a start date. The SQL has no key and no foreign key to PRD or ENT, so a row may
            // name values that appear in neither table, and duplicate rows are accepted.
            EnqueueWithInfo("CREATE TABLE belterex.RAT (" + Environment.NewLine +
                            "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  CpEntite char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Entite varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Espece char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  TDDebRa date NOT NULL," + Environment.NewLine +
                            "  TDFinRa date NULL" + Environment.NewLine +
                            ")" + Environment.NewLine +
                            "ON [PRIMARY]");

            // RAT gets one index per column that is used in lookups: Cheptel, Entite, Espece and
            // TDDebRa. Each index covers a single column, so a search on Cheptel and Entite
            // together uses only one of them to narrow the rows.
            EnqueueCreateIndex("belterex", "RAT", "RAT_idx", "Cheptel");
            EnqueueCreateIndex("belterex", "RAT", "RAT_idx2", "Entite");
            EnqueueCreateIndex("belterex", "RAT", "RAT_idx3", "Espece");
            // TDDebRa is indexed and TDFinRa is not.
            EnqueueCreateIndex("belterex", "RAT", "RAT_idx4", "TDDebRa");

            // The descriptions cover all seven columns of the CREATE TABLE text.
            EnqueueAddTableDescription("belterex", "RAT", "Table de rattachement des entités de gestion élémentaire de la traçabilité à un cheptel.");
            EnqueueAddColumnDescription("belterex", "RAT", "CpCheptel", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "RAT", "Cheptel", "Numéro du cheptel.");
            // CpEntite and Entite have the same types as in ENT, char(2) and varchar(12), so
            // values copied between the two tables fit without truncation.
            EnqueueAddColumnDescription("belterex", "RAT", "CpEntite", "Code pays de l'entité.");
            EnqueueAddColumnDescription("belterex", "RAT", "Entite", "Numéro de l'entité.");
            EnqueueAddColumnDescription("belterex", "RAT", "Espece", "Code espèce.");
            // The procedure converts TDDebRa from varchar(10) with style 102. The column is NOT
            // NULL, so a NULL or unreadable value makes the insert fail.
            EnqueueAddColumnDescription("belterex", "RAT", "TDDebRa", "Date de début du rattachement.");
            // TDFinRa may be NULL, and a NULL parameter becomes a NULL column value.
            EnqueueAddColumnDescription("belterex", "RAT", "TDFinRa", "Date de fin du rattachement.");

            // Support procedures.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_RAT" + Environment.NewLine +
                            "       @CpCheptel char(2)," + Environment.NewLine +
                            "       @Cheptel char(8)," + Environment.NewLine +
                            "       @CpEntite char(2)," + Environment.NewLine +
                            "       @Entite varchar(12)," + Environment.NewLine +
                            "       @Espece char(1)," + Environment.NewLine +
                            "       @TDDebRa varchar(10)," + Environment.NewLine +
                            "       @TDFinRa varchar(10)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine + Environment.NewLine +

                            "     INSERT INTO belterex.RAT" + Environment.NewLine +
                            "         (CpCheptel," + Environment.NewLine +
                            "          Cheptel," + Environment.NewLine +
                            "          CpEntite," + Environment.NewLine +
                            "          Entite," + Environment.NewLine +
                            "          Espece," + Environment.NewLine +
                            "          TDDebRa," + Environment.NewLine +
                            "          TDFinRa)" + Environment.NewLine +
                            "     VALUES" + Environment.NewLine +
                            "         (@CpCheptel," + Environment.NewLine +
                            "          @Cheptel," + Environment.NewLine +
                            "          @CpEntite," + Environment.NewLine +
                            "          @Entite," + Environment.NewLine +
                            "          @Espece," + Environment.NewLine +
                            "          CONVERT(date, @TDDebRa, 102)," + Environment.NewLine +
                            "          CONVERT(date, @TDFinRa, 102));" + Environment.NewLine + Environment.NewLine +

                            "END");

            // Contenu de la table.
            EnqueueBulkCopy(new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RAT;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.RAT;",

                DestinationTableName = "belterex.RAT",

                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,

                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            });
        }

        /// <summary>
        /// Builds IND in the same order: the table, three indexes, descriptions, the procedure
        /// sp_SPTBCH_VS_IND, then the bulk copy from EdeOld. The procedure passes the four code
        /// columns through unchanged and converts the two dates from yyyy.mm.dd text with style
        /// 102. An unreadable date makes the insert fail, and a NULL end date is stored as NULL.
        /// </summary>
        private void Create_IND()
        {
            // Indic is char(6), so shorter values are padded with spaces. As with PRD and RAT, the
            // table has no key, so the same row can be inserted more than once.
            EnqueueWithInfo("CREATE TABLE belterex.IND (" + Environment.NewLine +
                            "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  CpIndic char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  Indic char(6) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
                            "  TDDebAff date NOT NULL," + Environment.NewLine +
                            "  TDFinAff date NULL" + Environment.NewLine +
                            ")" + Environment.NewLine +
                            "ON [PRIMARY]");

            // Indexes on Cheptel, Indic and TDDebAff. CpCheptel and CpIndic have no index.
            EnqueueCreateIndex("belterex", "IND", "IND_idx", "Cheptel");
            EnqueueCreateIndex("belterex", "IND", "IND_idx2", "Indic");
            EnqueueCreateIndex("belterex", "IND", "IND_idx3", "TDDebAff");

            // The descriptions name the six columns created above and must stay in step with them.
            EnqueueAddTableDescription("belterex", "IND", "Table des indicatifs de marquage ovins/caprins d'un cheptel.");
            EnqueueAddColumnDescription("belterex", "IND", "CpCheptel", "Code pays du cheptel.");
            EnqueueAddColumnDescription("belterex", "IND", "Cheptel", "Numéro du cheptel.");
            EnqueueAddColumnDescription("belterex", "IND", "CpIndic", "Code pays de l'indicatif de marquage.");
            // Indic has the same char(6) type in the table and in the procedure parameter, so
            // nothing is cut or converted on the way in.
            EnqueueAddColumnDescription("belterex", "IND", "Indic", "Numéro de l'indicatif de marquage.");
            // TDDebAff is NOT NULL. A NULL start date sent to the procedure makes the insert fail.
            EnqueueAddColumnDescription("belterex", "IND", "TDDebAff", "Date de début d'affectation de l'indicatif de marquage.");
            // TDFinAff is the only nullable column in IND.
            EnqueueAddColumnDescription("belterex", "IND", "TDFinAff", "Date de fin d'affectation de l'indicatif de marquage.");

            // Support procedures.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_IND" + Environment.NewLine +
                            "       @CpCheptel char(2)," + Environment.NewLine +
                            "       @Cheptel char(8)," + Environment.NewLine +
                            "       @CpIndic char(2)," + Environment.NewLine +
                            "       @Indic char(6)," + Environment.NewLine +
                            "       @TDDebAff varchar(10)," + Environment.NewLine +
                            "       @TDFinAff varchar(10)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine + Environment.NewLine +

                            "     INSERT INTO belterex.IND" + Environment.NewLine +
                            "         (CpCheptel," + Environment.NewLine +
                            "          Cheptel," + Environment.NewLine +
                            "          CpIndic," + Environment.NewLine +
                            "          Indic," + Environment.NewLine +
                            "          TDDebAff," + Environment.NewLine +
                            "          TDFinAff)" + Environment.NewLine +
                            "     VALUES" + Environment.NewLine +
                            "         (@CpCheptel," + Environment.NewLine +
                            "          @Cheptel," + Environment.NewLine +
                            "          @CpIndic," + Environment.NewLine +
                            "          @Indic," + Environment.NewLine +
                            "          CONVERT(date, @TDDebAff, 102)," + Environment.NewLine +
                            "          CONVERT(date, @TDFinAff, 102));" + Environment.NewLine + Environment.NewLine +

                            "END");

            // Contenu de la table.
            EnqueueBulkCopy(new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,

                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.IND;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.IND;",

                DestinationTableName = "belterex.IND",

                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,

                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            });
        }
    }
}
