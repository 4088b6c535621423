/*
 * Replaces two synonyms in the remote schema: the stats-prefixed ones are dropped and ipg-prefixed
 * ones pointing at Elevage's ipg schema are created. The view V_CheptelAsTiers_DernierDet and the
 * procedures sp_MajDtAttributionSKB and sp_SPGLAF_StatBoucles are then redefined. FillSqlCommands
 * queues everything as one fixed sequence, with the synonyms handled before the SQL objects that
 * reference them.
 */
using System;

using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Correction d'orthographe dans le vue V_CheptelAsTiers_DernierDet, les procedures stockées sp_MajDtAttributionSKB et sp_SPGLAF_StatBoucles
    /// </summary>
    internal class Migrate0015To0016 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// Ties the commands to LordarenDatabases.RendaTo through the base constructor, the same
        /// target as the other steps.
        /// </summary>
        public Migrate0015To0016(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
        }

        /// <summary>
        /// Order matters here. The old synonyms are dropped before the new ones are created, and
        /// both happen before the procedures that name remote.ipg_BDN_ATTRIBUTION_N98 and
        /// remote.ipg_N98_TRANCHE_DISPONIBLE are altered.
        /// </summary>
        protected override void FillSqlCommands()
        {
            // The Elevage database name is looked up once and embedded in both new synonyms. SQL
            // Server resolves a synonym through that stored name each time it is used.
            string elevageName = DBStore.DatabaseName(LordarenDatabases.Elevage);
            // Removes remote.stats_BDN_ATTRIBUTION_N98, because the altered attribution procedure
            // below refers to remote.ipg_BDN_ATTRIBUTION_N98 instead.
            EnqueueDropSynonym("remote", "stats_BDN_ATTRIBUTION_N98", true);
            // Same removal for the tranche synonym, since sp_SPGLAF_StatBoucles below uses
            // remote.ipg_N98_TRANCHE_DISPONIBLE.
            EnqueueDropSynonym("remote", "stats_N98_TRANCHE_DISPONIBLE", true);
            // Points at ipg.BDN_ATTRIBUTION_N98 in Elevage. sp_MajDtAttributionSKB reads it as
            // remote.ipg_BDN_ATTRIBUTION_N98, so that procedure fails at run time if this synonym
            // is missing.
            EnqueueCreateSynonym("remote", elevageName, "ipg", "BDN_ATTRIBUTION_N98");
            // This is the table that sp_SPGLAF_StatBoucles empties with a DELETE, removing every
            // row before its tranche loop starts.
            EnqueueCreateSynonym("remote", elevageName, "ipg", "N98_TRANCHE_DISPONIBLE");
            // Same selection as the earlier view definition: each type '1' NumeroTiers row with
            // the latest DtDebActivite. CodeOctagri is now returned under its own name instead of
            // the CodeOctave alias, so any query that selects CodeOctave from this view stops
            // working after this step. Ties on the latest date still return several rows per
            // number.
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
                            "         Chept.CodeOctagri," + Environment.NewLine +
                            "         Chept.Siren," + Environment.NewLine +
                            "         Chept.Numagrin," + Environment.NewLine +
                            "         Chept.DtDebActivite," + Environment.NewLine +
                            "         Chept.DtFinActivite," + Environment.NewLine +
                            "         Chept.CategorieCheptelBovin," + Environment.NewLine +
                            "         Chept.Siret," + Environment.NewLine +
                            "         Chept.Numagrit" + Environment.NewLine +
                            "        FROM ((SELECT innerChep.NumeroTiers," + Environment.NewLine +
                            "                     MAX(innerChep.DtDebActivite) AS MaxDeDtDebActivite" + Environment.NewLine +
                            "              FROM remote.dbo_TIERS innerChep" + Environment.NewLine +
                            "              WHERE innerChep.TypeTiers='1'" + Environment.NewLine +
                            "              GROUP BY innerChep.NumeroTiers) AS MaxDet" + Environment.NewLine +
                            "        INNER JOIN remote.dbo_TIERS Chept" + Environment.NewLine +
                            "        ON (MaxDet.NumeroTiers = Chept.NumeroTiers) AND (MaxDet.MaxDeDtDebActivite = Chept.DtDebActivite) AND (Chept.TypeTiers='1'));");
            // For SKB rows with TypeBou '4', copies DtAttribution from the attribution synonym
            // into TDAttribution, matching Bovin to NumBovin and Cheptel to Cheptel. Only SKB is
            // written; the synonym is only read. The inner join leaves rows without a match
            // untouched. If several attribution rows match one SKB row, SQL Server applies the
            // value from just one of them, with no defined choice.
            EnqueueWithInfo("ALTER PROCEDURE belterex.sp_MajDtAttributionSKB" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            Environment.NewLine +
                            "  UPDATE belterex.SKB" + Environment.NewLine +
                            "  SET TDAttribution=b.DtAttribution" + Environment.NewLine +
                            "  FROM belterex.SKB s" + Environment.NewLine +
                            "  INNER JOIN remote.ipg_BDN_ATTRIBUTION_N98 b" + Environment.NewLine +
                            "  ON ((s.Bovin = b.NumBovin) AND (s.Cheptel = b.Cheptel))" + Environment.NewLine +
                            "  WHERE s.TypeBou='4';" + Environment.NewLine +
                            Environment.NewLine +
                            "END;");
            // Steps run in this order: NuComFab is copied from CMO by NuCom and Departement;
            // product references are filled through V_BOUCLES_BOVINES only where CodeFab is NULL;
            // two remote statistics procedures run; the tranche table is emptied; then a cursor
            // over remote.ref_N98_TRANCHES_ACTIVES calls ipg_sp_ChercheTrancheN98Disponible once
            // per fetched row. Example: an R2 row with Electro set and no CodeFab skips the first
            // two fills and gets CodeFab, CodeEspece, TypPdt and RepPdt2, keeping RepPdt1. An R1
            // row with Electro set gets none of them. The FETCH at the loop end advances the
            // cursor, and an empty tranche table skips the loop entirely.
            EnqueueWithInfo("ALTER PROCEDURE belterex.sp_SPGLAF_StatBoucles" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            Environment.NewLine +
                            "  -- Mise à jour de la colonne n° Commande Fabricant" + Environment.NewLine +
                            "  UPDATE belterex.SKB SET  NuComFab=cm.NuComFab" + Environment.NewLine +
                            "  FROM belterex.SKB sk INNER JOIN belterex.CMO cm ON ((cm.NuCom = sk.NuCom) AND (cm.Departement = sk.Departement));" + Environment.NewLine +
                            Environment.NewLine +
                            "  -- Remplissage de référence produit pour les enregistrements qui n'en ont pas --" + Environment.NewLine +
                            "  UPDATE belterex.V_BOUCLES_BOVINES" + Environment.NewLine +
                            "  SET CodeFab = cc.CodeFab," + Environment.NewLine +
                            "      CodeEspece = cc.CodeEspece," + Environment.NewLine +
                            "      TypPdt = cc.TypPdt," + Environment.NewLine +
                            "      RepPdt1 = cc.RepPdt1," + Environment.NewLine +
                            "      RepPdt2 = cc.RepPdt2" + Environment.NewLine +
                            "  FROM belterex.V_BOUCLES_BOVINES bb" + Environment.NewLine +
                            "  INNER JOIN belterex.REF_CC_BOVINS cc" + Environment.NewLine +
                            "  ON bb.NuCahCharg = cc.NuCahCharg" + Environment.NewLine +
                            "  WHERE ((bb.TypeBoucle='N98') Or (bb.TypeBoucle='N10'))" + Environment.NewLine +
                            "     AND (bb.CodeFab IS NULL);" + Environment.NewLine +
                            Environment.NewLine +
                            "  UPDATE belterex.V_BOUCLES_BOVINES" + Environment.NewLine +
                            "  SET CodeFab = cc.CodeFab," + Environment.NewLine +
                            "      CodeEspece = cc.CodeEspece," + Environment.NewLine +
                            "      TypPdt = cc.TypPdt," + Environment.NewLine +
                            "      RepPdt1 = cc.RepPdt1" + Environment.NewLine +
                            "  FROM belterex.V_BOUCLES_BOVINES bb" + Environment.NewLine +
                            "  INNER JOIN belterex.REF_CC_BOVINS cc" + Environment.NewLine +
                            "  ON bb.NuCahCharg = cc.NuCahCharg" + Environment.NewLine +
                            "  WHERE ((bb.TypeBoucle='R1') Or (bb.TypeBoucle='R2'))" + Environment.NewLine +
                            "     AND (bb.CodeFab IS NULL)" + Environment.NewLine +
                            "     AND (bb.Electro IS NULL);" + Environment.NewLine +
                            Environment.NewLine +
                            "  UPDATE belterex.V_BOUCLES_BOVINES" + Environment.NewLine +
                            "  SET CodeFab = cc.CodeFab," + Environment.NewLine +
                            "      CodeEspece = cc.CodeEspece," + Environment.NewLine +
                            "      TypPdt = cc.TypPdt," + Environment.NewLine +
                            "      RepPdt2 = cc.RepPdt2" + Environment.NewLine +
                            "  FROM belterex.V_BOUCLES_BOVINES bb" + Environment.NewLine +
                            "  INNER JOIN belterex.REF_CC_BOVINS cc" + Environment.NewLine +
                            "  ON bb.NuCahCharg = cc.NuCahCharg" + Environment.NewLine +
                            "  WHERE (bb.TypeBoucle='R2')" + Environment.NewLine +
                            "     AND (bb.CodeFab IS NULL)" + Environment.NewLine +
                            "     AND (bb.Electro IS NOT NULL);" + Environment.NewLine +
                            Environment.NewLine +
                            "  -- Recalcul des statistiques de tenue" + Environment.NewLine +
                            "  EXEC remote.stats_sp_recalc_TENUE_BOUCLES;" + Environment.NewLine +
                            Environment.NewLine +
                            "  -- Rechargement des Etats de Stock N98" + Environment.NewLine +
                            "  EXEC remote.stats_sp_Calcul_Etat_Stock_N98;" + Environment.NewLine +
                            Environment.NewLine +
                            "  -- Recherche des tranches libres" + Environment.NewLine +
                            "  DELETE FROM remote.ipg_N98_TRANCHE_DISPONIBLE;" + Environment.NewLine +
                            Environment.NewLine +
                            "  DECLARE @Dept AS CHAR(2);" + Environment.NewLine +
                            "  DECLARE @DebutTranche AS CHAR(10);" + Environment.NewLine +
                            "  DECLARE @FinTranche AS CHAR(10);" + Environment.NewLine +
                            "  DECLARE CurseurTr CURSOR FOR" + Environment.NewLine +
                            "    SELECT Departement, DebutTranche, FinTranche" + Environment.NewLine +
                            "    FROM remote.ref_N98_TRANCHES_ACTIVES;" + Environment.NewLine +
                            Environment.NewLine +
                            "  OPEN CurseurTr;" + Environment.NewLine +
                            "  FETCH NEXT FROM CurseurTr INTO @Dept, @DebutTranche, @FinTranche" + Environment.NewLine +
                            "  WHILE @@FETCH_STATUS = 0" + Environment.NewLine +
                            "  BEGIN" + Environment.NewLine +
                            Environment.NewLine +
                            "    EXEC remote.ipg_sp_ChercheTrancheN98Disponible @DebTrancheN98=@DebutTranche, @FinTrancheN98=@FinTranche, @Departement=@Dept;" + Environment.NewLine +
                            Environment.NewLine +
                            "    FETCH NEXT FROM CurseurTr INTO @Dept, @DebutTranche, @FinTranche;" + Environment.NewLine +
                            Environment.NewLine +
                            "  END" + Environment.NewLine +
                            "  CLOSE CurseurTr;" + Environment.NewLine +
                            "  DEALLOCATE CurseurTr;" + Environment.NewLine +
                            Environment.NewLine +
                            "END");
        }
    }
}
