/*
 * Creates two date-ranged link tables, NUMDET keyed by holder and NUMEXP keyed by herd, in the new
 * database, then fills them from the old one. Each method hands its steps to the updater's enqueue
 * methods in a fixed order: create the table, attach descriptions, create the insert procedure,
 * then bulk-copy the rows. The table must exist before its descriptions, procedure and copy can
 * refer to it, so this order matters. The two methods share no state and follow the same pattern.
 */
namespace Lordaren.Belterex.Data.Migrations
{
  using Lordaren.Core.Data;
  using GallaTor.Data.SqlServer;
  using Microsoft.Data.SqlClient;

  internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
  {
    /// <summary>
    /// Builds the NUMDET steps: the table, its descriptions, its guarded insert procedure and the
    /// copy from LordarenDatabases.EdeOld.
    /// </summary>
    private void Create_NUMDET()
    {
      #region Table NUMDET

      // The five-column clustered key allows the same number to be linked to one holder several
      // times, as long as each link has a different DateDebut. With IGNORE_DUP_KEY = OFF,
      // inserting a repeated key raises an error.
      EnqueueWithInfo(
        $@"CREATE TABLE belterex.NUMDET (
  Pays char(2) COLLATE French_CI_AS NOT NULL,
  Detenteur varchar(12) COLLATE French_CI_AS NOT NULL,
  TypeNum char(5) COLLATE French_CI_AS NOT NULL,
  Numero varchar(20) COLLATE French_CI_AS NOT NULL,
  DateDebut date NOT NULL,
  DateFin date NULL,
  CONSTRAINT NUMDET_pk PRIMARY KEY CLUSTERED (Pays, Detenteur, TypeNum, Numero, DateDebut)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // These descriptions need the table created just above, so they must stay after it.
      EnqueueAddTableDescription("belterex", "NUMDET", "Table des numéros rattachés à un détenteur.");
      EnqueueAddColumnDescription("belterex", "NUMDET", "Pays", "Code pays du détenteur.");
      EnqueueAddColumnDescription("belterex", "NUMDET", "Detenteur", "Numéro du détenteur.");
      EnqueueAddColumnDescription("belterex", "NUMDET", "TypeNum", "Type de numéro rattaché.");
      EnqueueAddColumnDescription("belterex", "NUMDET", "Numero", "Numéro rattaché.");
      EnqueueAddColumnDescription("belterex", "NUMDET", "DateDebut", "Date de début de rattachement.");
      EnqueueAddColumnDescription("belterex", "NUMDET", "DateFin", "Date de fin de rattachement.");

      // The procedure takes dates as varchar text in style 102 (yyyy.mm.dd). It inserts only when
      // no row has the same key, so a repeated call does nothing and raises no error. A NULL
      // @TdFin converts to NULL, which leaves the link open-ended.
      EnqueueWithInfo(
        $@"CREATE PROCEDURE belterex.sp_SPTBCH_VS_NUMDET
       @Pays char(2),
       @Detenteur varchar(12),
       @TypeNum char(5),
       @Numero varchar(20),
       @TdDebut varchar(10),
       @TdFin varchar(10)
AS
BEGIN

	 -- On s'assure qu'il n'y a pas de doublons sur la clé de la table
     DECLARE @Exists int;
     SET @Exists = (SELECT COUNT(*) FROM belterex.NUMDET
                    WHERE Pays=@Pays
                      AND Detenteur=@Detenteur
                      AND TypeNum=@TypeNum
                      AND Numero=@Numero
                      AND DateDebut=CONVERT(datetime, @TdDebut, 102));

	IF (@Exists=0)
    BEGIN
     	INSERT INTO belterex.NUMDET
        	(Pays,
         	 Detenteur,
         	 TypeNum,
         	 Numero,
         	 DateDebut,
        	 DateFin)
     	VALUES
        	(@Pays,
         	 @Detenteur,
         	 @TypeNum,
         	 @Numero,
        	 CONVERT(date, @TdDebut, 102),
         	 CONVERT(date, @TdFin, 102));
    END

END");

      #endregion

      #region Copie

      // Reads every source row with SELECT * and writes it in batches of 500, with a progress
      // notification every 1000 rows, that is every two batches.
      var sqlServerQueryBulkCopyParams = new SqlServerQueryBulkCopyParams
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.NUMDET;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.NUMDET;",

        DestinationTableName = "belterex.NUMDET",
        BatchSize = 500,
        NotifyAfter = 1000,
        TimeOut = 0
      };
      // Default options mean no table lock, no constraint checks and no triggers fire during the
      // copy. A source row with a repeated key still fails against the primary key.
      sqlServerQueryBulkCopyParams.Options = SqlBulkCopyOptions.Default;

      // Enqueued last, so the copy runs against the table and procedure created above.
      EnqueueBulkCopy(sqlServerQueryBulkCopyParams);

      #endregion
    }

    /// <summary>
    /// Same sequence as NUMDET, but each number is linked to a herd (Cheptel, char(8)) instead of a
    /// holder.
    /// </summary>
    private void Create_NUMEXP()
    {
      #region Table NUMEXP

      // The key ends with DateDebut, like NUMDET's, so a number can be linked to the same herd
      // more than once over time.
      EnqueueWithInfo(
        $@"CREATE TABLE belterex.NUMEXP (
  Pays char(2) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  TypeNum char(5) COLLATE French_CI_AS NOT NULL,
  Numero varchar(20) COLLATE French_CI_AS NOT NULL,
  DateDebut date NOT NULL,
  DateFin date NULL,
  CONSTRAINT NUMEXP_pk PRIMARY KEY CLUSTERED (Pays, Cheptel, TypeNum, Numero, DateDebut)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      EnqueueAddTableDescription("belterex", "NUMEXP", "Table des numéros rattachés à un cheptel.");
      EnqueueAddColumnDescription("belterex", "NUMEXP", "Pays", "Code pays du cheptel.");
      EnqueueAddColumnDescription("belterex", "NUMEXP", "Cheptel", "Numéro du cheptel.");
      EnqueueAddColumnDescription("belterex", "NUMEXP", "TypeNum", "Type de numéro rattaché.");
      EnqueueAddColumnDescription("belterex", "NUMEXP", "Numero", "Numéro rattaché.");
      EnqueueAddColumnDescription("belterex", "NUMEXP", "DateDebut", "Date de début de rattachement.");
      EnqueueAddColumnDescription("belterex", "NUMEXP", "DateFin", "Date de fin de rattachement.");

      // Checks the same five key values before inserting, so calling it again with an existing key
      // is a no-op.
      EnqueueWithInfo(
        $@"CREATE PROCEDURE belterex.sp_SPTBCH_VS_NUMEXP
       @Pays char(2),
       @Cheptel char(8),
       @TypeNum char(5),
       @Numero varchar(20),
       @TdDebut varchar(10),
       @TdFin varchar(10)
AS
BEGIN

	 -- On s'assure qu'il n'y a pas de doublons sur la clé de la table
     DECLARE @Exists int;
     SET @Exists = (SELECT COUNT(*) FROM belterex.NUMEXP
                    WHERE Pays=@Pays
                      AND Cheptel=@Cheptel
                      AND TypeNum=@TypeNum
                      AND Numero=@Numero
                      AND DateDebut=CONVERT(datetime, @TdDebut, 102));

	IF (@Exists=0)
    BEGIN
     	INSERT INTO belterex.NUMEXP
        	(Pays,
         	 Cheptel,
         	 TypeNum,
         	 Numero,
         	 DateDebut,
        	 DateFin)
     	VALUES
        	(@Pays,
         	 @Cheptel,
         	 @TypeNum,
         	 @Numero,
        	 CONVERT(date, @TdDebut, 102),
         	 CONVERT(date, @TdFin, 102));
    END

END");

      #endregion

      #region Copie

      // Copies from the old database's NUMEXP with the same batch and notification sizes as
      // NUMDET.
      var sqlServerQueryBulkCopyParams = new SqlServerQueryBulkCopyParams
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.NUMEXP;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.NUMEXP;",

        DestinationTableName = "belterex.NUMEXP",
        BatchSize = 500,
        NotifyAfter = 1000,
        TimeOut = 0
      };
      sqlServerQueryBulkCopyParams.Options = SqlBulkCopyOptions.Default;

      // Must stay after the CREATE TABLE for NUMEXP above.
      EnqueueBulkCopy(sqlServerQueryBulkCopyParams);

      #endregion
    }
  }
}
