/*
 * Adds the DAB passport-edition table to the RendaTo database, then fills it with the existing
 * rows from the EdeOld database. The table is created first, then its indexes and
 * extended-property descriptions, an insert procedure that converts text dates, and a reporting
 * view. The bulk copy is enqueued last, so it runs against the finished table.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;
using static System.Environment;

namespace Lordaren.Belterex.Data.Migrations;

internal class Migrate0004To0005 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// Binds this step to LordarenDatabases.RendaTo; every queued command targets that database.
    /// The bulk copy names its own source separately.
    /// </summary>
    public Migrate0004To0005(IServiceProvider serviceProvider) : base(LordarenDatabases.RendaTo, serviceProvider) { }

    /// <summary>
    /// The only work this step enqueues is Create_DAB.
    /// </summary>
    protected override void FillSqlCommands()
    {
        Create_DAB();
    }

    private void Create_DAB()
    {
        // DAB has no primary key or unique constraint, so duplicate rows are accepted; the four
        // indexes below are non-unique lookups.
        EnqueueWithInfo("CREATE TABLE belterex.DAB (" + NewLine +
            "  TypEdit char(1) COLLATE French_CI_AS NOT NULL," + NewLine +
            "  CauseEdit char(1) COLLATE French_CI_AS NOT NULL," + NewLine +
            "  TDateEdit date NULL," + NewLine +
            "  CpBovin char(2) COLLATE French_CI_AS NOT NULL," + NewLine +
            "  Bovin varchar(12) COLLATE French_CI_AS NOT NULL," + NewLine +
            "  CheptelEdit char(8) COLLATE French_CI_AS NOT NULL," + NewLine +
            "  TdateExtr date NULL," + NewLine +
            "  TDateHeureRepBDN datetime2(0) NULL," + NewLine +
            "  CodRepBDN varchar(2) COLLATE French_CI_AS NULL," + NewLine +
            "  TDateRecup date NULL," + NewLine +
            "  CauseRecup varchar(1) COLLATE French_CI_AS NULL" + NewLine +
            ")" + NewLine +
            "ON [PRIMARY]");

        // Composite index on country code plus animal number, for lookups by animal.
        EnqueueCreateIndex("belterex", "DAB", "DAB_idx", "CpBovin, Bovin");
        EnqueueCreateIndex("belterex", "DAB", "DAB_idx2", "TypEdit, CauseEdit");
        EnqueueCreateIndex("belterex", "DAB", "DAB_idx3", "TDateEdit");
        EnqueueCreateIndex("belterex", "DAB", "DAB_idx4", "CheptelEdit");

        // Table and column descriptions are stored as metadata and do not change the data.
        EnqueueAddTableDescription("belterex", "DAB", "Table des éditions de passeports de bovins.");
        EnqueueAddColumnDescription("belterex", "DAB", "TypEdit", "Type d'édition du passeport.");
        EnqueueAddColumnDescription("belterex", "DAB", "CauseEdit", "Cause d'édition du passeport.");
        EnqueueAddColumnDescription("belterex", "DAB", "TDateEdit", "Date d'édition du passeport.");
        EnqueueAddColumnDescription("belterex", "DAB", "CpBovin", "Code pays du bovin.");
        EnqueueAddColumnDescription("belterex", "DAB", "Bovin", "Numéro national du bovin.");
        EnqueueAddColumnDescription("belterex", "DAB", "CheptelEdit", "Cheptel d'édition du passeport.");
        EnqueueAddColumnDescription("belterex", "DAB", "TdateExtr", "Date d'extraction du passeport.");
        EnqueueAddColumnDescription("belterex", "DAB", "TDateHeureRepBDN", "Date et heure de réponse BDNI.");
        EnqueueAddColumnDescription("belterex", "DAB", "CodRepBDN", "Code de réponse BDNI.");
        EnqueueAddColumnDescription("belterex", "DAB", "TDateRecup", "Date de récupération du passeport.");
        EnqueueAddColumnDescription("belterex", "DAB", "CauseRecup", "Cause de récupération du passeport.");

        // Inserts one DAB row from text parameters. Dates arrive as text in CONVERT style 102
        // (yyyy.mm.dd), and the response time as six digits HHMMSS. For example, '143005' becomes
        // '14:30:05' and is converted with style 108, then added to the date to form one datetime.
        // If either the date or the time is NULL, TDateHeureRepBDN is NULL. A NULL @CauseEdit is
        // replaced by '0' because the column is NOT NULL. NULL @TypEdit, @CpBovin, @Bovin or
        // @CheptelEdit make the insert fail. The final cast to datetime2(0) drops sub-second
        // precision.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_DAB" + NewLine +
            "    @TypEdit char(1)," + NewLine +
            "    @CauseEdit varchar(1)," + NewLine +
            "    @TDateEdit varchar(10)," + NewLine +
            "    @CpBovin char(2)," + NewLine +
            "    @Bovin varchar(12)," + NewLine +
            "    @CheptelEdit char(8)," + NewLine +
            "    @TdateExtr varchar(10)," + NewLine +
            "    @TDateRepBDN varchar(10)," + NewLine +
            "    @THeureRepBDN varchar(6)," + NewLine +
            "    @CodRepBDN varchar(2)," + NewLine +
            "    @TDateRecup varchar(10)," + NewLine +
            "    @CauseRecup varchar(1)" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     -- Date de retour BDNI" + NewLine +
            "     DECLARE @TDateHeureRepBDN datetime;" + NewLine +
            "     DECLARE @THeure varchar(8);" + NewLine +
            "     IF (@THeureRepBDN is not NULL)" + NewLine +
            "     BEGIN" + NewLine +
            "          SET @THeure=SUBSTRING(@THeureRepBDN,1,2) + ':' + SUBSTRING(@THeureRepBDN,3,2) + ':' + SUBSTRING(@THeureRepBDN,5,2)" + NewLine +
            "          IF (@TDateRepBDN is not NULL) SET @TDateHeureRepBDN=CONVERT(datetime, @TDateRepBDN, 102) + CONVERT(datetime, @THeure, 108);" + NewLine +
            "          IF (@TDateRepBDN is NULL) SET @TDateHeureRepBDN=NULL;" + NewLine +
            "     END" + NewLine +
            "     ELSE" + NewLine +
            "     BEGIN" + NewLine +
            "          SET @TDateHeureRepBDN=NULL;" + NewLine +
            "     END" + NewLine + NewLine +
            "     -- CauseEdit pour Original = 0 et non Null" + NewLine +
            "     IF (@CauseEdit is NULL) SET @CauseEdit='0';" + NewLine + NewLine +
            "     INSERT INTO belterex.DAB" + NewLine +
            "         (TypEdit," + NewLine +
            "          CauseEdit," + NewLine +
            "          TDateEdit," + NewLine +
            "          CpBovin," + NewLine +
            "          Bovin," + NewLine +
            "          CheptelEdit," + NewLine +
            "          TdateExtr," + NewLine +
            "          TDateHeureRepBDN," + NewLine +
            "          CodRepBDN," + NewLine +
            "          TDateRecup," + NewLine +
            "          CauseRecup)" + NewLine +
            "     VALUES" + NewLine +
            "         (@TypEdit," + NewLine +
            "          @CauseEdit," + NewLine +
            "          CONVERT(date, @TDateEdit, 102)," + NewLine +
            "          @CpBovin," + NewLine +
            "          @Bovin," + NewLine +
            "          @CheptelEdit," + NewLine +
            "          CONVERT(date, @TdateExtr, 102)," + NewLine +
            "          CAST(@TDateHeureRepBDN AS datetime2(0))," + NewLine +
            "          @CodRepBDN," + NewLine +
            "          CONVERT(date, @TDateRecup, 102)," + NewLine +
            "          @CauseRecup)" + NewLine + NewLine +
            "END");

        // Reporting view. Departement is the first two characters of CheptelEdit. SemaineEdit and
        // AnneeEdit come from DATEPART on the edit date, so the week number follows the session's
        // DATEFIRST setting, and both are NULL when TDateEdit is NULL.
        EnqueueWithInfo("CREATE VIEW belterex.V_PASSEPORTS" + NewLine +
            "AS" + NewLine +
            "  SELECT LEFT(d.CheptelEdit, 2) AS Departement," + NewLine +
            "  \t     d.Bovin," + NewLine +
            "         d.TypEdit AS TypeEdit," + NewLine +
            "         d.CauseEdit," + NewLine +
            "         d.TDateEdit as DateEdit," + NewLine +
            "         DATEPART(wk, d.TDateEdit) AS SemaineEdit," + NewLine +
            "         DATEPART(yy, d.TDateEdit) AS AnneeEdit" + NewLine +
            "  FROM belterex.DAB d");

        // Copies every row of belterex.DAB from the EdeOld database into the new table. The source
        // count command gives the total row count, and the reader command streams the rows. Rows
        // are sent in batches of 5000, with a notification every 10000 rows. SELECT * means the
        // source columns are read in the source table's own order.
        var bulkCopyParams = new SqlServerQueryBulkCopyParams()
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.DAB;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.DAB;",
            DestinationTableName = "belterex.DAB",
            BatchSize = 5000,
            NotifyAfter = 10000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default,
        };

        // Enqueued after CREATE TABLE, the indexes, the procedure and the view, so the copy runs
        // only once the table exists. The indexes are therefore maintained during the load.
        EnqueueBulkCopy(bulkCopyParams);
    }
}
