-- The EdeOld database as it stands: every table that the RendaTo upgrade copies from, with
-- the columns of its new table in the same order, and a few rows in some of them.
CREATE SCHEMA belterex;
GO

CREATE TABLE belterex.ABO_INTERNET (
  Cheptel char(8) NOT NULL, Civil varchar(35) NOT NULL, Adresse varchar(30) NOT NULL,
  Adresse2 varchar(30) NULL, CPostal varchar(5) NOT NULL, Commune varchar(30) NOT NULL,
  Service varchar(50) NOT NULL, TDatDebAbo date NOT NULL, TDatFinAbo date NULL,
  Departement char(2) NOT NULL, Pack varchar(50) NULL, CodeService varchar(10) NOT NULL,
  CodePack varchar(10) NOT NULL
);
INSERT INTO belterex.ABO_INTERNET VALUES ('67001001', 'M. Muller', '3 rue des Vosges', NULL, '67000', 'Strasbourg', 'Pack Eleveur', '2016-05-01', NULL, '67', 'Pack Eleveur', 'SRV01', 'PCK01');
INSERT INTO belterex.ABO_INTERNET VALUES ('68002002', 'Mme Schmitt', '12 route de Colmar', 'Lieu-dit Hof', '68000', 'Colmar', 'Pack Bovins', '2017-01-01', '2018-12-31', '68', 'Pack Bovins', 'SRV02', 'PCK02');

CREATE TABLE belterex.ADR (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, Civil nvarchar(4) NULL,
  Nom nvarchar(30) NULL, Tel1 nvarchar(20) NULL, Tel2 nvarchar(20) NULL, Fax nvarchar(20) NULL,
  Adresse nvarchar(30) NULL, Adresse2 nvarchar(30) NULL, CPostal nvarchar(5) NULL,
  Commune nvarchar(30) NULL, TDFin date NULL, Departement varchar(2) NOT NULL, AdrSpec bit NOT NULL
);

CREATE TABLE belterex.ANONOT (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, CodeAno varchar(25) NOT NULL,
  LibAno varchar(30) NOT NULL, MessAno varchar(255) NULL, CpBovin char(2) NULL,
  Bovin varchar(12) NULL, TDOuv date NOT NULL, TDLim date NOT NULL, TDClo date NULL,
  TDNot date NOT NULL, TypeAno varchar(10) NOT NULL, Folio varchar(3) NULL,
  Compostage varchar(6) NULL, Departement char(2) NOT NULL
);

CREATE TABLE belterex.ASS (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, Civil varchar(4) NULL,
  Nom varchar(30) NOT NULL, Adresse varchar(30) NULL, Adresse2 varchar(30) NULL,
  CPostal char(5) NOT NULL, Commune varchar(30) NOT NULL, Tel1 varchar(20) NULL,
  Tel2 varchar(20) NULL, Fax varchar(20) NULL
);

CREATE TABLE belterex.BOV (
  Race char(2) NULL, DtNaissance date NOT NULL, Nom varchar(10) NULL, CpNaisseur char(2) NULL,
  NumNaisseur varchar(12) NULL, CpMere char(2) NULL, NumMere varchar(12) NULL,
  CpBovin char(2) NOT NULL, NumBovin varchar(12) NOT NULL, NumTravail varchar(4) NULL,
  Sexe char(1) NOT NULL, TypeRacial char(2) NULL, TypeRacialMere char(2) NULL,
  TypeRacialPere char(2) NULL, DatePremVelage date NULL, DernRefGen varchar(20) NULL,
  DernDateRefGen date NULL, DatePremVelageBdni date NULL, TemoinPere varchar(1) NULL,
  CpPere varchar(2) NULL, NumPere varchar(12) NULL
);
INSERT INTO belterex.BOV VALUES ('71', '2015-03-12', 'Belle', 'FR', '6700100101', 'FR', '6700100001', 'FR', '6700100201', '0201', 'F', '71', '71', '71', NULL, NULL, NULL, NULL, NULL, 'FR', '6700100301');
INSERT INTO belterex.BOV VALUES ('56', '2016-04-02', NULL, 'FR', '6700100101', 'FR', '6700100201', 'FR', '6700100202', '0202', 'M', '56', '71', '56', NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO belterex.BOV VALUES ('71', '2017-09-20', 'Dora', 'FR', '6800200101', NULL, NULL, 'FR', '6800200203', '0203', 'F', '71', NULL, NULL, NULL, 'REF2020', '2020-01-15', NULL, 'O', NULL, NULL);

CREATE TABLE belterex.BOVIDE (
  COPAIP char(2) NOT NULL, NUNATI varchar(12) NOT NULL, CORABO char(2) NOT NULL,
  DANACV varchar(1) NULL, CODEST varchar(1) NULL, COORPC varchar(4) NULL, SEXBOV char(1) NOT NULL,
  NOBOVI varchar(10) NULL, DANAIS date NOT NULL, COPCNA varchar(2) NULL, NUCHNA varchar(12) NULL,
  PONAIS smallint NULL, DAPCNA date NULL, PRCHNA varchar(1) NULL, TYRAME varchar(2) NULL,
  TYRAPE varchar(2) NULL, TYRASU varchar(2) NULL, CONAIS varchar(1) NULL, NUTRAV varchar(4) NULL,
  TYPROD varchar(1) NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, COPAMI varchar(2) NULL,
  NUMEIP varchar(12) NULL, COPAPI varchar(2) NULL, NUPEIP varchar(12) NULL, INDITE varchar(1) NULL,
  DatePremVelage date NULL, DernRefGen varchar(20) NULL, DernDateRefGen date NULL
);

CREATE TABLE belterex.CHESPR (
  COPACH char(2) NOT NULL, NUCHEP char(8) NOT NULL, COESPE char(1) NOT NULL, DADEPR date NOT NULL,
  DAFIPR date NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL
);
INSERT INTO belterex.CHESPR VALUES ('FR', '67001001', 'B', '2010-01-01', NULL, '2010-01-02 08:00:00', '2020-06-01 10:30:00', '0067', '1', '0');
INSERT INTO belterex.CHESPR VALUES ('FR', '68002002', 'O', '2012-05-15', '2019-12-31', '2012-05-16 09:00:00', '2020-01-02 11:00:00', '0068', '1', '0');

CREATE TABLE belterex.CHS (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, AdhCCBV bit NOT NULL, AdhFil bit NOT NULL,
  AdhCIA bit NOT NULL, AdhGDS bit NOT NULL, AtelEngr bit NOT NULL, ProdComm bit NOT NULL,
  ProdEmb bit NOT NULL, GenVia bit NOT NULL, GenLai bit NOT NULL, ProdRepro bit NOT NULL,
  NaisEngr bit NOT NULL, VacLai bit NOT NULL, VeauSSMer bit NOT NULL, VeauSev bit NOT NULL,
  Upra1 nvarchar(2) NULL, RespIden bit NOT NULL, CaprinLai bit NOT NULL, CaprinVia bit NOT NULL,
  Chevaux bit NOT NULL, AviCuni bit NOT NULL, Apicult bit NOT NULL, Piscicult bit NOT NULL,
  TDFin date NULL, TDCrea date NOT NULL, FlagDAB bit NOT NULL, Habilit bit NOT NULL,
  AdhCL bit NOT NULL, NumComp int NULL, OvinLai bit NOT NULL, OvinVia bit NOT NULL,
  PorcEngr bit NOT NULL, PorcNaisEng bit NOT NULL, PorcNais bit NOT NULL, VeauBouc bit NOT NULL,
  NaisBrout bit NOT NULL, NumVeto varchar(6) NULL, Agenthabit varchar(8) NULL,
  AgentVisite varchar(8) NULL, Clerib varchar(2) NULL, Banque varchar(5) NULL,
  Guichet varchar(5) NULL, NoCompte varchar(11) NULL, DerNumFolEdi int NULL, DerNumFolSai int NULL,
  TDaAniLivBov date NULL, TDaDerEdiLivBov date NULL, CodEdiRecap bit NOT NULL,
  TypeRecap char(1) NOT NULL, TDaAniListe date NULL, TDaDerEdiListe date NULL,
  IndMarq varchar(7) NULL, LambX varchar(10) NULL, LambY varchar(10) NULL, LambRef varchar(10) NULL,
  TypExp char(2) NOT NULL, GrpV varchar(2) NULL, MdpNet varchar(15) NULL, BovPens bit NOT NULL,
  CodeINSEE char(5) NOT NULL, GrBovins bit NOT NULL, GrOvins bit NOT NULL, GrCaprins bit NOT NULL,
  GrPorcins bit NOT NULL, GrVolailleLapin bit NOT NULL, GrPisciculture bit NOT NULL,
  GrApiculture bit NOT NULL, GrEquins bit NOT NULL, AdhHCP bit NOT NULL, Categorie varchar(4) NULL,
  TDContratDet date NULL, HabilR2 bit NOT NULL, Electro varchar(3) NULL, TDContratCPB date NULL,
  FabR2 varchar(20) NULL, FabN98 varchar(20) NULL, TDElectro date NULL, Adresse varchar(30) NULL,
  Adresse2 varchar(30) NULL, Cpostal varchar(5) NULL, Commune varchar(30) NULL,
  Tel1 varchar(20) NULL, Fax varchar(20) NULL
);

CREATE TABLE belterex.CONDUITE_CHEPTEL (
  PaysCheptel char(2) NOT NULL, NumCheptel char(8) NOT NULL, PaysDetenteur char(2) NOT NULL,
  NumDetenteur varchar(12) NOT NULL, DtDebut date NOT NULL, DtFin date NULL,
  Departement varchar(2) NOT NULL
);

CREATE TABLE belterex.DET (
  Pays char(2) NOT NULL, Cheptel varchar(8) NOT NULL, UniteLait varchar(13) NULL,
  Civil char(4) NULL, Nom varchar(30) NOT NULL, Tel1 varchar(30) NULL, Tel2 varchar(20) NULL,
  Fax varchar(20) NULL, Adresse varchar(30) NULL, Adresse2 varchar(30) NULL,
  CPostal char(5) NOT NULL, Commune varchar(30) NULL, Siren varchar(14) NULL,
  Courriel varchar(50) NULL, Detenteur char(11) NOT NULL, NUPERS char(10) NOT NULL
);

CREATE TABLE belterex.DETENTEUR (
  PaysDetenteur char(2) NOT NULL, NumDetenteur varchar(12) NOT NULL, Civil char(4) NULL,
  Nom varchar(30) NOT NULL, Adresse varchar(30) NULL, Adresse2 varchar(30) NULL,
  CPostal char(5) NOT NULL, Commune varchar(30) NOT NULL, Tel1 varchar(30) NULL,
  Tel2 varchar(20) NULL, Fax varchar(20) NULL, Courriel varchar(50) NULL, Siren varchar(9) NULL,
  Numagrin varchar(9) NULL
);

CREATE TABLE belterex.PCO (
  Pays char(2) NOT NULL, Cheptel char(8) NOT NULL, Civil varchar(4) NULL, Nom varchar(30) NOT NULL,
  Tel1 varchar(30) NULL, Tel2 varchar(20) NULL, Fax varchar(20) NULL, Adresse varchar(30) NULL,
  Adresse2 varchar(30) NULL, CPostal varchar(5) NOT NULL, Commune varchar(30) NOT NULL,
  Courriel varchar(50) NULL, Detenteur varchar(12) NOT NULL, TDDebut date NOT NULL, TDFin date NULL,
  Departement varchar(2) NOT NULL
);

CREATE TABLE belterex.PERSID (
  NUPERS char(10) NOT NULL, SICIVI varchar(4) NULL, COPOST char(5) NOT NULL,
  NUDEPA char(2) NOT NULL, NUCOMM char(3) NOT NULL, NORASO varchar(30) NULL,
  PRENOM varchar(30) NULL, ADRES1 varchar(30) NULL, ADRES2 varchar(30) NULL,
  NUTELE varchar(30) NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, NUSIPE varchar(14) NULL,
  COPRED varchar(2) NULL, DetenteurBDNI varchar(12) NOT NULL
);

CREATE TABLE belterex.PRD (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, Espece char(1) NOT NULL,
  TDDebPr date NOT NULL, TDFinPr date NULL
);

CREATE TABLE belterex.ENT (
  CpEntite char(2) NOT NULL, Entite varchar(12) NOT NULL, Espece char(1) NOT NULL,
  NomEntite varchar(30) NULL, Capacite bigint NULL, Adresse1 varchar(30) NOT NULL,
  Adresse2 varchar(30) NULL, CPostal char(5) NOT NULL, Commune char(5) NOT NULL,
  NomCommune varchar(30) NOT NULL, EspeceElem char(1) NOT NULL, TDDebPrd date NOT NULL,
  TDFinPrd date NULL, CodeFil varchar(4) NULL, ModeElv varchar(1) NULL
);

CREATE TABLE belterex.RAT (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, CpEntite char(2) NOT NULL,
  Entite varchar(12) NOT NULL, Espece char(1) NOT NULL, TDDebRa date NOT NULL, TDFinRa date NULL
);

CREATE TABLE belterex.IND (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, CpIndic char(2) NOT NULL,
  Indic char(6) NOT NULL, TDDebAff date NOT NULL, TDFinAff date NULL
);

CREATE TABLE belterex.NUMDET (
  Pays char(2) NOT NULL, Detenteur varchar(12) NOT NULL, TypeNum char(5) NOT NULL,
  Numero varchar(20) NOT NULL, DateDebut date NOT NULL, DateFin date NULL
);

CREATE TABLE belterex.NUMEXP (
  Pays char(2) NOT NULL, Cheptel char(8) NOT NULL, TypeNum char(5) NOT NULL,
  Numero varchar(20) NOT NULL, DateDebut date NOT NULL, DateFin date NULL
);

CREATE TABLE belterex.RFCOPO (
  COPOST char(5) NOT NULL, NUDEPA char(2) NOT NULL, NUCOMM char(3) NOT NULL,
  LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL, COVALI char(1) NOT NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NULL, DAFIVA date NULL,
  COMMEN varchar(60) NULL
);

CREATE TABLE belterex.CHEPAC (
  COPACH char(2) NOT NULL, NUCHEP char(8) NOT NULL, DACRCH date NOT NULL, DACECH date NULL,
  COSICO char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.CHEPCO (
  COPACH char(2) NOT NULL, NUCHEP char(8) NOT NULL, DADECO date NOT NULL, NUDETE char(10) NOT NULL,
  DAFICO date NULL, COSICO char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.CHEPID (
  COPACH char(2) NOT NULL, NUCHEP char(8) NOT NULL, COPOST char(5) NULL, NUDEPA char(2) NULL,
  NUCOMM char(3) NULL, ADRES1 varchar(30) NULL, ADRES2 varchar(30) NULL, TYEXPL varchar(1) NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL, COTYEI char(2) NOT NULL
);

CREATE TABLE belterex.DAB (
  TypEdit char(1) NOT NULL, CauseEdit char(1) NOT NULL, TDateEdit date NULL,
  CpBovin char(2) NOT NULL, Bovin varchar(12) NOT NULL, CheptelEdit char(8) NOT NULL,
  TdateExtr date NULL, TDateHeureRepBDN datetime2(0) NULL, CodRepBDN varchar(2) NULL,
  TDateRecup date NULL, CauseRecup varchar(1) NULL
);

CREATE TABLE belterex.EDI (
  Cheptel char(8) NOT NULL, TDaEdit datetime2(0) NOT NULL, NbPages smallint NOT NULL,
  TypDoc char(1) NOT NULL, PremFolio smallint NULL, NbBovValid smallint NULL,
  NbBovAValid smallint NULL, TDaDebPer date NULL, TDaFinPer date NULL
);

CREATE TABLE belterex.ENGDEM (
  Mal varchar(25) NOT NULL, CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL,
  Technicien varchar(25) NULL, Dem varchar(25) NOT NULL, Engage bit NOT NULL, TDDate date NOT NULL,
  TDDebut date NOT NULL, TDFin date NULL, Statut varchar(25) NOT NULL, Etat varchar(25) NOT NULL,
  CauseSusp varchar(25) NULL, Typologie varchar(25) NULL, Departement char(2) NOT NULL
);

CREATE TABLE belterex.ENGDEM_HISTO (
  Mal varchar(25) NOT NULL, CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL,
  Technicien varchar(25) NULL, Dem varchar(25) NOT NULL, Engage bit NOT NULL, TDDate date NOT NULL,
  TDDebut date NOT NULL, TDFin date NULL, Statut varchar(25) NOT NULL, Etat varchar(25) NOT NULL,
  CauseSusp varchar(25) NULL, Typologie varchar(25) NULL, Departement char(2) NOT NULL
);

CREATE TABLE belterex.COURRIER (
  RefCou int NOT NULL, TypCou varchar(100) NOT NULL, CpCheptel char(2) NOT NULL,
  Cheptel char(8) NOT NULL, NomDest varchar(35) NOT NULL, NbEnvoi int NOT NULL, TDRappel date NULL,
  TDEdition date NULL, TDOuv date NOT NULL, TDClo date NULL, Departement char(2) NOT NULL
);

CREATE TABLE belterex.CIRA (
  Identifiant varchar(20) NOT NULL, CpAnim char(2) NOT NULL, NuAnim varchar(14) NOT NULL,
  TypNum char(1) NOT NULL, Espece char(1) NOT NULL, Cause char(1) NULL, Mort bit NOT NULL,
  Derogataire bit NOT NULL
);

CREATE TABLE belterex.CIRC (
  Identifiant varchar(20) NOT NULL, TypeExpNot char(2) NOT NULL, CpCheptelNot char(2) NOT NULL,
  CheptelNot varchar(12) NOT NULL, CpNumAgrementNot varchar(2) NULL,
  NumAgrementNot varchar(14) NULL, SirenNot varchar(14) NULL, RefExt varchar(20) NULL,
  TypeCirc char(1) NOT NULL, TDNotif date NOT NULL, ModeNotif char(1) NOT NULL, TDEvt date NOT NULL,
  HeureEvt varchar(8) NULL, NbOvins int NOT NULL, NbCaprins int NOT NULL, NbMorts int NOT NULL,
  CamionVide varchar(1) NULL, Observation varchar(100) NULL, TDEnvoi date NULL,
  Departement char(2) NOT NULL, IdentifiantNumerique int NULL, SemaineNotif char(7) NOT NULL,
  MoisNotif char(7) NOT NULL, DateHeureEvt datetime2(0) NOT NULL, SemaineEvt char(7) NOT NULL,
  MoisEvt char(7) NOT NULL
);

CREATE TABLE belterex.PRECIRC (
  IdentPREMV varchar(20) NOT NULL, Identifiant varchar(20) NOT NULL, IdentCOR varchar(20) NULL,
  NaturePre char(5) NOT NULL, CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL,
  Typexp char(2) NOT NULL, TDEvt date NOT NULL, NBOVIN int NOT NULL, NBCAPR int NOT NULL,
  NBMORT int NOT NULL, NBODER int NOT NULL, NBONDE int NOT NULL, NBCDER int NOT NULL,
  NBCNDE int NOT NULL, CpCheptelDP char(2) NOT NULL, CheptelDP char(8) NOT NULL,
  TypexpDP varchar(2) NULL, TDPre date NOT NULL, TemoinPre tinyint NOT NULL, TDFinPre date NULL,
  NatEchec varchar(6) NULL, Departement char(2) NOT NULL
);

CREATE TABLE belterex.COMOC (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, FicFab varchar(12) NOT NULL,
  TyComm char(1) NOT NULL, SsTyCo char(1) NOT NULL, CpRep varchar(2) NULL, NumRep varchar(12) NULL,
  CpOrig varchar(2) NULL, Quanti int NOT NULL, TDSaisie date NOT NULL, TDValid date NULL,
  LibPdt varchar(50) NOT NULL, CdC varchar(10) NOT NULL, TDExp date NULL, CodCoul char(1) NULL,
  Paire bit NOT NULL, NomFab varchar(30) NULL, TypeCommande char(2) NOT NULL,
  IndicatifFR varchar(6) NULL
);

CREATE TABLE belterex.FOC (
  FicFab varchar(12) NOT NULL, NomFab varchar(30) NOT NULL, CdC char(10) NOT NULL,
  TDDateFic date NOT NULL, TDDateExp date NULL
);

CREATE TABLE belterex.ROC (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, Annee char(4) NOT NULL,
  Categorie char(6) NOT NULL, Effectif smallint NOT NULL, ModeNotif varchar(1) NULL
);

CREATE TABLE belterex.ROCBL (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, Annee char(4) NOT NULL,
  CpBelier char(2) NOT NULL, Belier varchar(14) NOT NULL, TDNotif date NOT NULL,
  ModeNotif char(1) NOT NULL, CORAOV char(3) NOT NULL, COAL1B varchar(3) NULL,
  COAL2B varchar(3) NULL
);

CREATE TABLE belterex.ROCBC (
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, Annee char(4) NOT NULL,
  TyProd char(1) NOT NULL, NbBeli tinyint NOT NULL, EstAuCP bit NOT NULL
);

CREATE TABLE belterex.REPOC (
  FicFab varchar(12) NOT NULL, CpRep char(2) NOT NULL, NumRep varchar(12) NOT NULL,
  CpCheptel char(2) NOT NULL, Cheptel char(8) NOT NULL, TyComm char(1) NOT NULL,
  SsTyCo char(1) NOT NULL, TypRep char(1) NOT NULL, CpOr varchar(2) NULL, CodCoul char(1) NOT NULL,
  CoPaMa char(1) NOT NULL, CodPdt char(6) NOT NULL, LibPdt varchar(50) NOT NULL,
  TypeBoucle char(2) NOT NULL, IndicatifFR varchar(6) NULL
);

CREATE TABLE belterex.RFCDFG (
  COCOFG char(1) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NOT NULL,
  DAFIVA date NULL, COMMEN varchar(60) NOT NULL
);

CREATE TABLE belterex.RFCOFG (
  COFIGE char(1) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NOT NULL,
  DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFEIPG (
  CAENTR char(1) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NOT NULL,
  DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFERNR (
  COCANR char(2) NOT NULL, ACCERT char(1) NOT NULL, LIBELO varchar(30) NOT NULL,
  SOREFE varchar(30) NULL, DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.RFFCEC (
  COCFCE char(2) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL, DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.RFINGC (
  INGECE char(1) NOT NULL, COCEGS char(1) NOT NULL, LIBELO varchar(30) NOT NULL,
  SOREFE varchar(30) NULL, DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.RFORGA (
  COORGA char(4) NOT NULL, NOORGA varchar(30) NOT NULL, COPOST varchar(5) NULL,
  NUDEPA varchar(2) NULL, NUCOMM varchar(3) NULL, ADRES1 varchar(30) NULL, ADRES2 varchar(30) NULL,
  SOREFE varchar(30) NULL, COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL,
  DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFORSI (
  COORGA char(4) NOT NULL, DADELI date NOT NULL, COSIIN char(1) NOT NULL, DEFILI date NULL,
  COSICO char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NOT NULL,
  DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFPADI (
  COPARA char(6) NOT NULL, VAPARA char(1) NOT NULL, LIPARA varchar(30) NOT NULL,
  SOREFE varchar(30) NULL, COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL,
  DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFPAIP (
  COPAIP char(2) NOT NULL, COPAA3 char(3) NOT NULL, COPANU char(3) NOT NULL,
  LIBELO varchar(30) NULL, SOREFE varchar(30) NULL, COVALI char(1) NOT NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NOT NULL, DAFIVA date NULL,
  COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFRACE (
  CORABO char(2) NOT NULL, CORABR char(2) NOT NULL, LIBELO varchar(30) NOT NULL,
  SOREFE varchar(30) NOT NULL, COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL,
  TYRACE char(1) NULL, INRAPU char(1) NULL, DUGEST smallint NULL, DADEVA date NOT NULL,
  DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFREFI (
  COCRFI char(2) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL, DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.RFSICI (
  SICIVI varchar(4) NOT NULL, LIBECO varchar(4) NOT NULL, LIBELO varchar(30) NOT NULL,
  SOREFE varchar(30) NOT NULL, COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL,
  DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFSIPG (
  CASORT char(1) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NOT NULL,
  DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFSITE (
  COSIIN char(1) NOT NULL, LIBELO varchar(30) NOT NULL, ADRES1 varchar(30) NOT NULL,
  ADRES2 varchar(30) NULL, SOREFE varchar(30) NULL, COVALI varchar(1) NOT NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NOT NULL, DAFIVA date NULL,
  COMMEN varchar(60) NULL
);

CREATE TABLE belterex.RFTYEI (
  COTYEI char(2) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  COVALI char(1) NOT NULL, DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.RFTYER (
  TYEVRE char(2) NOT NULL, LIBELO varchar(30) NOT NULL, SOREFE varchar(30) NULL,
  DADEVA date NOT NULL, DAFIVA date NULL, COMMEN varchar(60) NULL, DCRE datetime2(0) NOT NULL,
  DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL
);

CREATE TABLE belterex.RFVADU (
  CODURE char(6) NOT NULL, VALEUR int NOT NULL, TYVALE char(1) NOT NULL, SOREFE varchar(30) NULL,
  COVALI char(1) NOT NULL, DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL,
  COOC char(4) NOT NULL, COSI char(1) NOT NULL, COSU char(1) NOT NULL, DADEVA date NULL,
  DAFIVA date NULL, COMMEN varchar(60) NULL
);

CREATE TABLE belterex.MVT (
  CpBovin char(2) NOT NULL, Bovin varchar(12) NOT NULL, CpCheptel char(2) NOT NULL,
  Cheptel char(8) NOT NULL, Race char(2) NOT NULL, Sexe char(1) NOT NULL, TDNais date NOT NULL,
  TDentree date NOT NULL, FouMvtInt int NULL, FouMvtSor int NULL, TDatMvtSor date NULL,
  TDatMvtInt date NULL, CauseE char(1) NOT NULL, TDsortie date NULL, CauseS varchar(1) NULL,
  NumTrav varchar(4) NULL, TDNotEnt date NULL, TDNotSor date NULL, CoordVend varchar(60) NULL,
  CpVend varchar(2) NULL, NumVend varchar(12) NULL, CoordAch varchar(60) NULL,
  CpAch varchar(2) NULL, NumAch varchar(12) NULL, Delai_Entr int NULL,
  Semaine_SaisiEntr varchar(7) NULL, Mois_SaisiEntr varchar(7) NULL, Delai_Sort int NULL,
  Semaine_SaisiSort varchar(7) NULL, Mois_SaisiSort varchar(7) NULL, Mois_ReelSort varchar(7) NULL,
  Mois_ReelEntr varchar(7) NULL, DtPremVelage date NULL, AgeEntree int NULL, AgeSortie int NULL
);

CREATE TABLE belterex.IPGMOU (
  COPAIP char(2) NOT NULL, NUNATI varchar(12) NOT NULL, DAENCH date NOT NULL,
  COPACH char(2) NOT NULL, CHEIPG char(8) NOT NULL, CAENTR char(1) NULL, DASORT date NULL,
  CASORT char(1) NULL, INNUEN char(1) NULL, INNUSO char(1) NULL, COSICO char(1) NOT NULL,
  DCRE datetime2(0) NOT NULL, DMAJ datetime2(0) NOT NULL, COOC char(4) NOT NULL,
  COSI char(1) NOT NULL, COSU char(1) NOT NULL, DAEICV char(1) NULL, DASICV char(1) NULL,
  COOVEN varchar(60) NULL, COPAVE char(2) NULL, NUCHVE char(12) NULL, COOACH varchar(60) NULL,
  COPAAC char(2) NULL, NUCHAC char(12) NULL
);

CREATE TABLE belterex.OPE (
  CpBovin char(2) NOT NULL, Bovin varchar(12) NOT NULL, CpCheptel char(2) NOT NULL,
  Cheptel varchar(12) NOT NULL, TDMvt date NOT NULL, Folio varchar(10) NOT NULL,
  TDSign date NOT NULL, CauseMvt char(1) NOT NULL, CpChepDep char(2) NOT NULL,
  ChepDep varchar(12) NOT NULL, CpChepArr char(2) NOT NULL, ChepArr varchar(12) NOT NULL,
  LibChep varchar(60) NULL, TypExp char(2) NOT NULL, MarApp varchar(60) NULL,
  MarDes varchar(60) NULL, MarTMort char(1) NULL, MarTDer char(1) NULL, Orig char(1) NOT NULL,
  TDExtr date NULL
);

CREATE TABLE belterex.CMO (
  CodPreta bit NULL, TDaEnvBonCom date NULL, TDaLiv date NULL, TDaSaiBonCom date NOT NULL,
  TDaPreta date NULL, NuComFab int NULL, NuEnt varchar(8) NULL, NuMoe varchar(8) NULL,
  NuCom int NOT NULL, Departement varchar(2) NOT NULL, NbPoint int NULL, NbPinc int NULL
);

CREATE TABLE belterex.COF (
  NuComFab int NOT NULL, TDaLiv date NULL, NuCahCharg varchar(10) NULL, TDaEnvAuFab date NULL,
  Departement varchar(2) NOT NULL
);
INSERT INTO belterex.COF VALUES (1001, '2019-02-01', 'X123456', '2019-01-15', '67');
INSERT INTO belterex.COF VALUES (1002, NULL, 'A12345D8', '2019-03-10', '68');

CREATE TABLE belterex.LCM (
  NuDebTran varchar(12) NULL, NuFinTran varchar(12) NULL, NbCom int NULL,
  TypLigCom char(1) NOT NULL, NuCom int NULL, Departement varchar(2) NOT NULL
);

CREATE TABLE belterex.REFREP (
  CodeFab char(1) NOT NULL, NomFab varchar(30) NOT NULL, TypPdt char(1) NOT NULL,
  RefPdt char(8) NOT NULL, CodeEspece char(1) NOT NULL, DescPdt varchar(50) NOT NULL,
  CodePdtIE varchar(6) NULL, TypRep varchar(1) NULL, TypLecElec varchar(1) NULL,
  CodePdtAcc varchar(3) NULL, FoPaFe varchar(2) NULL, FoPaMa varchar(2) NULL,
  TDDaDeVa date NOT NULL, TDDaFiVa date NULL
);

CREATE TABLE belterex.SKB (
  CodUtil char(1) NULL, TDaUtil date NULL, NuCom int NULL, NuCompRendu int NULL, NuEnt char(8) NULL,
  TypeBou char(1) NULL, Cheptel char(8) NULL, CpBovin varchar(2) NULL, Bovin char(12) NULL,
  NuSerie varchar(8) NULL, NuTrav varchar(4) NULL, CodReb char(1) NULL, TDComm date NULL,
  TDLivr date NULL, TDRetour date NULL, NuComFab varchar(8) NULL, TDAttribution date NULL,
  Departement varchar(2) NOT NULL, CodRetour varchar(1) NULL, Electro varchar(3) NULL,
  CodeFab varchar(1) NULL, CodeEspece varchar(1) NULL, TypPdt varchar(1) NULL,
  RepPdt1 varchar(8) NULL, RepPdt2 varchar(8) NULL, TypeBoucle varchar(3) NULL,
  TypForm1 varchar(2) NULL, TypForm2 varchar(2) NULL
);
INSERT INTO belterex.SKB VALUES ('1', '2019-03-01', 501, 12, 'E6700001', '1', '67001001', 'FR', '670010020100', '000123', '0201', NULL, '2019-01-10', '2019-02-01', NULL, '1001', '2019-02-15', '67', NULL, 'ISO', 'A', 'B', 'R', 'P1', 'P2', 'T1', 'PE', 'PR');
INSERT INTO belterex.SKB VALUES (NULL, NULL, 502, NULL, 'E6800001', '4', '68002002', 'FR', '680020020300', '000124', '0203', 'R', '2019-04-10', NULL, NULL, '1002', NULL, '68', NULL, NULL, 'A', 'B', 'R', 'P1', NULL, 'N1', 'PE', NULL);
INSERT INTO belterex.SKB VALUES ('2', '2019-06-01', 503, 13, 'E6700001', '2', '67001001', 'FR', '670010020101', '000125', '0204', NULL, '2019-05-10', '2019-05-20', '2019-06-10', '1001', '2019-05-25', '67', '2', 'HDX', 'A', 'B', 'R', 'P1', NULL, 'T2', 'PE', NULL);
