/*
 * Builds the SQL steps of a schema upgrade for one database as an ordered series of calls on
 * inherited Enqueue helpers. FillSqlCommands is the entry point and calls Create_MVT, then
 * Create_Views. Neither helper returns anything or keeps state of its own; each only hands SQL
 * text or copy settings to the base updater. Create_MVT defines the movement table, six indexes,
 * French descriptions for the table and every column, an insert procedure, and a bulk copy from a
 * second database. Create_Views adds one schema-bound aggregate view over that table, so it
 * depends on the table step.
 */
using System;
using System.Data.Common;

using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;

using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Upgrades the RendaTo database from 0008 to 0009. It creates the MVT table with its indexes,
    /// descriptions and insert procedure, fills it from EdeOld, then adds a view of the cattle
    /// still present.
    /// </summary>
    internal class Migrate0008To0009 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// The target database is fixed to RendaTo; callers supply only the service provider, which
        /// goes to the base constructor unchanged.
        /// </summary>
        public Migrate0008To0009(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
        }

        /// <summary>
        /// Create_MVT must run before Create_Views. The view is schema-bound to belterex.MVT, so the
        /// table has to exist when the view is created.
        /// </summary>
        protected override void FillSqlCommands()
        {
            Create_MVT();
            Create_Views();
        }

        /// <summary>
        /// Steps are enqueued in dependency order. The table comes first, then the indexes and
        /// descriptions that name it, then the procedure that inserts into it, and the bulk copy
        /// last. As a result, copied rows land in a table whose indexes already exist and are
        /// maintained during the load.
        /// </summary>
        private void Create_MVT()
        {
            // The table declares no primary key, unique constraint or default value. The first 24
            // columns match the procedure parameters below. The last 11, from Delai_Entr to
            // AgeSortie, are never written by that procedure, so rows it inserts leave them NULL.
            // ON [PRIMARY] places the table in the primary filegroup.
            this.EnqueueWithInfo("CREATE TABLE belterex.MVT ("
     + Environment.NewLine
     + "  CpBovin char(2) COLLATE French_CI_AS NOT NULL,"
     + Environment.NewLine
     + "  Bovin varchar(12) COLLATE French_CI_AS NOT NULL,"
     + Environment.NewLine
     + "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,"
     + Environment.NewLine
     + "  Cheptel char(8) COLLATE French_CI_AS NOT NULL,"
     + Environment.NewLine
     + "  Race char(2) COLLATE French_CI_AS NOT NULL,"
     + Environment.NewLine
     + "  Sexe char(1) COLLATE French_CI_AS NOT NULL,"
     + Environment.NewLine
     + "  TDNais date NOT NULL,"
     + Environment.NewLine
     + "  TDentree date NOT NULL,"
     + Environment.NewLine
     + "  FouMvtInt int NULL,"
     + Environment.NewLine
     + "  FouMvtSor int NULL,"
     + Environment.NewLine
     + "  TDatMvtSor date NULL,"
     + Environment.NewLine
     + "  TDatMvtInt date NULL,"
     + Environment.NewLine
     + "  CauseE char(1) COLLATE French_CI_AS NOT NULL,"
     + Environment.NewLine
     + "  TDsortie date NULL,"
     + Environment.NewLine
     + "  CauseS varchar(1) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  NumTrav varchar(4) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  TDNotEnt date NULL,"
     + Environment.NewLine
     + "  TDNotSor date NULL,"
     + Environment.NewLine
     + "  CoordVend varchar(60) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  CpVend varchar(2) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  NumVend varchar(12) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  CoordAch varchar(60) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  CpAch varchar(2) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  NumAch varchar(12) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  Delai_Entr int NULL,"
     + Environment.NewLine
     + "  Semaine_SaisiEntr varchar(7) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  Mois_SaisiEntr varchar(7) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  Delai_Sort int NULL,"
     + Environment.NewLine
     + "  Semaine_SaisiSort varchar(7) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  Mois_SaisiSort varchar(7) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  Mois_ReelSort varchar(7) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  Mois_ReelEntr varchar(7) COLLATE French_CI_AS NULL,"
     + Environment.NewLine
     + "  DtPremVelage date NULL,"
     + Environment.NewLine
     + "  AgeEntree int NULL,"
     + Environment.NewLine
     + "  AgeSortie int NULL"
     + Environment.NewLine
     + ")"
     + Environment.NewLine
     + "ON [PRIMARY]");

            // The composite indexes lead with the country code, so they serve lookups that give
            // both the code and the number, or the code alone, but not the number alone.
            this.EnqueueCreateIndex("belterex", "MVT", "MVT_idx", "CpCheptel, Cheptel");

            this.EnqueueCreateIndex("belterex", "MVT", "MVT_idx2", "CpBovin, Bovin");

            // TDsortie is the column the view below filters with IS NULL.
            this.EnqueueCreateIndex("belterex", "MVT", "MVT_idx3", "TDsortie");

            // Single-column indexes on the birth, entry and first-calving dates, each usable for
            // range filters on that one date.
            this.EnqueueCreateIndex("belterex", "MVT", "MVT_idx4", "TDNais");

            this.EnqueueCreateIndex("belterex", "MVT", "MVT_idx5", "TDentree");

            this.EnqueueCreateIndex("belterex", "MVT", "MVT_idx6", "DtPremVelage");

            // The description text is in French, as is every column description that follows.
            this.EnqueueAddTableDescription("belterex", "MVT", "Table des mouvements des bovins.");

            // Each of the 35 columns declared above gets exactly one description call, and each
            // column name string here must match a column declared in CREATE TABLE.
            this.EnqueueAddColumnDescription("belterex", "MVT", "CpBovin", "Code pays du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Bovin", "Numéro national du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "CpCheptel", "Code pays du cheptel.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Cheptel", "Numéro du cheptel.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Race", "Race du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Sexe", "Sexe du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "TDNais", "Date de naissance du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "TDentree", "Date d'entrée du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "FouMvtInt", "Fournisseur du mouvement d'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "FouMvtSor", "Fournisseur du mouvement de sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "TDatMvtSor", "Date de saisie du mouvement de sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "TDatMvtInt", "Date de saisie du mouvement d'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "CauseE", "Cause d'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "TDsortie", "Date de sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "CauseS", "Cause de sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "NumTrav", "Numéro de travail du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "TDNotEnt", "Date de notification du mouvement d'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "TDNotSor", "Date de notification du mouvement de sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "CoordVend", "Coordonnées du vendeur.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "CpVend", "Code pays du vendeur.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "NumVend", "Numéro de cheptel du vendeur.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "CoordAch", "Coordonnées de l'acheteur.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "CpAch", "Code pays de l'acheteur.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "NumAch", "Numéro de cheptel de l'acheteur.");

            // From here on, the described columns are the 11 that sp_SPTBCH_VS_MVT never sets.
            this.EnqueueAddColumnDescription("belterex", "MVT", "Delai_Entr", "Délai de notification d'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Semaine_SaisiEntr", "Semaine de saisie de l'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Mois_SaisiEntr", "Mois de saisie de l'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Delai_Sort", "Délai de notification de la sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Semaine_SaisiSort", "Semaine de saisie de la sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Mois_SaisiSort", "Mois de saisie de la sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Mois_ReelSort", "Mois réél de sortie.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "Mois_ReelEntr", "Mois réél d'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "DtPremVelage", "Date de premier vêlage du bovin.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "AgeEntree", "Age du bovin à l'entrée.");

            this.EnqueueAddColumnDescription("belterex", "MVT", "AgeSortie", "Age du bovin à la sortie.");

            // The procedure takes the 24 raw columns in table order. Dates arrive as varchar(10)
            // and are converted with style 102, the ANSI yyyy.mm.dd form, so '2021.03.15' becomes
            // the date 2021-03-15. A NULL date string converts to NULL, which the NOT NULL columns
            // TDNais and TDentree reject; CauseE rejects a NULL cause the same way. A string
            // longer than its parameter's declared length is cut to fit without an error, because
            // SQL Server truncates string parameters on assignment.
            this.EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_VS_MVT"
     + Environment.NewLine
     + "       @CpBovin char(2),"
     + Environment.NewLine
     + "       @Bovin varchar(12),"
     + Environment.NewLine
     + "       @CpCheptel char(2),"
     + Environment.NewLine
     + "       @Cheptel char(8),"
     + Environment.NewLine
     + "       @Race char(2),"
     + Environment.NewLine
     + "       @Sexe char(1),"
     + Environment.NewLine
     + "       @TDNais varchar(10),"
     + Environment.NewLine
     + "       @TDentree varchar(10),"
     + Environment.NewLine
     + "       @FouMvtInt int,"
     + Environment.NewLine
     + "       @FouMvtSor int,"
     + Environment.NewLine
     + "       @TDatMvtSor varchar(10),"
     + Environment.NewLine
     + "       @TDatMvtInt varchar(10),"
     + Environment.NewLine
     + "       @CauseE char(1),"
     + Environment.NewLine
     + "       @TDsortie varchar(10),"
     + Environment.NewLine
     + "       @CauseS varchar(1),"
     + Environment.NewLine
     + "       @NumTrav varchar(4),"
     + Environment.NewLine
     + "       @TDNotEnt varchar(10),"
     + Environment.NewLine
     + "       @TDNotSor varchar(10),"
     + Environment.NewLine
     + "       @CoordVend varchar(60),"
     + Environment.NewLine
     + "       @CpVend varchar(2),"
     + Environment.NewLine
     + "       @NumVend varchar(12),"
     + Environment.NewLine
     + "       @CoordAch varchar(60),"
     + Environment.NewLine
     + "       @CpAch varchar(2),"
     + Environment.NewLine
     + "       @NumAch varchar(12)"
     + Environment.NewLine
     + "AS"
     + Environment.NewLine
     + "BEGIN"
     + Environment.NewLine
     + Environment.NewLine
     + "     INSERT INTO belterex.MVT"
     + Environment.NewLine
     + "         (CpBovin,"
     + Environment.NewLine
     + "          Bovin,"
     + Environment.NewLine
     + "          CpCheptel,"
     + Environment.NewLine
     + "          Cheptel,"
     + Environment.NewLine
     + "          Race,"
     + Environment.NewLine
     + "          Sexe,"
     + Environment.NewLine
     + "          TDNais,"
     + Environment.NewLine
     + "          TDentree,"
     + Environment.NewLine
     + "          FouMvtInt,"
     + Environment.NewLine
     + "          FouMvtSor,"
     + Environment.NewLine
     + "          TDatMvtSor,"
     + Environment.NewLine
     + "          TDatMvtInt,"
     + Environment.NewLine
     + "          CauseE,"
     + Environment.NewLine
     + "          TDsortie,"
     + Environment.NewLine
     + "          CauseS,"
     + Environment.NewLine
     + "          NumTrav,"
     + Environment.NewLine
     + "          TDNotEnt,"
     + Environment.NewLine
     + "          TDNotSor,"
     + Environment.NewLine
     + "          CoordVend,"
     + Environment.NewLine
     + "          CpVend,"
     + Environment.NewLine
     + "          NumVend,"
     + Environment.NewLine
     + "          CoordAch,"
     + Environment.NewLine
     + "          CpAch,"
     + Environment.NewLine
     + "          NumAch)"
     + Environment.NewLine
     + "     VALUES"
     + Environment.NewLine
     + "         (@CpBovin,"
     + Environment.NewLine
     + "          @Bovin,"
     + Environment.NewLine
     + "          @CpCheptel,"
     + Environment.NewLine
     + "          @Cheptel,"
     + Environment.NewLine
     + "          @Race,"
     + Environment.NewLine
     + "          @Sexe,"
     + Environment.NewLine
     + "          CONVERT(date, @TDNais, 102),"
     + Environment.NewLine
     + "          CONVERT(date, @TDentree, 102),"
     + Environment.NewLine
     + "          @FouMvtInt,"
     + Environment.NewLine
     + "          @FouMvtSor,"
     + Environment.NewLine
     + "          CONVERT(date, @TDatMvtSor, 102),"
     + Environment.NewLine
     + "          CONVERT(date, @TDatMvtInt, 102),"
     + Environment.NewLine
     + "          @CauseE,"
     + Environment.NewLine
     + "          CONVERT(date, @TDsortie, 102),"
     + Environment.NewLine
     + "          @CauseS,"
     + Environment.NewLine
     + "          @NumTrav,"
     + Environment.NewLine
     + "          CONVERT(date, @TDNotEnt, 102),"
     + Environment.NewLine
     + "          CONVERT(date, @TDNotSor, 102),"
     + Environment.NewLine
     + "          @CoordVend,"
     + Environment.NewLine
     + "          @CpVend,"
     + Environment.NewLine
     + "          @NumVend,"
     + Environment.NewLine
     + "          @CoordAch,"
     + Environment.NewLine
     + "          @CpAch,"
     + Environment.NewLine
     + "          @NumAch);"
     + Environment.NewLine
     + Environment.NewLine
     + "END");

            // This reads every row of belterex.MVT in EdeOld with SELECT *, so the copied columns
            // follow the source table's column set and order. A separate COUNT(*) query supplies
            // the source row count. With 5000 rows per batch and a notification every 10000 rows,
            // there is one notification per two batches; for example, 25000 rows give five batches
            // and two notifications. SqlBulkCopyOptions.Default sets no flags, so SqlBulkCopy does
            // not check constraints, fire triggers or take a table lock.
            var copyParams = new SqlServerQueryBulkCopyParams
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.MVT;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.MVT;",
                DestinationTableName = "belterex.MVT",
                BatchSize = 5000,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // The copy targets the table itself rather than the procedure, so unlike procedure
            // inserts it can carry values for the 11 derived columns when the source rows have
            // them.
            this.EnqueueBulkCopy(copyParams);
        }

        /// <summary>
        /// The view counts, per herd, the rows whose exit date is NULL. COUNT(*) counts rows, not
        /// distinct animals. Departement is the first two characters of Cheptel, so Cheptel
        /// '35123456' yields '35'. That expression is allowed outside GROUP BY because it is
        /// computed only from a grouped column.
        /// </summary>
        private void Create_Views()
        {
            // WITH SCHEMABINDING requires the two-part name belterex.MVT and rules out SELECT *.
            // It also blocks dropping the table, or altering the columns the view uses, until the
            // view itself is dropped or altered.
            this.EnqueueWithInfo("CREATE VIEW belterex.V_MVT_ELEVEUR_BOVIN_ACTIF"
     + Environment.NewLine
     + "WITH SCHEMABINDING AS"
     + Environment.NewLine
     + "SELECT LEFT(Cheptel,2) AS Departement,"
     + Environment.NewLine
     + "       CpCheptel,"
     + Environment.NewLine
     + "       Cheptel,"
     + Environment.NewLine
     + "       COUNT(*) AS NbBovin"
     + Environment.NewLine
     + "FROM belterex.MVT"
     + Environment.NewLine
     + "WHERE (TDSortie IS NULL)"
     + Environment.NewLine
     + "GROUP BY CpCheptel, Cheptel;");
        }
    }
}
