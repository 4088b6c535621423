/*
 * Rebuilds the belterex.CHS table and loads its rows as one step of the 0003-to-0004 migration.
 * Create_CHS runs nothing itself. It hands each piece of work to an Enqueue method of the
 * BaseSqlServerDapperUpdater base, in this order: the CREATE TABLE statement, five single-column
 * indexes, the table and column descriptions, the insert procedure sp_SPTBCH_V_CHS, and a bulk
 * copy of every belterex.CHS row from the EdeOld database. The procedure is the row-by-row insert
 * path. It replaces null flags with defaults, converts text dates and computes the Gr*, AdhHCP,
 * Categorie and CodeINSEE columns. The bulk copy does not go through it, so copied rows keep those
 * columns exactly as the source stored them.
 */
using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Migration de Lordaren.Belterex.Data.Migrations.RendaTo version 0003.0000.0000 à version 0004.0000.0000.
/// </summary>
internal partial class Migrate0003To0004 : BaseSqlServerDapperUpdater
{
    #region Methods

    #region Instance (Private)

    /// <summary>
    /// Re-création de la table CHS.
    /// </summary>
    private void Create_CHS()
    {
        // Queues the table definition with a clustered primary key on Cheptel alone. Two rows that
        // differ only in CpCheptel therefore cannot coexist. The key uses French_CI_AS, which is
        // case-insensitive, so 'ab123456' and 'AB123456' count as the same key. Because Cheptel is
        // char(8), shorter values are padded with spaces. With IGNORE_DUP_KEY = OFF, a duplicate
        // key makes the whole insert statement fail rather than skipping the row. Every bit column
        // is NOT NULL, which is why the procedure below either defaults each null bit argument to
        // 0 or computes the value itself.
        this.EnqueueWithInfo("CREATE TABLE belterex.CHS (" + Environment.NewLine +
               "  CpCheptel char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
               "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
               "  AdhCCBV bit NOT NULL," + Environment.NewLine +
               "  AdhFil bit NOT NULL," + Environment.NewLine +
               "  AdhCIA bit NOT NULL," + Environment.NewLine +
               "  AdhGDS bit NOT NULL," + Environment.NewLine +
               "  AtelEngr bit NOT NULL," + Environment.NewLine +
               "  ProdComm bit NOT NULL," + Environment.NewLine +
               "  ProdEmb bit NOT NULL," + Environment.NewLine +
               "  GenVia bit NOT NULL," + Environment.NewLine +
               "  GenLai bit NOT NULL," + Environment.NewLine +
               "  ProdRepro bit NOT NULL," + Environment.NewLine +
               "  NaisEngr bit NOT NULL," + Environment.NewLine +
               "  VacLai bit NOT NULL," + Environment.NewLine +
               "  VeauSSMer bit NOT NULL," + Environment.NewLine +
               "  VeauSev bit NOT NULL," + Environment.NewLine +
               "  Upra1 nvarchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  RespIden bit NOT NULL," + Environment.NewLine +
               "  CaprinLai bit NOT NULL," + Environment.NewLine +
               "  CaprinVia bit NOT NULL," + Environment.NewLine +
               "  Chevaux bit NOT NULL," + Environment.NewLine +
               "  AviCuni bit NOT NULL," + Environment.NewLine +
               "  Apicult bit NOT NULL," + Environment.NewLine +
               "  Piscicult bit NOT NULL," + Environment.NewLine +
               "  TDFin date NULL," + Environment.NewLine +
               "  TDCrea date NOT NULL," + Environment.NewLine +
               "  FlagDAB bit NOT NULL," + Environment.NewLine +
               "  Habilit bit NOT NULL," + Environment.NewLine +
               "  AdhCL bit NOT NULL," + Environment.NewLine +
               "  NumComp int NULL," + Environment.NewLine +
               "  OvinLai bit NOT NULL," + Environment.NewLine +
               "  OvinVia bit NOT NULL," + Environment.NewLine +
               "  PorcEngr bit NOT NULL," + Environment.NewLine +
               "  PorcNaisEng bit NOT NULL," + Environment.NewLine +
               "  PorcNais bit NOT NULL," + Environment.NewLine +
               "  VeauBouc bit NOT NULL," + Environment.NewLine +
               "  NaisBrout bit NOT NULL," + Environment.NewLine +
               "  NumVeto varchar(6) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Agenthabit varchar(8) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  AgentVisite varchar(8) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Clerib varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Banque varchar(5) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Guichet varchar(5) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  NoCompte varchar(11) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  DerNumFolEdi int NULL," + Environment.NewLine +
               "  DerNumFolSai int NULL," + Environment.NewLine +
               "  TDaAniLivBov date NULL," + Environment.NewLine +
               "  TDaDerEdiLivBov date NULL," + Environment.NewLine +
               "  CodEdiRecap bit NOT NULL," + Environment.NewLine +
               "  TypeRecap char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
               "  TDaAniListe date NULL," + Environment.NewLine +
               "  TDaDerEdiListe date NULL," + Environment.NewLine +
               "  IndMarq varchar(7) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  LambX varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  LambY varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  LambRef varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  TypExp char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
               "  GrpV varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  MdpNet varchar(15) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  BovPens bit NOT NULL," + Environment.NewLine +
               "  CodeINSEE char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
               "  GrBovins bit NOT NULL," + Environment.NewLine +
               "  GrOvins bit NOT NULL," + Environment.NewLine +
               "  GrCaprins bit NOT NULL," + Environment.NewLine +
               "  GrPorcins bit NOT NULL," + Environment.NewLine +
               "  GrVolailleLapin bit NOT NULL," + Environment.NewLine +
               "  GrPisciculture bit NOT NULL," + Environment.NewLine +
               "  GrApiculture bit NOT NULL," + Environment.NewLine +
               "  GrEquins bit NOT NULL," + Environment.NewLine +
               "  AdhHCP bit NOT NULL," + Environment.NewLine +
               "  Categorie varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  TDContratDet date NULL," + Environment.NewLine +
               "  HabilR2 bit NOT NULL," + Environment.NewLine +
               "  Electro varchar(3) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  TDContratCPB date NULL," + Environment.NewLine +
               "  FabR2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  FabN98 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  TDElectro date NULL," + Environment.NewLine +
               "  Adresse varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Adresse2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Cpostal varchar(5) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Commune varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Tel1 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  Fax varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
               "  CONSTRAINT CHS_pk PRIMARY KEY CLUSTERED (Cheptel)" + Environment.NewLine +
               "    WITH (" + Environment.NewLine +
               "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
               "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
               ")" + Environment.NewLine +
               "ON [PRIMARY]");

        // Indexes CodeINSEE. The procedure never receives this column as an argument and fills it
        // from the first five characters of Cheptel. All five indexes are queued before the bulk
        // copy, so the load has to keep them up to date row by row.
        this.EnqueueCreateIndex("belterex", "CHS", "CHS_idx", "CodeINSEE");
        // A single-column index on a bit column holds only the values 0 and 1. SQL Server may
        // prefer a scan over this index unless one of the two values is rare in the data.
        this.EnqueueCreateIndex("belterex", "CHS", "CHS_idx2", "AdhCCBV");
        // AdhHCP is computed by the procedure, not supplied by callers. For rows it inserts, this
        // index reflects the derived value; for bulk-copied rows, it reflects whatever value the
        // source table held.
        this.EnqueueCreateIndex("belterex", "CHS", "CHS_idx3", "AdhHCP");
        // AdhCL is the second input, with AdhCCBV, to the procedure's AdhHCP and Categorie rules.
        // Both inputs and both derived columns are therefore indexed.
        this.EnqueueCreateIndex("belterex", "CHS", "CHS_idx4", "AdhCL");
        // Categorie is nullable and stays NULL when none of the procedure's four rules match. For
        // example, a row with AdhCL=0, AdhCCBV=0 and no bovine flag set gets NULL, and such rows
        // sit in this index under NULL.
        this.EnqueueCreateIndex("belterex", "CHS", "CHS_idx5", "Categorie");

        // Descriptions are queued after the table and its indexes because they refer to
        // belterex.CHS and its columns by name. Every column name passed below must be one created
        // in the CREATE TABLE text above.
        this.EnqueueAddTableDescription("belterex", "CHS", "Table des données complémentaires d'un cheptel.");
        // CpCheptel is NOT NULL but is not part of the key. The procedure neither defaults nor
        // checks it, so a null @CpCheptel makes the insert fail.
        this.EnqueueAddColumnDescription("belterex", "CHS", "CpCheptel", "Code pays du cheptel.");
        // Cheptel is both the clustered key and the source of CodeINSEE. For Cheptel '12345678'
        // the procedure stores CodeINSEE '12345'. A value of '123' is padded to eight characters
        // by char(8), so LEFT still returns five characters: '123' followed by two spaces.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Cheptel", "Numéro du cheptel.");
        // A null @AdhCCBV is stored as 0. Its value then helps decide AdhHCP and Categorie, so a
        // caller that omits it moves the row toward 'HCP' or 'CPL'.
        this.EnqueueAddColumnDescription("belterex", "CHS", "AdhCCBV", "Adhésion CCBV (0=non, 1=oui).");
        // As with every bit argument that has no computed column, a null here is stored as 0. In
        // stored data, 0 therefore means either no or not supplied.
        this.EnqueueAddColumnDescription("belterex", "CHS", "AdhFil", "Adhésion filiation (0=non, 1=oui).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "AdhCIA", "Adhésion CIA (0=non, 1=oui).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "AdhGDS", "Adhésion GDS (0=non, 1=oui).");
        // AtelEngr is one of thirteen bovine flags. Any one of them set to 1 makes the procedure
        // store GrBovins = 1. The others are ProdComm, ProdEmb, GenVia, GenLai, ProdRepro,
        // NaisEngr, VacLai, NaisBrout, VeauBouc, VeauSev, VeauSSMer and BovPens.
        this.EnqueueAddColumnDescription("belterex", "CHS", "AtelEngr", "Engraisseur (atelier).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "ProdComm", "Commerce.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "ProdEmb", "Embouche (pré).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "GenVia", "Génisses à Viande.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "GenLai", "Génisses laitières.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "ProdRepro", "Reproducteur.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "NaisEngr", "Naisseur engraisseur.");
        // Worked case: a row with only VacLai=1 gets GrBovins=1. If it also has AdhCL=1 and
        // AdhCCBV=0, then AdhHCP is 0 and Categorie is 'CPL'.
        this.EnqueueAddColumnDescription("belterex", "CHS", "VacLai", "Vaches laitières.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "VeauSSMer", "Veau sous la mère.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "VeauSev", "Veaux sevrés.");
        // Upra1 is nullable and is passed through unchanged. Unlike the bit arguments, it gets no
        // default when null.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Upra1", "Race 1 UPRA.");
        // A null @RespIden becomes 0 before insert, which satisfies the column's NOT NULL rule.
        this.EnqueueAddColumnDescription("belterex", "CHS", "RespIden", "Code responsable de l’identification (0=non, 1=oui).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "CaprinLai", "Caprin lait.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "CaprinVia", "Caprin viande.");
        // Chevaux alone drives GrEquins: the procedure sets GrEquins to 1 exactly when Chevaux is
        // 1, and to 0 otherwise.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Chevaux", "Cheveaux");
        // AviCuni alone drives GrVolailleLapin, which is 1 only when AviCuni is 1.
        this.EnqueueAddColumnDescription("belterex", "CHS", "AviCuni", "Aviculture – Cuniliculure");
        // Apicult alone drives GrApiculture, which is 1 only when Apicult is 1.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Apicult", "Apiculture");
        // Piscicult alone drives GrPisciculture, which is 1 only when Piscicult is 1.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Piscicult", "Pisciculture");
        // The procedure takes this date as nvarchar(30) text and converts it with CONVERT style
        // 102, which reads a four-digit year, month and day separated by dots. A null argument
        // stays NULL, which this nullable column accepts.
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDFin", "Date de cessation. (AAAA.MM.JJ).");
        // This date goes through the same style-102 conversion, but the column is NOT NULL. A null
        // argument violates the column rule, and text that is not a valid year.month.day date
        // makes CONVERT raise an error, so either way the insert fails.
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDCrea", "Date de création. (AAAA.MM.JJ).");
        // A null @FlagDAB is stored as 0.
        this.EnqueueAddColumnDescription("belterex", "CHS", "FlagDAB", "Flag DAB (0=non flagué, 1=flagué).");
        // A null @Habilit is stored as 0, so an omitted value reads the same as no.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Habilit", "Code habilitation à poser des 10 chiffres N98/N10 (0=non, 1=oui).");
        // AdhCL with AdhCCBV picks Categorie. AdhCL 1 and AdhCCBV 0 gives 'CPL'; 0 and 1 gives
        // 'CPV'; 1 and 1 gives 'CPLV'. When both are 0, the result is 'HCP' only if GrBovins is 1,
        // and NULL otherwise.
        this.EnqueueAddColumnDescription("belterex", "CHS", "AdhCL", "Adhésion CL (0=non, 1=oui).");
        // NumComp is a nullable int passed through as given; the procedure supplies no default.
        this.EnqueueAddColumnDescription("belterex", "CHS", "NumComp", "Numéro de compostage.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "OvinLai", "Ovin lait.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "OvinVia", "Ovin Viande.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "PorcEngr", "Porcin engraisseur.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "PorcNaisEng", "Porcin naisseur engraisseur.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "PorcNais", "Porcin naisseur.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "VeauBouc", "Veau boucherie.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "NaisBrout", "Broutard.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "NumVeto", "Numéro de vétérinaire.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "Agenthabit", "Numéro de l’agent qui s’occupe du Cheptel.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "AgentVisite", "Numéro de l’agent qui passe dans le Cheptel.");
        // Clerib, Banque, Guichet and NoCompte are stored as separate varchar columns of 2, 5, 5
        // and 11 characters. Each arrives as its own procedure argument.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Clerib", "Clé RIB du compte bancaire.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "Banque", "Code banque.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "Guichet", "Code guichet.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "NoCompte", "Numéro de compte bancaire.");
        // DerNumFolEdi and DerNumFolSai are nullable ints copied straight from the arguments.
        this.EnqueueAddColumnDescription("belterex", "CHS", "DerNumFolEdi", "Dernier numéro de folio édité.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "DerNumFolSai", "Dernier numéro de folio saisi.");
        // This parameter is nvarchar(10), which fits a style-102 value exactly: four year digits,
        // two dots, two month digits and two day digits make 10 characters. The value is then
        // converted to date.
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDaAniLivBov", "Date anniversaire Livre des bovins.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDaDerEdiLivBov", "Date dernière édition livre des bovins.");
        // A null @CodEdiRecap is stored as 0.
        this.EnqueueAddColumnDescription("belterex", "CHS", "CodEdiRecap", "Code édition du récapitulatif (0=non,1=oui).");
        // TypeRecap is a NOT NULL char(1), not a bit. A null argument is replaced by the character
        // '0', so the procedure path never leaves it empty.
        this.EnqueueAddColumnDescription("belterex", "CHS", "TypeRecap", "Type de récapitulatif 1=toutes races confondues, 0=lait puis viande.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDaAniListe", "Date anniversaire Liste.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDaDerEdiListe", "Date dernière édition liste.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "IndMarq", "Identification de marquage (Porcins).");
        // LambX, LambY and LambRef are kept as varchar(10) text with no numeric conversion. Any
        // formatting the caller sends is stored unchanged.
        this.EnqueueAddColumnDescription("belterex", "CHS", "LambX", "Coordonnée Lambert X.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "LambY", "Coordonnée Lambert Y.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "LambRef", "Référence Lambert.");
        // TypExp is NOT NULL char(2) with no default in the procedure, so callers must supply it
        // or the insert fails.
        this.EnqueueAddColumnDescription("belterex", "CHS", "TypExp", "Type d'exploitation BDNI.");
        // Before insert, the procedure turns GrpV values '-0' and '00' into NULL. On that path, no
        // group is therefore stored as NULL, and any other code is kept as sent.
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrpV", "Adhésion au groupement de producteurs (01 APAL, 02 CAPV, 03 CAPVL, 04 GPBM et 05 COPVIAL).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "MdpNet", "Mot de passe Internet.");
        // BovPens counts among the thirteen bovine flags, so BovPens=1 on its own is enough to
        // make GrBovins 1.
        this.EnqueueAddColumnDescription("belterex", "CHS", "BovPens", "Bovin pension.");
        // CodeINSEE is NOT NULL yet has no procedure parameter. The INSERT supplies
        // LEFT(@Cheptel,5) instead, so the column has a value whenever Cheptel does.
        this.EnqueueAddColumnDescription("belterex", "CHS", "CodeINSEE", "Code INSEE de la commune de localisation du cheptel.");
        // The procedure starts GrBovins at 0 and sets it to 1 if any of the thirteen bovine flags
        // is 1. Nulls were already replaced by 0, so the OR chain never sees NULL.
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrBovins", "Bovins (cases à cocher du logiciel GEREMIE).");
        // GrOvins is 1 when OvinLai or OvinVia is 1, and 0 otherwise.
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrOvins", "Ovins (cases à cocher du logiciel GEREMIE).");
        // GrCaprins is 1 when CaprinLai or CaprinVia is 1, and 0 otherwise.
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrCaprins", "Caprins (cases à cocher du logiciel GEREMIE).");
        // GrPorcins is 1 when PorcEngr, PorcNais or PorcNaisEng is 1, and 0 otherwise.
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrPorcins", "Porcins (cases à cocher du logiciel GEREMIE).");
        // GrVolailleLapin mirrors AviCuni; see the AviCuni description above.
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrVolailleLapin", "Volailles et/ou lapins (cases à cocher du logiciel GEREMIE).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrPisciculture", "Pisciculture (cases à cocher du logiciel GEREMIE).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrApiculture", "Apiculture (cases à cocher du logiciel GEREMIE).");
        // GrEquins mirrors Chevaux. These computed values are recalculated only when a row goes
        // through the procedure, not during the bulk copy.
        this.EnqueueAddColumnDescription("belterex", "CHS", "GrEquins", "Equis (cases à cocher du logiciel GEREMIE).");
        // The procedure sets AdhHCP to 1 only when AdhCL=0, AdhCCBV=0 and GrBovins=1. Example:
        // VacLai=1 with neither membership flag gives AdhHCP=1. The same flags with AdhCL=1 give
        // 0, and no bovine flag at all also gives 0.
        this.EnqueueAddColumnDescription("belterex", "CHS", "AdhHCP", "Indique si le cheptel est hors d'un contrôle de performance.");
        // The Categorie rules run in sequence, and their conditions exclude one another, so at
        // most one of them sets a value. Trace: AdhCL=0, AdhCCBV=0, AdhHCP=1 gives 'HCP'. AdhCL=0,
        // AdhCCBV=0, GrBovins=0 gives AdhHCP=0, so no rule matches and Categorie stays NULL. The
        // 'HCP' rule re-tests AdhCL and AdhCCBV, which AdhHCP=1 already implies.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Categorie", "Indique la catégorie du cheptel (HCP, CPL, CPV ou CPLV).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDContratDet", "Date de signature du contrat détenteur.");
        // A null @HabilR2 is stored as 0.
        this.EnqueueAddColumnDescription("belterex", "CHS", "HabilR2", "Code habilitation à poser des R2 (0=non, 1=oui).");
        // Electro holds up to three characters, passed through without checking.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Electro", "Volontaire à la commande de boucles bovines électroniques : ISO, HDX, FDX.");
        // The varchar(10) argument goes through the style-102 conversion to date. A null stays
        // NULL in this nullable column.
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDContratCPB", "[Donnée obsolète] Date de signature du contrat CPB.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "FabR2", "Nom du fabricant proposé par défaut pour les commandes de rebouclage R2.");
        this.EnqueueAddColumnDescription("belterex", "CHS", "FabN98", "Nom du fabricant proposé par défaut pour les commandes de boucles de première identification.");
        // @TDElectro is declared varchar(20) but is still converted with style 102, so only
        // year.month.day text converts. Anything else makes CONVERT raise an error.
        this.EnqueueAddColumnDescription("belterex", "CHS", "TDElectro", "Date d’adhésion aux boucles électroniques.");
        // Adresse, Adresse2, Cpostal, Commune, Tel1 and Fax are nullable text columns copied from
        // the arguments unchanged.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Adresse", "Adresse 1 (site principal).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "Adresse2", "Adresse 2 (site principal).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "Cpostal", "Code postal (site principal).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "Commune", "Libellé de la commune (site principal).");
        this.EnqueueAddColumnDescription("belterex", "CHS", "Tel1", "Numéro de téléphone 1 (site principal).");
        // Fax is the last description queued. The procedure queued next lists its INSERT columns
        // by name, so the order of that list need not follow the column order of the CREATE TABLE
        // statement.
        this.EnqueueAddColumnDescription("belterex", "CHS", "Fax", "Numéro de télécopie (site principal).");
        // SQL Server ne propose pas un choix de l'ordre dans lesquels les tables créées par le script seront créées.
        // Il faut donc créer les tables/indexes d'abord, puis les stored procedures.

        this.EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CHS" + Environment.NewLine +
                "       @CpCheptel char(2)," + Environment.NewLine +
                "       @Cheptel char(8)," + Environment.NewLine +
                "       @AdhCCBV bit," + Environment.NewLine +
                "       @AdhFil bit," + Environment.NewLine +
                "       @AdhCIA bit," + Environment.NewLine +
                "       @AdhGDS bit," + Environment.NewLine +
                "       @AtelEngr bit," + Environment.NewLine +
                "       @ProdComm bit," + Environment.NewLine +
                "       @ProdEmb bit," + Environment.NewLine +
                "       @GenVia bit," + Environment.NewLine +
                "       @GenLai bit," + Environment.NewLine +
                "       @ProdRepro bit," + Environment.NewLine +
                "       @NaisEngr bit," + Environment.NewLine +
                "       @VacLai bit," + Environment.NewLine +
                "       @VeauSSMer bit," + Environment.NewLine +
                "       @VeauSev bit," + Environment.NewLine +
                "       @Upra1 nvarchar(2)," + Environment.NewLine +
                "       @RespIden bit," + Environment.NewLine +
                "       @CaprinLai bit," + Environment.NewLine +
                "       @CaprinVia bit," + Environment.NewLine +
                "       @Chevaux bit," + Environment.NewLine +
                "       @AviCuni bit," + Environment.NewLine +
                "       @Apicult bit," + Environment.NewLine +
                "       @Piscicult bit," + Environment.NewLine +
                "       @TDFin nvarchar(30)," + Environment.NewLine +
                "       @TDCrea nvarchar(30)," + Environment.NewLine +
                "       @FlagDAB bit," + Environment.NewLine +
                "       @Habilit bit," + Environment.NewLine +
                "       @AdhCL bit," + Environment.NewLine +
                "       @NumComp int," + Environment.NewLine +
                "       @OvinLai bit," + Environment.NewLine +
                "       @OvinVia bit," + Environment.NewLine +
                "       @PorcEngr bit," + Environment.NewLine +
                "       @PorcNaisEng bit," + Environment.NewLine +
                "       @PorcNais bit," + Environment.NewLine +
                "       @VeauBouc bit," + Environment.NewLine +
                "       @NaisBrout bit," + Environment.NewLine +
                "       @NumVeto nvarchar(6)," + Environment.NewLine +
                "       @Agenthabit nvarchar(8)," + Environment.NewLine +
                "       @AgentVisite nvarchar(8)," + Environment.NewLine +
                "       @Clerib nvarchar(2)," + Environment.NewLine +
                "       @Banque nvarchar(5)," + Environment.NewLine +
                "       @Guichet nvarchar(5)," + Environment.NewLine +
                "       @NoCompte nvarchar(11)," + Environment.NewLine +
                "       @DerNumFolEdi int," + Environment.NewLine +
                "       @DerNumFolSai int," + Environment.NewLine +
                "       @TDaAniLivBov nvarchar(10)," + Environment.NewLine +
                "       @TDaDerEdiLivBov nvarchar(10)," + Environment.NewLine +
                "       @CodEdiRecap bit," + Environment.NewLine +
                "       @TypeRecap char(1)," + Environment.NewLine +
                "       @TDaAniListe  nvarchar(10)," + Environment.NewLine +
                "       @TDaDerEdiListe nvarchar(10)," + Environment.NewLine +
                "       @IndMarq nvarchar(7)," + Environment.NewLine +
                "       @LambX nvarchar(10)," + Environment.NewLine +
                "       @LambY nvarchar(10)," + Environment.NewLine +
                "       @LambRef nvarchar(10)," + Environment.NewLine +
                "       @TypExp char(2)," + Environment.NewLine +
                "       @GrpV nvarchar(2)," + Environment.NewLine +
                "       @MdpNet nvarchar(15)," + Environment.NewLine +
                "       @BovPens bit," + Environment.NewLine +
                "       @GerBovLait bit," + Environment.NewLine +
                "       @GerBovVian bit," + Environment.NewLine +
                "       @GerBovEngr bit," + Environment.NewLine +
                "       @GerBovRepr bit," + Environment.NewLine +
                "       @GerBovComm bit," + Environment.NewLine +
                "       @GerBovVeauSev bit," + Environment.NewLine +
                "       @GerBovVeauBou bit," + Environment.NewLine +
                "       @GerBovPens bit," + Environment.NewLine +
                "       @GerPorEngr bit," + Environment.NewLine +
                "       @GerPorNais bit," + Environment.NewLine +
                "       @GerCaprin bit," + Environment.NewLine +
                "       @GerOvin bit," + Environment.NewLine +
                "       @GerChevaux bit," + Environment.NewLine +
                "       @GerAviCuni bit," + Environment.NewLine +
                "       @GerApiCult bit," + Environment.NewLine +
                "       @GerPiscicult bit," + Environment.NewLine +
                "       @TDContratDet varchar(10)," + Environment.NewLine +
                "       @HabilR2 bit," + Environment.NewLine +
                "       @Electro varchar(3)," + Environment.NewLine +
                "       @TDContratCPB varchar(10)," + Environment.NewLine +
                "       @FabR2 varchar(20)," + Environment.NewLine +
                "       @FabN98 varchar(20)," + Environment.NewLine +
                "       @TDElectro varchar(20)," + Environment.NewLine +
                "       @Adresse varchar(30)," + Environment.NewLine +
                "       @Adresse2 varchar(30)," + Environment.NewLine +
                "       @Cpostal varchar(5)," + Environment.NewLine +
                "       @Commune varchar(30)," + Environment.NewLine +
                "       @Tel1 varchar(20)," + Environment.NewLine +
                "       @Fax varchar(20)" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "BEGIN" + Environment.NewLine +
                Environment.NewLine +
                "     /* Nettoyage des valeurs 'null' dans les champs de type 'bit' */" + Environment.NewLine +
                Environment.NewLine +
                "     IF (@AdhCCBV IS NULL) SET @AdhCCBV=0;" + Environment.NewLine +
                "     IF (@AdhFil IS NULL) SET @AdhFil=0;" + Environment.NewLine +
                "     IF (@AdhCIA IS NULL) SET @AdhCIA=0;" + Environment.NewLine +
                "     IF (@AdhGDS IS NULL) SET @AdhGDS=0;" + Environment.NewLine +
                "     IF (@AtelEngr IS NULL) SET @AtelEngr=0;" + Environment.NewLine +
                "     IF (@ProdComm IS NULL) SET @ProdComm=0;" + Environment.NewLine +
                "     IF (@ProdEmb IS NULL) SET @ProdEmb=0;" + Environment.NewLine +
                "     IF (@GenVia IS NULL) SET @GenVia=0;" + Environment.NewLine +
                "     IF (@GenLai IS NULL) SET @GenLai=0;" + Environment.NewLine +
                "     IF (@ProdRepro IS NULL) SET @ProdRepro=0;" + Environment.NewLine +
                "     IF (@NaisEngr IS NULL) SET @NaisEngr=0;" + Environment.NewLine +
                "     IF (@VacLai IS NULL) SET @VacLai=0;" + Environment.NewLine +
                "     IF (@VeauSSMer IS NULL) SET @VeauSSMer=0;" + Environment.NewLine +
                "     IF (@VeauSev IS NULL) SET @VeauSev=0;" + Environment.NewLine +
                "     IF (@CaprinLai IS NULL) SET @CaprinLai=0;" + Environment.NewLine +
                "     IF (@CaprinVia IS NULL) SET @CaprinVia=0;" + Environment.NewLine +
                "     IF (@Chevaux IS NULL) SET @Chevaux=0;" + Environment.NewLine +
                "     IF (@AviCuni IS NULL) SET @AviCuni=0;" + Environment.NewLine +
                "     IF (@Apicult IS NULL) SET @Apicult=0;" + Environment.NewLine +
                "     IF (@Piscicult IS NULL) SET @Piscicult=0;" + Environment.NewLine +
                "     IF (@FlagDAB IS NULL) SET @FlagDAB=0;" + Environment.NewLine +
                "     IF (@AdhCL IS NULL) SET @AdhCL=0;" + Environment.NewLine +
                "     IF (@OvinLai IS NULL) SET @OvinLai=0;" + Environment.NewLine +
                "     IF (@OvinVia IS NULL) SET @OvinVia=0;" + Environment.NewLine +
                "     IF (@PorcEngr IS NULL) SET @PorcEngr=0;" + Environment.NewLine +
                "     IF (@PorcNaisEng IS NULL) SET @PorcNaisEng=0;" + Environment.NewLine +
                "     IF (@PorcNais IS NULL) SET @PorcNais=0;" + Environment.NewLine +
                "     IF (@VeauBouc IS NULL) SET @VeauBouc=0;" + Environment.NewLine +
                "     IF (@NaisBrout IS NULL) SET @NaisBrout=0;" + Environment.NewLine +
                "     IF (@CodEdiRecap IS NULL) SET @CodEdiRecap=0;" + Environment.NewLine +
                "     IF (@BovPens IS NULL) SET @BovPens=0;" + Environment.NewLine +
                "     IF (@TypeRecap IS NULL) SET @TypeRecap='0';" + Environment.NewLine +
                "     IF (@RespIden IS NULL) SET @RespIden=0;" + Environment.NewLine +
                "     IF (@Habilit IS NULL) SET @Habilit=0;" + Environment.NewLine +
                "     IF (@HabilR2 IS NULL) SET @HabilR2=0;" + Environment.NewLine +
                "     IF ((@GrpV='-0') OR (@GrpV='00')) SET @GrpV=NULL;" + Environment.NewLine +
                Environment.NewLine +
                "     /* Mise à jour des Champs Calculés sur la table */" + Environment.NewLine +
                Environment.NewLine +
                "	 DECLARE @GrBovins bit; SET @GrBovins=0;" + Environment.NewLine +
                "     IF ((@AtelEngr=1) OR (@ProdComm=1) OR (@ProdEmb=1) OR (@GenVia=1) OR (@GenLai=1) OR (@ProdRepro=1) OR (@NaisEngr=1) OR (@VacLai=1) OR (@NaisBrout=1) OR (@VeauBouc=1) OR (@VeauSev=1) OR (@VeauSSMer=1) OR (@BovPens=1)) SET @GrBovins=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @GrOvins bit; SET @GrOvins=0;" + Environment.NewLine +
                "     IF ((@OvinLai=1) OR (@OvinVia=1)) SET @GrOvins=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @GrCaprins bit; SET @GrCaprins=0;" + Environment.NewLine +
                "     IF ((@CaprinLai=1) OR (@CaprinVia=1)) SET @GrCaprins=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @GrPorcins bit; SET @GrPorcins=0;" + Environment.NewLine +
                "     IF ((@PorcEngr=1) OR (@PorcNais=1) OR (@PorcNaisEng=1)) SET @GrPorcins=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @GrVolailleLapin bit; SET @GrVolailleLapin=0;" + Environment.NewLine +
                "     IF (@AviCuni=1) SET @GrVolailleLapin=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @GrPisciculture bit; SET @GrPisciculture=0;" + Environment.NewLine +
                "     IF (@Piscicult=1) SET @GrPisciculture=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @GrApiculture bit; SET @GrApiculture=0;" + Environment.NewLine +
                "     IF (@Apicult=1) SET @GrApiculture=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @GrEquins bit; SET @GrEquins=0;" + Environment.NewLine +
                "     IF (@Chevaux=1) SET @GrEquins=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @AdhHCP bit; SET @AdhHCP=0;" + Environment.NewLine +
                "     IF ((@AdhCL=0) AND (@AdhCCBV=0) AND (@GrBovins=1)) SET @AdhHCP=1;" + Environment.NewLine +
                Environment.NewLine +
                "     DECLARE @Categorie varchar(4); SET @Categorie=NULL;" + Environment.NewLine +
                "     IF ((@AdhCL=0) AND (@AdhCCBV=0) AND (@AdhHCP=1)) SET @Categorie='HCP';" + Environment.NewLine +
                "     IF ((@AdhCL=1) AND (@AdhCCBV=0) AND (@AdhHCP=0)) SET @Categorie='CPL';" + Environment.NewLine +
                "     IF ((@AdhCL=0) AND (@AdhCCBV=1) AND (@AdhHCP=0)) SET @Categorie='CPV';" + Environment.NewLine +
                "     IF ((@AdhCL=1) AND (@AdhCCBV=1) AND (@AdhHCP=0)) SET @Categorie='CPLV';" + Environment.NewLine +
                Environment.NewLine +
                "     /* Insertion de l'enregistrement dans la table */" + Environment.NewLine +
                Environment.NewLine +
                "     INSERT INTO belterex.CHS" + Environment.NewLine +
                "         (CpCheptel," + Environment.NewLine +
                "          Cheptel," + Environment.NewLine +
                "          AdhCCBV," + Environment.NewLine +
                "          AdhFil," + Environment.NewLine +
                "          AdhCIA," + Environment.NewLine +
                "          AdhGDS," + Environment.NewLine +
                "          AtelEngr," + Environment.NewLine +
                "          ProdComm," + Environment.NewLine +
                "          ProdEmb," + Environment.NewLine +
                "          GenVia," + Environment.NewLine +
                "          GenLai," + Environment.NewLine +
                "          ProdRepro," + Environment.NewLine +
                "          NaisEngr," + Environment.NewLine +
                "          VacLai," + Environment.NewLine +
                "          VeauSSMer," + Environment.NewLine +
                "          VeauSev," + Environment.NewLine +
                "          Upra1," + Environment.NewLine +
                "          RespIden," + Environment.NewLine +
                "          CaprinLai," + Environment.NewLine +
                "          CaprinVia," + Environment.NewLine +
                "          Chevaux," + Environment.NewLine +
                "          AviCuni," + Environment.NewLine +
                "          Apicult," + Environment.NewLine +
                "          Piscicult," + Environment.NewLine +
                "          TDFin," + Environment.NewLine +
                "          TDCrea," + Environment.NewLine +
                "          FlagDAB," + Environment.NewLine +
                "          Habilit," + Environment.NewLine +
                "          AdhCL," + Environment.NewLine +
                "          NumComp," + Environment.NewLine +
                "          OvinLai," + Environment.NewLine +
                "          OvinVia," + Environment.NewLine +
                "          PorcEngr," + Environment.NewLine +
                "          PorcNaisEng," + Environment.NewLine +
                "          PorcNais," + Environment.NewLine +
                "          VeauBouc," + Environment.NewLine +
                "          NaisBrout," + Environment.NewLine +
                "          NumVeto," + Environment.NewLine +
                "          Agenthabit," + Environment.NewLine +
                "          AgentVisite," + Environment.NewLine +
                "          Clerib," + Environment.NewLine +
                "          Banque," + Environment.NewLine +
                "          Guichet," + Environment.NewLine +
                "          NoCompte," + Environment.NewLine +
                "          DerNumFolEdi," + Environment.NewLine +
                "          DerNumFolSai," + Environment.NewLine +
                "          TDaAniLivBov," + Environment.NewLine +
                "          TDaDerEdiLivBov," + Environment.NewLine +
                "          CodEdiRecap," + Environment.NewLine +
                "          TypeRecap," + Environment.NewLine +
                "          TDaAniListe," + Environment.NewLine +
                "          TDaDerEdiListe," + Environment.NewLine +
                "          IndMarq," + Environment.NewLine +
                "          LambX," + Environment.NewLine +
                "          LambY," + Environment.NewLine +
                "          LambRef," + Environment.NewLine +
                "          TypExp," + Environment.NewLine +
                "          GrpV," + Environment.NewLine +
                "          MdpNet," + Environment.NewLine +
                "          BovPens," + Environment.NewLine +
                "          TDContratDet," + Environment.NewLine +
                "          HabilR2," + Environment.NewLine +
                "          Electro," + Environment.NewLine +
                "          TDContratCPB," + Environment.NewLine +
                "          FabR2," + Environment.NewLine +
                "          FabN98," + Environment.NewLine +
                "          TDElectro," + Environment.NewLine +
                "          GrBovins," + Environment.NewLine +
                "          GrOvins," + Environment.NewLine +
                "          GrCaprins," + Environment.NewLine +
                "          GrPorcins," + Environment.NewLine +
                "          GrVolailleLapin," + Environment.NewLine +
                "          GrPisciculture," + Environment.NewLine +
                "          GrApiculture," + Environment.NewLine +
                "          GrEquins," + Environment.NewLine +
                "          AdhHCP," + Environment.NewLine +
                "          Categorie," + Environment.NewLine +
                "          CodeINSEE," + Environment.NewLine +
                "          Adresse," + Environment.NewLine +
                "          Adresse2," + Environment.NewLine +
                "          Cpostal," + Environment.NewLine +
                "          Commune," + Environment.NewLine +
                "          Tel1," + Environment.NewLine +
                "          Fax)" + Environment.NewLine +
                "     VALUES" + Environment.NewLine +
                "         (@CpCheptel," + Environment.NewLine +
                "          @Cheptel," + Environment.NewLine +
                "          @AdhCCBV," + Environment.NewLine +
                "          @AdhFil," + Environment.NewLine +
                "          @AdhCIA," + Environment.NewLine +
                "          @AdhGDS," + Environment.NewLine +
                "          @AtelEngr," + Environment.NewLine +
                "          @ProdComm," + Environment.NewLine +
                "          @ProdEmb," + Environment.NewLine +
                "          @GenVia," + Environment.NewLine +
                "          @GenLai," + Environment.NewLine +
                "          @ProdRepro," + Environment.NewLine +
                "          @NaisEngr," + Environment.NewLine +
                "          @VacLai," + Environment.NewLine +
                "          @VeauSSMer," + Environment.NewLine +
                "          @VeauSev," + Environment.NewLine +
                "          @Upra1," + Environment.NewLine +
                "          @RespIden," + Environment.NewLine +
                "          @CaprinLai," + Environment.NewLine +
                "          @CaprinVia," + Environment.NewLine +
                "          @Chevaux," + Environment.NewLine +
                "          @AviCuni," + Environment.NewLine +
                "          @Apicult," + Environment.NewLine +
                "          @Piscicult," + Environment.NewLine +
                "          CONVERT(date, @TDFin, 102)," + Environment.NewLine +
                "          CONVERT(date, @TDCrea, 102)," + Environment.NewLine +
                "          @FlagDAB," + Environment.NewLine +
                "          @Habilit," + Environment.NewLine +
                "          @AdhCL," + Environment.NewLine +
                "          @NumComp," + Environment.NewLine +
                "          @OvinLai," + Environment.NewLine +
                "          @OvinVia," + Environment.NewLine +
                "          @PorcEngr," + Environment.NewLine +
                "          @PorcNaisEng," + Environment.NewLine +
                "          @PorcNais," + Environment.NewLine +
                "          @VeauBouc," + Environment.NewLine +
                "          @NaisBrout," + Environment.NewLine +
                "          @NumVeto," + Environment.NewLine +
                "          @Agenthabit," + Environment.NewLine +
                "          @AgentVisite," + Environment.NewLine +
                "          @Clerib," + Environment.NewLine +
                "          @Banque," + Environment.NewLine +
                "          @Guichet," + Environment.NewLine +
                "          @NoCompte," + Environment.NewLine +
                "          @DerNumFolEdi," + Environment.NewLine +
                "          @DerNumFolSai," + Environment.NewLine +
                "          CONVERT(date, @TDaAniLivBov, 102)," + Environment.NewLine +
                "          CONVERT(date, @TDaDerEdiLivBov, 102)," + Environment.NewLine +
                "          @CodEdiRecap," + Environment.NewLine +
                "          @TypeRecap," + Environment.NewLine +
                "          CONVERT(date, @TDaAniListe, 102)," + Environment.NewLine +
                "          CONVERT(date, @TDaDerEdiListe, 102)," + Environment.NewLine +
                "          @IndMarq," + Environment.NewLine +
                "          @LambX," + Environment.NewLine +
                "          @LambY," + Environment.NewLine +
                "          @LambRef," + Environment.NewLine +
                "          @TypExp," + Environment.NewLine +
                "          @GrpV," + Environment.NewLine +
                "          @MdpNet," + Environment.NewLine +
                "          @BovPens," + Environment.NewLine +
                "          CONVERT(date, @TDContratDet, 102)," + Environment.NewLine +
                "          @HabilR2," + Environment.NewLine +
                "          @Electro," + Environment.NewLine +
                "          CONVERT(date, @TDContratCPB, 102)," + Environment.NewLine +
                "          @FabR2," + Environment.NewLine +
                "          @FabN98," + Environment.NewLine +
                "          CONVERT(date, @TDElectro, 102)," + Environment.NewLine +
                "          @GrBovins," + Environment.NewLine +
                "          @GrOvins," + Environment.NewLine +
                "          @GrCaprins," + Environment.NewLine +
                "          @GrPorcins," + Environment.NewLine +
                "          @GrVolailleLapin," + Environment.NewLine +
                "          @GrPisciculture," + Environment.NewLine +
                "          @GrApiculture," + Environment.NewLine +
                "          @GrEquins," + Environment.NewLine +
                "          @AdhHCP," + Environment.NewLine +
                "          @Categorie," + Environment.NewLine +
                "          LEFT(@Cheptel,5)," + Environment.NewLine +
                "          @Adresse," + Environment.NewLine +
                "          @Adresse2," + Environment.NewLine +
                "          @Cpostal," + Environment.NewLine +
                "          @Commune," + Environment.NewLine +
                "          @Tel1," + Environment.NewLine +
                "          @Fax);" + Environment.NewLine +
                Environment.NewLine +
                "END");

        // Settings for copying every row of belterex.CHS from the EdeOld database into the new
        // table. The count command gives a total separately from the reader query. SqlBulkCopy
        // sends rows in batches of 500 and raises its rows-copied notification every 1000 rows.
        // With SqlBulkCopyOptions.Default, constraints are not checked and triggers are not fired.
        // SqlBulkCopy matches columns by position unless mappings are added, and SELECT * returns
        // the source columns in the source's order. For SqlBulkCopy, a BulkCopyTimeout of zero
        // means no time limit.
        var queryParams = new SqlServerQueryBulkCopyParams
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CHS;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CHS;",
            DestinationTableName = "belterex.CHS",
            BatchSize = 500,
            NotifyAfter = 1000,
            TimeOut = 0,
            Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
        };
        // Queued last, after the table, its indexes and the procedure. The rows go in directly
        // rather than through sp_SPTBCH_V_CHS, so its null defaults, GrpV cleanup and derived
        // columns are not reapplied. Copied rows keep the source values, and a Cheptel duplicated
        // in the source, even by letter case only, fails on the primary key.
        this.EnqueueBulkCopy(queryParams);
    }

    #endregion Instance (Private)

    #endregion Methods
}
