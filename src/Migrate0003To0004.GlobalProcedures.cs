/*
 * Creates the stored procedures that rebuild derived tables in the belterex schema from the raw
 * tables. FillDetenteurNumDet and FillTableSigHors67 do the work; the sp_SPTBAF_* procedures only
 * delegate to them. sp_SPTBAF_VS_PCO first rebuilds CONDUITE_CHEPTEL and DETENTEUR from PCO, then
 * runs both workers, so Siren/Numagrin are set on freshly inserted holders. FillTableSigHors67
 * deletes and reinserts only rows whose COOC starts with 'X', which lets it be re-run without
 * touching rows that carry other COOC values. The two worker procedures are enqueued before the
 * wrappers that EXEC them.
 */
using GallaTor.Data.SqlServer;
using static System.Environment;

namespace Lordaren.Belterex.Data.Migrations;

internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// Each EnqueueWithInfo call hands one complete CREATE PROCEDURE batch to the base updater, in
    /// the order written here.
    /// </summary>
    private void Create_GlobalProcedures()
    {
        // Clears Siren and Numagrin on every DETENTEUR row, then refills them from
        // V_Detenteur_Dernier_NUMDET, matching on country and holder number with TypeNum 'SIREN'
        // or 'AGRIN'. Because the clear comes first, a holder with no matching view row ends with
        // NULL instead of keeping an earlier number. Both UPDATEs use inner joins, so they only
        // change holders found in the view.
        EnqueueWithInfo("CREATE PROCEDURE belterex.FillDetenteurNumDet" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Mise à Null des Siren/Numagrin de la table belterex.DETENTEUR */" + NewLine +
            "     UPDATE belterex.DETENTEUR" + NewLine +
            "     SET Siren=NULL, Numagrin=NULL;" + NewLine + NewLine +
            "     /* Remplissage du Siren de la table belterex.DETENTEUR */" + NewLine +
            "     UPDATE belterex.DETENTEUR" + NewLine +
            "     SET Siren=s.Numero" + NewLine +
            "     FROM belterex.DETENTEUR d" + NewLine +
            "     INNER JOIN belterex.V_Detenteur_Dernier_NUMDET s" + NewLine +
            "     ON ((d.PaysDetenteur=s.Pays) AND (d.NumDetenteur=s.Detenteur) AND (s.TypeNum='SIREN'))" + NewLine + NewLine +
            "     /* Remplissage du Numagrin de la table belterex.DETENTEUR */" + NewLine +
            "     UPDATE belterex.DETENTEUR" + NewLine +
            "     SET Numagrin=a.Numero" + NewLine +
            "     FROM belterex.DETENTEUR d" + NewLine +
            "     INNER JOIN belterex.V_Detenteur_Dernier_NUMDET a" + NewLine +
            "     ON ((d.PaysDetenteur=a.Pays) AND (d.NumDetenteur=a.Detenteur) AND (a.TypeNum='AGRIN'))" + NewLine + NewLine +
            "END");

        // Rebuilds CHEPID, CHEPAC, CHESPR, CHEPCO and PERSID from ADR, CHS, PRD, PCO and RFCOPO,
        // skipping herds whose Cheptel starts with '67' or whose Departement is '67'. For each
        // table, the DELETE of COOC like 'X%' comes before the INSERT, and every inserted row gets
        // COOC = 'X' + first two characters of the herd + '0'. So each run replaces exactly the
        // rows the previous run produced. For example, Cheptel '25123456' yields COOC 'X250'. The
        // INSERTs have no column list, so the SELECT column order must match each target table's
        // column order. DCRE and DMAJ receive a fixed constant string.
        EnqueueWithInfo("CREATE PROCEDURE belterex.FillTableSigHors67" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "    /*---------------------------------------------------------*/" + NewLine +
            "    /* Charge avec des données non 67 les tables SIG suivantes */" + NewLine +
            "    /* CHEPID, CHEPAC, CHESPR, CHEPCO, PERSID                  */" + NewLine +
            "    /* Utilise les tables SIG suivantes                        */" + NewLine +
            "    /* ADR, CHS, PRD, PCO, RFCOPO                              */" + NewLine +
            "    /*---------------------------------------------------------*/" + NewLine + NewLine +
            "     /* Chargement de CHEPID pour les autres departements à partir de ADR, CHS et RFCOPO */" + NewLine +
            "     DELETE FROM belterex.CHEPID" + NewLine +
            "     WHERE COOC like 'X%';" + NewLine + NewLine +
            "     INSERT INTO belterex.CHEPID" + NewLine +
            "     SELECT 'FR' AS COPACH," + NewLine +
            "            a99.Cheptel AS NUCHEP," + NewLine +
            "            a99.COPOST," + NewLine +
            "            a99.NUDEPA," + NewLine +
            "            a99.NUCOMM," + NewLine +
            "            a99.Adresse AS ADRES1," + NewLine +
            "            a99.Adresse2 AS ADRES2," + NewLine +
            "            NULL AS TYEXPL," + NewLine +
            "            '01/01/1950' AS DCRE," + NewLine +
            "            '01/01/1950' AS DMAJ," + NewLine +
            "            'X'+LEFT(a99.Cheptel,2)+'0' AS COOC," + NewLine +
            "            'X' AS COSI," + NewLine +
            "            '0' AS COSU," + NewLine +
            "            ch.TypExp AS COTYEI" + NewLine +
            "      FROM (SELECT copo.COPOST," + NewLine +
            "                   copo.NUDEPA," + NewLine +
            "                   copo.NUCOMM," + NewLine +
            "                   ad.*" + NewLine +
            "            FROM (SELECT c.COPOST," + NewLine +
            "                        c.NUDEPA," + NewLine +
            "                        c.NUCOMM," + NewLine +
            "                        a.Cheptel AS Chep" + NewLine +
            "                   FROM belterex.ADR a" + NewLine +
            "                   INNER JOIN belterex.RFCOPO c" + NewLine +
            "                   ON (LTRIM(RTRIM(a.Commune)) = LTRIM(RTRIM(c.LIBELO))) AND (a.CPostal = c.COPOST) AND (LEFT(a.Cheptel, 5) = (c.NUDEPA+c.NUCOMM))" + NewLine +
            "                   WHERE (a.Cheptel Not Like '67%')" + NewLine +
            "                  ) AS copo" + NewLine +
            "            INNER JOIN belterex.ADR ad" + NewLine +
            "            ON copo.Chep = ad.Cheptel" + NewLine +
            "           ) AS a99" + NewLine +
            "      INNER JOIN belterex.CHS ch" + NewLine +
            "      ON a99.Cheptel = ch.Cheptel;" + NewLine + NewLine +
            "     /* Chargement de CHEPAC des autres departements à partir de ADR et PCO */" + NewLine +
            "     DELETE FROM belterex.CHEPAC" + NewLine +
            "     WHERE COOC like 'X%';" + NewLine + NewLine +
            "     INSERT INTO belterex.CHEPAC" + NewLine +
            "     SELECT 'FR' AS COPACH," + NewLine +
            "            a.Cheptel AS NUCHEP," + NewLine +
            "            p.MinDtDeb AS DACRCH," + NewLine +
            "            a.TDFin AS DACECH," + NewLine +
            "            '0' AS COSICO," + NewLine +
            "            '01/01/1950' AS DCRE," + NewLine +
            "            '01/01/1950' AS DMAJ," + NewLine +
            "            'X'+LEFT(a.Cheptel,2)+'0' AS COOC," + NewLine +
            "            'X' AS COSI," + NewLine +
            "            '0' AS COSU" + NewLine +
            "     FROM belterex.ADR a" + NewLine +
            "     INNER JOIN (SELECT MIN(TDDebut) AS MinDtDeb, Cheptel" + NewLine +
            "                 FROM belterex.PCO" + NewLine +
            "                 GROUP BY Cheptel) AS p" + NewLine +
            "     ON (a.Cheptel = p.Cheptel)" + NewLine +
            "     WHERE a.Departement<>'67';" + NewLine + NewLine +
            "     /* Chargement de CHESPR des autres departements à partir de PRD */" + NewLine +
            "     DELETE FROM belterex.CHESPR" + NewLine +
            "     WHERE COOC like 'X%';" + NewLine + NewLine +
            "     INSERT INTO belterex.CHESPR" + NewLine +
            "     SELECT p.CpCheptel AS COPACH," + NewLine +
            "            p.Cheptel AS NUCHEP," + NewLine +
            "            p.Espece AS COESPE," + NewLine +
            "            p.TDDebPr AS DADEPR," + NewLine +
            "            p.TDFinPr AS DAFIPR," + NewLine +
            "            '01/01/1950' AS DCRE," + NewLine +
            "            '01/01/1950' AS DMAJ," + NewLine +
            "            'X'+LEFT(p.Cheptel,2)+'0' AS COOC," + NewLine +
            "            'X' AS COSI," + NewLine +
            "            '0' AS COSU" + NewLine +
            "     FROM belterex.PRD p" + NewLine +
            "     WHERE p.Cheptel NOT LIKE '67%';" + NewLine + NewLine +
            "     /* Chargement de CHEPCO des autres departements à partir de ADR et PCO */" + NewLine +
            "     DELETE FROM belterex.CHEPCO" + NewLine +
            "     WHERE COOC like 'X%';" + NewLine + NewLine +
            "     INSERT INTO belterex.CHEPCO" + NewLine +
            "     SELECT 'FR' AS COPACH," + NewLine +
            "            a.Cheptel AS NUCHEP," + NewLine +
            "            p.TDDebut AS DADECO," + NewLine +
            "            SUBSTRING(p.Detenteur,2,10) AS NUDETE," + NewLine +
            "            p.TDFin AS DAFICO," + NewLine +
            "            '1' AS COSICO," + NewLine +
            "            '01/01/1950' AS DCRE," + NewLine +
            "            '01/01/1950' AS DMAJ," + NewLine +
            "            'X'+LEFT(a.Cheptel,2)+'0' AS COOC," + NewLine +
            "            'X' AS COSI," + NewLine +
            "            '0' AS COSU" + NewLine +
            "     FROM belterex.ADR a" + NewLine +
            "     INNER JOIN belterex.PCO p" + NewLine +
            "     ON p.Cheptel = a.Cheptel" + NewLine +
            "     WHERE a.Departement<>'67';" + NewLine + NewLine +
            "     UPDATE c" + NewLine +
            "     SET c.COSICO='0'" + NewLine +
            "     FROM belterex.CHEPCO c" + NewLine +
            "     INNER JOIN (SELECT MAX(cx.DADECO) AS DtMax, NUCHEP" + NewLine +
            "     \t\t\t FROM belterex.CHEPCO cx" + NewLine +
            "                 WHERE cx.NUCHEP NOT LIKE '67%'" + NewLine +
            "                 GROUP BY cx.NUCHEP) AS cM" + NewLine +
            "     ON ((c.NUCHEP=cM.NUCHEP) AND (c.DADECO=cM.DtMax));" + NewLine + NewLine +
            "     /* Chargement de PERSID des autres departements à partir de PCO et RFCOPO */" + NewLine +
            "     DELETE FROM belterex.PERSID" + NewLine +
            "     WHERE COOC like 'X%';" + NewLine + NewLine +
            "     INSERT INTO belterex.PERSID" + NewLine +
            "      SELECT DISTINCT" + NewLine +
            "            SUBSTRING(d99.Detenteur,2,10) AS NUPERS," + NewLine +
            "            d99.Civil AS SICIVI," + NewLine +
            "            d99.COPOST," + NewLine +
            "            d99.NUDEPA," + NewLine +
            "            d99.NUCOMM," + NewLine +
            "            d99.Nom AS NORASO," + NewLine +
            "            NULL AS PRENOM," + NewLine +
            "            d99.Adresse AS ADRES1," + NewLine +
            "            d99.Adresse2 AS ADRES2," + NewLine +
            "            d99.Tel1 AS NUTELE," + NewLine +
            "            '01/01/1950' AS DCRE," + NewLine +
            "            '01/01/1950' AS DMAJ," + NewLine +
            "            'X'+SUBSTRING(d99.Detenteur,2,2)+'0' AS COOC," + NewLine +
            "            'X' AS COSI," + NewLine +
            "            '0' AS COSU," + NewLine +
            "            NULL AS NUSIPE," + NewLine +
            "            'FR' AS COPRED," + NewLine +
            "            d99.Detenteur AS DetenteurBDNI" + NewLine +
            "      FROM (SELECT copo.COPOST," + NewLine +
            "                   copo.NUDEPA," + NewLine +
            "                   copo.NUCOMM," + NewLine +
            "                   pers.DetenteurBDNI AS NuDetConnu," + NewLine +
            "                   d.*" + NewLine +
            "            FROM (SELECT c.COPOST," + NewLine +
            "                        c.NUDEPA," + NewLine +
            "                        c.NUCOMM," + NewLine +
            "                        de.Detenteur AS NuDet" + NewLine +
            "                   FROM belterex.PCO de" + NewLine +
            "                   INNER JOIN belterex.RFCOPO c" + NewLine +
            "                   ON (LTRIM(RTRIM(de.Commune)) = LTRIM(RTRIM(c.LIBELO))) AND (de.CPostal = c.COPOST) AND (LEFT(de.Cheptel, 5) = (c.NUDEPA+c.NUCOMM))" + NewLine +
            "                   WHERE (de.Cheptel Not Like '67%')" + NewLine +
            "                  ) AS copo" + NewLine +
            "            INNER JOIN belterex.PCO d ON copo.NuDet = d.Detenteur" + NewLine +
            "            LEFT JOIN belterex.PERSID pers ON copo.NuDet = pers.DetenteurBDNI" + NewLine +
            "           ) AS d99" + NewLine +
            "       WHERE ((d99.Cheptel not like '67%') AND (d99.NuDetConnu IS NULL));" + NewLine + NewLine +
            "END");

        // Delegates to FillTableSigHors67, so whenever it runs, the whole non-'67' set of five
        // tables is rebuilt, not just one table.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_V_ADR" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Maj Sig Hors 67 */" + NewLine +
            "     EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");

        // Same body as sp_SPTBAF_V_ADR. It rebuilds all five tables through FillTableSigHors67.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_V_CHS" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "  /* Maj Sig Hors 67 */" + NewLine +
            "  EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");

        // Only re-derives Siren and Numagrin on the existing DETENTEUR rows, without reloading
        // them from PCO.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_VS_NUMDET" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Remplissage du Siren/Numagrin de la table belterex.DETENTEUR */" + NewLine +
            "     EXEC belterex.FillDetenteurNumDet;" + NewLine + NewLine +
            "END");

        // Fully rebuilds CONDUITE_CHEPTEL and DETENTEUR from PCO, then runs both worker
        // procedures. The TRUNCATEs come first, so the tables contain only current PCO data.
        // FillDetenteurNumDet must run after DETENTEUR is refilled, because the refill leaves
        // Siren/Numagrin empty.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_VS_PCO" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Vidage des tables */" + NewLine +
            "     TRUNCATE TABLE belterex.CONDUITE_CHEPTEL;" + NewLine +
            "     TRUNCATE TABLE belterex.DETENTEUR;" + NewLine + NewLine +
            "     /* Remplissage belterex.CONDUITE_CHEPTEL */" + NewLine +
            "     INSERT belterex.CONDUITE_CHEPTEL" + NewLine +
            "           (PaysCheptel, NumCheptel," + NewLine +
            "            PaysDetenteur, NumDetenteur," + NewLine +
            "            DtDebut, DtFin," + NewLine +
            "            Departement)" + NewLine +
            "     SELECT Pays, Cheptel," + NewLine +
            "            Pays, Detenteur," + NewLine +
            "            TDDebut, TDFin," + NewLine +
            "            Departement" + NewLine +
            "     FROM belterex.PCO;" + NewLine + NewLine +
            "     /* Remplissage belterex.DETENTEUR */" + NewLine +
            "     INSERT belterex.DETENTEUR" + NewLine +
            "           (PaysDetenteur, NumDetenteur," + NewLine +
            "            Civil, Nom," + NewLine +
            "            Adresse, Adresse2," + NewLine +
            "            CPostal, Commune," + NewLine +
            "            Tel1)" + NewLine +
            "     SELECT Pays, Detenteur," + NewLine +
            "            Civil, Nom," + NewLine +
            "            Adresse, Adresse2," + NewLine +
            "            CPostal, Commune," + NewLine +
            "            Tel1" + NewLine +
            "     FROM belterex.PCO" + NewLine +
            "     GROUP BY Pays, Detenteur," + NewLine +
            "              Civil, Nom," + NewLine +
            "              Adresse, Adresse2," + NewLine +
            "              CPostal, Commune," + NewLine +
            "              Tel1;" + NewLine + NewLine +
            "     UPDATE belterex.DETENTEUR" + NewLine +
            "     SET Tel2=p.Tel2" + NewLine +
            "     FROM belterex.DETENTEUR d INNER JOIN" + NewLine +
            "     (SELECT Pays, Detenteur, Tel2" + NewLine +
            "      FROM belterex.PCO" + NewLine +
            "      WHERE Tel2 IS NOT NULL) as p" + NewLine +
            "     ON ((d.PaysDetenteur=p.Pays) AND (d.NumDetenteur=p.Detenteur));" + NewLine + NewLine +
            "     UPDATE belterex.DETENTEUR" + NewLine +
            "     SET Fax=p.Fax" + NewLine +
            "     FROM belterex.DETENTEUR d INNER JOIN" + NewLine +
            "     (SELECT Pays, Detenteur, Fax" + NewLine +
            "      FROM belterex.PCO" + NewLine +
            "      WHERE Fax IS NOT NULL) as p" + NewLine +
            "     ON ((d.PaysDetenteur=p.Pays) AND (d.NumDetenteur=p.Detenteur));" + NewLine + NewLine +
            "     UPDATE belterex.DETENTEUR" + NewLine +
            "     SET Courriel=p.Courriel" + NewLine +
            "     FROM belterex.DETENTEUR d INNER JOIN" + NewLine +
            "     (SELECT Pays, Detenteur, Courriel" + NewLine +
            "      FROM belterex.PCO" + NewLine +
            "      WHERE Courriel IS NOT NULL) as p" + NewLine +
            "     ON ((d.PaysDetenteur=p.Pays) AND (d.NumDetenteur=p.Detenteur));" + NewLine + NewLine +
            "     /* Remplissage du Siren de la table belterex.DETENTEUR */" + NewLine +
            "     EXEC belterex.FillDetenteurNumDet;" + NewLine + NewLine +
            "     /* Maj Sig Hors 67 */" + NewLine +
            "     EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");

        // Like the other X_ wrappers below, only runs FillTableSigHors67.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_X_CHEPAC" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Maj Sig Hors 67 */" + NewLine +
            "     EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");

        // Runs FillTableSigHors67, which rebuilds CHEPCO together with the other four tables.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_X_CHEPCO" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Maj Sig Hors 67 */" + NewLine +
            "     EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");

        // Runs FillTableSigHors67. CHEPID is rebuilt along with the rest.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_X_CHEPID" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Maj Sig Hors 67 */" + NewLine +
            "     EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");

        // Runs FillTableSigHors67. CHESPR is rebuilt along with the rest.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_X_CHESPR" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Maj Sig Hors 67 */" + NewLine +
            "     EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");

        // Runs FillTableSigHors67. PERSID is rebuilt last inside it, after CHEPCO.
        EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_X_PERSID" + NewLine +
            "AS" + NewLine +
            "BEGIN" + NewLine + NewLine +
            "     /* Maj Sig Hors 67 */" + NewLine +
            "     EXEC belterex.FillTableSigHors67;" + NewLine + NewLine +
            "END");
    }
}
