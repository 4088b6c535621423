/*
 * Builds the belterex.CHESPR table of herd production periods by queuing, in this order, its
 * CREATE TABLE statement, the table and column descriptions, a stored procedure that inserts one
 * row, and a bulk copy of every row from the EdeOld source database. The order matters: the
 * descriptions and the copy target a table that only the first queued statement creates. The
 * clustered primary key on COPACH, NUCHEP, COESPE and DADEPR lets one herd and species hold
 * several periods, each told apart by its start date.
 */
using System.Diagnostics.CodeAnalysis;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Transfère les divers tables de production.
/// </summary>
internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
{
    #region Private Methods

    /// <summary>
    /// Transfère la table CHESPR.
    /// </summary>
    private void Create_CHESPR()
    {
        // Création de la table CHESPR.
        EnqueueWithInfo("""
            CREATE TABLE belterex.CHESPR (
              COPACH char(2) COLLATE French_CI_AS NOT NULL,
              NUCHEP char(8) COLLATE French_CI_AS NOT NULL,
              COESPE char(1) COLLATE French_CI_AS NOT NULL,
              DADEPR date NOT NULL,
              DAFIPR date NULL,
              DCRE datetime2(0) NOT NULL,
              DMAJ datetime2(0) NOT NULL,
              COOC char(4) COLLATE French_CI_AS NOT NULL,
              COSI char(1) COLLATE French_CI_AS NOT NULL,
              COSU char(1) COLLATE French_CI_AS NOT NULL,
              CONSTRAINT CHESPR_pk PRIMARY KEY CLUSTERED (COPACH, NUCHEP, COESPE, DADEPR)
                WITH (
                  PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
                  ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
            )
            ON [PRIMARY]
            """);

        // Description de la table.
        EnqueueAddTableDescription("belterex", "CHESPR", "Table SIG des productions d'un cheptel.");

        // Description des champs.
        EnqueueAddColumnDescription("belterex", "CHESPR", "COPACH", "Code pays du cheptel.");
        // Each column gets its own queued description, using the same schema and table names as
        // the CREATE TABLE.
        EnqueueAddColumnDescription("belterex", "CHESPR", "NUCHEP", "Numéro du cheptel.");
        EnqueueAddColumnDescription("belterex", "CHESPR", "COESPE", "Code espèce.");
        // The stored procedure takes DADEPR and DAFIPR as datetime, but the columns are date, so
        // any time part is dropped when a row is inserted.
        EnqueueAddColumnDescription("belterex", "CHESPR", "DADEPR", "Date de début de production.");
        // DAFIPR is the only nullable column, so a period can be stored without an end date.
        EnqueueAddColumnDescription("belterex", "CHESPR", "DAFIPR", "Date de fin de production.");
        // DCRE and DMAJ are datetime2(0), which holds whole seconds only; the procedure casts its
        // datetime parameters to that type before inserting.
        EnqueueAddColumnDescription("belterex", "CHESPR", "DCRE", "Date de création SIG.");
        EnqueueAddColumnDescription("belterex", "CHESPR", "DMAJ", "Date de mise à jour SIG.");
        EnqueueAddColumnDescription("belterex", "CHESPR", "COOC", "Code Organisme Collecteur SIG.");
        EnqueueAddColumnDescription("belterex", "CHESPR", "COSI", "Code Site SIG.");
        EnqueueAddColumnDescription("belterex", "CHESPR", "COSU", "Code de suppression SIG.");

        // Procédure stockée pour la clé métier CHESPR.
        EnqueueWithInfo("""
            CREATE PROCEDURE belterex.sp_SPTBCH_X_CHESPR_67
                   @COPACH char(2),
                   @NUCHEP char(8),
                   @COESPE char(1),
                   @DADEPR datetime,
                   @DAFIPR datetime,
                   @DCRE datetime,
                   @DMAJ datetime,
                   @COOC char(4),
                   @COSI char(1),
                   @COSU char(1)
            AS
            BEGIN

                 INSERT INTO belterex.CHESPR
                     (COPACH,
                      NUCHEP,
                      COESPE,
                      DADEPR,
                      DAFIPR,
                      DCRE,
                      DMAJ,
                      COOC,
                      COSI,
                      COSU)
                 VALUES
                     (@COPACH,
                      @NUCHEP,
                      @COESPE,
                      @DADEPR,
                      @DAFIPR,
                      CAST(@DCRE AS datetime2(0)),
                      CAST(@DMAJ AS datetime2(0)),
                      @COOC,
                      @COSI,
                      @COSU);

            END
            """);

        // Copie des données.
        SqlServerQueryBulkCopyParams bulkCopyParms = new()
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CHESPR;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CHESPR;",
            DestinationTableName = "belterex.CHESPR",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,   // Unlimited
            Options = SqlBulkCopyOptions.Default
        };

        // With the Default options of SqlBulkCopy, check constraints and triggers are not applied,
        // but the primary key still rejects duplicate keys coming from the source. Rows are sent
        // 500 per batch, and progress is reported every 1000 rows.
        EnqueueBulkCopy(bulkCopyParms);
    }
    #endregion
}
