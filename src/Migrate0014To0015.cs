/*
 * Redefines the view belterex.V_CheptelAsTiers_DernierDet so that, for each NumeroTiers of type
 * '1' in remote.dbo_TIERS, it returns the full row with the latest DtDebActivite. A grouped
 * subquery finds that latest date per number, and an inner join back to the same synonym fetches
 * the matching rows, with CodeOctagri exposed under the name CodeOctave.
 */
using System;

using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Mise a jour de la vue du dernier detenteur cheptel
    /// </summary>
    internal class Migrate0014To0015 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// The base constructor receives LordarenDatabases.RendaTo, which ties the queued statement
        /// to that database.
        /// </summary>
        public Migrate0014To0015(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
        }

        protected override void FillSqlCommands()
        {
            // ALTER VIEW needs the view to exist already. Example: number N has type '1' rows
            // starting at D1 and D2, with D1 earlier than D2. MaxDet yields (N, D2), and the join
            // returns only the D2 row. Two rows that share D2 both come back. A number whose every
            // start date is NULL drops out, because MAX ignores NULL and NULL never compares
            // equal. TypeTiers='1' is repeated in the join so that rows of another type sharing
            // the same number and date are not picked up.
            EnqueueWithInfo("ALTER VIEW belterex.V_CheptelAsTiers_DernierDet" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT Chept.TypeTiers," + Environment.NewLine +
                            "         Chept.NumeroTiers," + Environment.NewLine +
                            "         Chept.ExternalTableId," + Environment.NewLine +
                            "         Chept.Denomination," + Environment.NewLine +
                            "         Chept.DenominationCourte," + Environment.NewLine +
                            "         Chept.Destinataire1," + Environment.NewLine +
                            "         Chept.Destinataire2," + Environment.NewLine +
                            "         Chept.ComplAdresse," + Environment.NewLine +
                            "         Chept.AdresseVoie," + Environment.NewLine +
                            "         Chept.DistribSpeciale," + Environment.NewLine +
                            "         Chept.CPostal," + Environment.NewLine +
                            "         Chept.Commune," + Environment.NewLine +
                            "         Chept.Pays," + Environment.NewLine +
                            "         Chept.Tel1," + Environment.NewLine +
                            "         Chept.Tel2," + Environment.NewLine +
                            "         Chept.Fax," + Environment.NewLine +
                            "         Chept.Mail," + Environment.NewLine +
                            "         Chept.NumDetenteur," + Environment.NewLine +
                            "         Chept.CodeOctagri AS CodeOctave," + Environment.NewLine +
                            "         Chept.Siren," + Environment.NewLine +
                            "         Chept.Numagrin," + Environment.NewLine +
                            "         Chept.DtDebActivite," + Environment.NewLine +
                            "         Chept.DtFinActivite," + Environment.NewLine +
                            "         Chept.CategorieCheptelBovin," + Environment.NewLine +
                            "         Chept.Siret," + Environment.NewLine +
                            "         Chept.Numagrit" + Environment.NewLine +
                            "        FROM ((SELECT innerChep.NumeroTiers," + Environment.NewLine +
                            "                     Max(innerChep.DtDebActivite) AS MaxDeDtDebActivite" + Environment.NewLine +
                            "              FROM remote.dbo_TIERS innerChep" + Environment.NewLine +
                            "              WHERE innerChep.TypeTiers='1'" + Environment.NewLine +
                            "              GROUP BY innerChep.NumeroTiers) AS MaxDet" + Environment.NewLine +
                            "        INNER JOIN remote.dbo_TIERS Chept" + Environment.NewLine +
                            "        ON (MaxDet.NumeroTiers = Chept.NumeroTiers) AND (MaxDet.MaxDeDtDebActivite = Chept.DtDebActivite) AND (Chept.TypeTiers='1'));");
        }
    }
}
