/*
 * Fills Word templates through Aspose mail merge from a dictionary of named source objects.
 * Callers first register values (devis data, addresses, date, page count, table column strings)
 * with the Add methods, and must set SDocTplFileInput before processing a template.
 * ProcessTemplateIf then intersects the template's field names with the source names, builds a
 * one-row DataTable from the resolved sources and merges it with a custom field-merging callback,
 * optionally prepending the result to a target document. A static catalog gives the field names
 * available per context; GetDocTemplateNames checks a template against it, and a sample template
 * listing every name can be written to disk. Merged templates are collected in OUTDocList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using PRIDALOR.LIB;
using Aspose.Words;
using Aspose.Words.Reporting;
using Aspose.Words.Tables;
using Aspose.Words.Saving;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using System.Collections;
using Aspose.Words.Drawing;

namespace PRIDALOR.ObroniaPrinting
{
    public partial class DocPartsManager
    {

        #region D5 toolbox D4

        /// <summary>
        /// Merge field names for project, devis, party addresses, totals, recap and condition
        /// columns. Each string must match a MERGEFIELD name in the template exactly, umlauts
        /// included.
        /// </summary>
        public static class D5D4DocTplNames
        {
            public static readonly string SProjektTitel = "Projekt_Titel";
            public static readonly string SProjektNummer = "Projekt_Nummer";
            public static readonly string SDevisTitel = "Devis_Titel";
            public static readonly string SDevisNummer = "Devis_Nummer";
            public static readonly string SAdresseBauherr = "Bauherr";
            public static readonly string SAdresseUnternehmer = "Unternehmer";
            public static readonly string SAdressePlanung = "Planung";
            public static readonly string SAdresseBauleitung = "Bauleitung";
            public static readonly string STotalBrutto = "Total_Brutto";
            public static readonly string STotalNetto = "Total_Netto";
            public static readonly string SDocKapTotal_KapNr = "Rekap_Kap_Nr";
            public static readonly string SDocKapTotal_Titel = "Rekap_Kap_Titel";
            public static readonly string SDocKapTotal_Betrag = "Rekap_Kap_Beträge";
            public static readonly string SKondColSumText_St = "Konditionen_Stufe";
            public static readonly string SKondColSumText_Be = "Konditionen_Bezug";
            public static readonly string SKondColSumText_Art = "Konditionen_Art";
            public static readonly string SKondColSumText_ID = "Konditionen_Id";
            public static readonly string SKondColSumText_KondDesc = "Konditionen_Text";
            public static readonly string SKondColSumText_KondBezugsBetrags = "Konditionen_Bezugsbeträge";
            public static readonly string SKondColSumText_KondProzWerte = "Konditionen_Prozentwerte";
            public static readonly string SKondColSumText_KondKondBetrag = "Konditionen_Beträge";
            public static readonly string SDatum = "Datum";
        } // D5D4DocTplNames

        /// <summary>
        /// Further field names: single-line, country, phone and e-mail variants of the party
        /// addresses, the four serial letter names, three more condition columns, two image names
        /// with their count, and the page count.
        /// </summary>
        public static class D5DocTplNames
        {
            // adresses
            public static readonly string SAdresseBauherrSingleLine = "Bauherr_EineZeile";
            public static readonly string SAdresseBauherr_Land = "Bauherr_Land";
            public static readonly string SAdresseUnternehmer_Land = "Unternehmer_Land";
            public static readonly string SAdressePlanung_Land = "Planung_Land";
            public static readonly string SAdresseBauleitung_Land = "Bauleitung_Land";
            public static readonly string SAdresseBauherr_Tel = "Bauherr_Tel";
            public static readonly string SAdresseUnternehmer_Tel = "Unternehmer_Tel";
            public static readonly string SAdressePlanung_Tel = "Planung_Tel";
            public static readonly string SAdresseBauleitung_Tel = "Bauleitung_Tel";
            public static readonly string SAdresseBauherr_EMail = "Bauherr_EMail";
            public static readonly string SAdresseUnternehmer_EMail = "Unternehmer_EMail";
            public static readonly string SAdressePlanung_EMail = "Planung_EMail";
            public static readonly string SAdresseBauleitung_EMail = "Bauleitung_EMail";

            public static readonly string SSerialAdresse = "SerienAdresse";
            public static readonly string SSerialAdresse_Land = "SerienAdresse_Land";
            public static readonly string SSerialAdresse_Tel = "SerienAdresse_Tel";
            public static readonly string SSerialAdresse_EMail = "SerienAdresse_EMail";

            public static readonly string SKondColSumText_KondFrist = "Konditionen_Frist";
            public static readonly string SKondColSumText_KondBA = "Konditionen_Basis";
            public static readonly string SKondColSumText_KondZwSumme = "Konditionen_ZwSumme";

            public static readonly string SBild01 = "Bild01";
            public static readonly string SBild02 = "Bild02";
            public static readonly int ICountMaxMailMergeImages = 2;

            public static readonly string SNumPages = "Anzahl_Seiten";
        } // D5DocTplNames

        #endregion //#region D5 toolbox D4

        #region File Writing Test Context and Methods


        public static string MyTestDir = @"D:\DATA\PRIDALORTestdaten\Testdaten\DatenAMT\zTestDocs";
        public static string MyTestFileInput = "MailMergeTest01.docx";
        public static string MyTestFileOutput = "MailMergeTest01Out.docx";

        /// <summary>
        /// Selects which name groups GetAllAvailableMailMergeSourceNames returns and which sample
        /// file GenerateDocTplWithAllAvailableFields writes; eALL gives the union of both groups.
        /// </summary>
        public enum MailMergeContext
        {
            eDevisDeckblatt,
            eSerialLetter,
            eALL // Used for texte file generation only
        }

        public enum ePersOrgExtractFormat
        {
            ePostalOnly,
            eTelOnly,
            eEMailOnly
        }

        /// <summary>
        /// Sample template file names written by GenerateDocTplWithAllAvailableFields, one per
        /// context.
        /// </summary>
        public static readonly string SFileNameMusterAllDeckblatt = "zzMusterDeckblattAll.docx";
        public static readonly string SFileNameMusterAllSerial = "zzMusterSerienbriefAll.docx";
        public static readonly string SFileNameMusterAll = "zzMusterAll.docx";

        /// <summary>
        /// Set form of the serial names, used for the serial-print intersections in the field
        /// analysis.
        /// </summary>
        public static HashSet<string> GetSerialPrintFieldNamesSet()
        {
            HashSet<string> setOut = new HashSet<string>(GetSerialPrintFieldNamesList());
            return (setOut);
        } // GetSerialPrintFieldNamesSet

        /// <summary>
        /// Returns a new list on each call, so callers may change it freely. These four names are
        /// also the entries ConvertAdressStringListToSourceObjList fills for each record.
        /// </summary>
        public static List<string> GetSerialPrintFieldNamesList()
        {
            List<string> ifNamesList = new List<string>()
                {
                    D5DocTplNames.SSerialAdresse,
                    D5DocTplNames.SSerialAdresse_Land,
                    D5DocTplNames.SSerialAdresse_Tel,
                    D5DocTplNames.SSerialAdresse_EMail
                };
            return (ifNamesList);
        } // GetSerialPrintFieldNamesList

        #endregion //#region File Writing Test Context and Methods


        /// <summary>
        /// ProcessTemplateIf and ProcessTemplateToSerialLetterIf append each merged template here;
        /// nothing in this class removes entries.
        /// </summary>
        public List<Aspose.Words.Document> OUTDocList = new List<Aspose.Words.Document>();
        /// <summary>
        /// Central source store keyed by data name. Every Add method writes here, and the field
        /// analysis and row generation read it. It persists across calls, so sources from an
        /// earlier run stay unless they are overwritten or removed.
        /// </summary>
        private readonly Dictionary<string, D5MMSrcObjBase> d_dictMMSrcObjs = new Dictionary<string, D5MMSrcObjBase>();
        /// <summary>
        /// Image sources by name, read by GenerateSrcImageNamesArray.
        /// </summary>
        private readonly Dictionary<string, object> d_dictMMSrcImageObjs = new Dictionary<string, object>();

        private string d_sDocTplFileInput = "";
        /// <summary>
        /// Path of the template to process. The template methods read it at call time, so it must
        /// be set before they run; it starts empty.
        /// </summary>
        public string SDocTplFileInput
        {
            get { return d_sDocTplFileInput; }
            set
            {
                d_sDocTplFileInput = value;
            }
        } // SDocTplFileInput

        /// <summary>
        /// The license is set once when the type is first used, and again by every instance
        /// constructor.
        /// </summary>
        static DocPartsManager()
        {
            SetAsposeLic();
        } // static DocPartsManager

        public DocPartsManager()
        {
            // new global license
            SetAsposeLic();
        } // DocPartsManager

        /// <summary>
        /// Applies the Aspose.Words license from the named license file; Aspose keeps this setting
        /// for the whole process.
        /// </summary>
        private static void SetAsposeLic()
        {
            Aspose.Words.License lic = new Aspose.Words.License();
            lic.SetLicense("PRIDALORLib8.lic");
        } // SetAsposeLic

        // Adds all available D5-specific source objects
        // Handles adding twins
        public void ExtractMailMergeSourceObjsFrom(LANLAVIK.NPKDevis d5Devis)
        {
            //
            // Project
            //
            if (d5Devis.Projekt != null)
            {
                // Every add here uses overwrite false, so a value already registered under the
                // same name, for instance by an earlier call, is kept and this one is dropped.
                AddMailMergeSourceObj(D5D4DocTplNames.SProjektNummer, d5Devis.Projekt.Name, false);
                AddMailMergeSourceObj(D5D4DocTplNames.SProjektTitel, d5Devis.Projekt.Bezeichnung, false);
            } // if
            //
            // Devis
            //
            if (d5Devis.Ausschreibung != null)
            {
                AddMailMergeSourceObj(D5D4DocTplNames.SDevisNummer, d5Devis.Ausschreibung.DokumentId, false);
                AddMailMergeSourceObj(D5D4DocTplNames.SDevisTitel, d5Devis.Ausschreibung.Name, false);
            } // if

            //
            // PersonOrganisationen
            //
            if (d5Devis.Ausschreibung != null)
            {
                // One converter serves all parties. Each party gets a multi-line postal block
                // (Bauherr also a single-line one), plus single-line sources for country, first
                // phone and first e-mail.
                PersOrgConverter persOrgConv = new PersOrgConverter();
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseBauherrSingleLine, d5Devis.Ausschreibung.Bauherr, persOrgConv, PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.ePostal);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eMultiLine, D5D4DocTplNames.SAdresseBauherr, d5Devis.Ausschreibung.Bauherr, persOrgConv, PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.ePostal);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eMultiLine, D5D4DocTplNames.SAdresseUnternehmer, d5Devis.Ausschreibung.Anbieter, persOrgConv, PersOrgConverter.eUsage.eAnbieter, PersOrgConverter.eExtractFmt.ePostal);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eMultiLine, D5D4DocTplNames.SAdressePlanung, d5Devis.Ausschreibung.Planung, persOrgConv, PersOrgConverter.eUsage.ePlanung, PersOrgConverter.eExtractFmt.ePostal);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eMultiLine, D5D4DocTplNames.SAdresseBauleitung, d5Devis.Ausschreibung.Bauleitung, persOrgConv, PersOrgConverter.eUsage.eBauleitung, PersOrgConverter.eExtractFmt.ePostal);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseBauherr_Land, d5Devis.Ausschreibung.Bauherr, persOrgConv, PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.eLand);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseUnternehmer_Land, d5Devis.Ausschreibung.Anbieter, persOrgConv, PersOrgConverter.eUsage.eAnbieter, PersOrgConverter.eExtractFmt.eLand);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdressePlanung_Land, d5Devis.Ausschreibung.Planung, persOrgConv, PersOrgConverter.eUsage.ePlanung, PersOrgConverter.eExtractFmt.eLand);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseBauleitung_Land, d5Devis.Ausschreibung.Bauleitung, persOrgConv, PersOrgConverter.eUsage.eBauleitung, PersOrgConverter.eExtractFmt.eLand);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseBauherr_Tel, d5Devis.Ausschreibung.Bauherr, persOrgConv, PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.eTel1);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseUnternehmer_Tel, d5Devis.Ausschreibung.Anbieter, persOrgConv, PersOrgConverter.eUsage.eAnbieter, PersOrgConverter.eExtractFmt.eTel1);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdressePlanung_Tel, d5Devis.Ausschreibung.Planung, persOrgConv, PersOrgConverter.eUsage.ePlanung, PersOrgConverter.eExtractFmt.eTel1);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseBauleitung_Tel, d5Devis.Ausschreibung.Bauleitung, persOrgConv, PersOrgConverter.eUsage.eBauleitung, PersOrgConverter.eExtractFmt.eTel1);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseBauherr_EMail, d5Devis.Ausschreibung.Bauherr, persOrgConv, PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.eEMail1);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseUnternehmer_EMail, d5Devis.Ausschreibung.Anbieter, persOrgConv, PersOrgConverter.eUsage.eAnbieter, PersOrgConverter.eExtractFmt.eEMail1);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdressePlanung_EMail, d5Devis.Ausschreibung.Planung, persOrgConv, PersOrgConverter.eUsage.ePlanung, PersOrgConverter.eExtractFmt.eEMail1);
                AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt.eSingleLine, D5DocTplNames.SAdresseBauleitung_EMail, d5Devis.Ausschreibung.Bauleitung, persOrgConv, PersOrgConverter.eUsage.eBauleitung, PersOrgConverter.eExtractFmt.eEMail1);
            } // if
        } // ExtractMailMergeSourceObjsFrom

        // Adds several fields as one string-type source
        private void AddStringListMailMergeSourceObjFor(PersOrgConverter.eLinesFmt eLnsFmt, string sDocTplName, LANLAVIK.PersonOrganisation po, PersOrgConverter persOrgConv, PersOrgConverter.eUsage poRole, PersOrgConverter.eExtractFmt eExFmt)
        {
            // The lines come from the converter for the given role and extract format. Single-line
            // format keeps only the first line (null if there is none); multi-line format
            // registers the whole list as a string-list source. Existing names are not replaced.
            List<string> sLns = ExtractPersonAddress(po, poRole, eExFmt, eLnsFmt, persOrgConv);
            AddEmptyStringMarkerIfEmpty(sLns);
            switch (eLnsFmt)
            {
                case PersOrgConverter.eLinesFmt.eSingleLine:
                    AddMailMergeSourceObj(sDocTplName, sLns.FirstOrDefault(), false);
                    break;
                case PersOrgConverter.eLinesFmt.eMultiLine:
                    AddMailMergeSourceObj(sDocTplName, sLns, false);
                    break;
            }
        } // AddStringListMailMergeSourceObjFor

        private void AddEmptyStringMarkerIfEmpty(List<string> sLns)
        {
        } // AddEmptyStringMarkerIfEmpty

        /// <summary>
        /// Returns the converter's output list for the given party, role and formats.
        /// </summary>
        private List<string> ExtractPersonAddress(LANLAVIK.PersonOrganisation po, PersOrgConverter.eUsage eUsg, PersOrgConverter.eExtractFmt eExFmt, PersOrgConverter.eLinesFmt eLnFmt, PersOrgConverter persOrgConv)
        {
            List<string> tmpLines;
            persOrgConv.PersOrg2DocLines(eUsg, eExFmt, eLnFmt, po, out tmpLines);
            return tmpLines;
        } // ExtractPersonAddress

        #region D5 Global MailMerge Functions and Algos

        /// <summary>
        /// Removes the name if present; an absent name is ignored.
        /// </summary>
        private void RemoveMailMergeSourceObj(string sDataName)
        {
            if (d_dictMMSrcObjs.Keys.Contains(sDataName))
            {
                d_dictMMSrcObjs.Remove(sDataName);
            } // if
        } // RemoveMailMergeSourceObj

        /// <summary>
        /// Every Add overload follows one rule: with overwrite, the old entry is removed first, and
        /// then a new wrapper is stored only if the name is free. The result is the new wrapper, or
        /// null when the name was taken and overwrite was false. Example: Datum added with value A,
        /// then again with B and overwrite false, keeps A and returns null.
        /// </summary>
        public D5MMObjString AddMailMergeSourceObj(string sDataName, string sStringVal, bool overwrite)
        {
            D5MMObjString dataWrapper = null;
            if (overwrite)
            {
                RemoveMailMergeSourceObj(sDataName);
            } // if

            if (!d_dictMMSrcObjs.Keys.Contains(sDataName))
            {
                dataWrapper = new D5MMObjString(sDataName, sStringVal);
                d_dictMMSrcObjs[sDataName] = dataWrapper;
            } // if
            return (dataWrapper);
        } // AddMailMergeSourceObj

        /// <summary>
        /// String-list variant, used for multi-line blocks such as postal addresses.
        /// </summary>
        public D5MMObjStringList AddMailMergeSourceObj(string sDataName, List<string> sList, bool overwrite)
        {
            D5MMObjStringList dataWrapper = null;
            if (overwrite)
            {
                RemoveMailMergeSourceObj(sDataName);
            } // if

            if (!d_dictMMSrcObjs.Keys.Contains(sDataName))
            {
                dataWrapper = new D5MMObjStringList(sDataName, sList);
                d_dictMMSrcObjs[sDataName] = dataWrapper;
            } // if

            return (dataWrapper);
        } // AddMailMergeSourceObj

        /// <summary>
        /// Variant that wraps a list of name/value pairs in a string-list source.
        /// </summary>
        public D5MMObjStringList AddMailMergeSourceObj(string sDataName, List<KeyValuePair<string, string>> sNamedList, bool overwrite)
        {
            D5MMObjStringList dataWrapper = null;
            if (overwrite)
            {
                RemoveMailMergeSourceObj(sDataName);
            } // if

            if (!d_dictMMSrcObjs.Keys.Contains(sDataName))
            {
                dataWrapper = new D5MMObjStringList(sDataName, sNamedList);
                d_dictMMSrcObjs[sDataName] = dataWrapper;
            } // if

            return (dataWrapper);
        } // AddMailMergeSourceObj

        /// <summary>
        /// Variant that stores a document node as source.
        /// </summary>
        public D5MMObjDocNode AddMailMergeSourceObj(string sDataName, Aspose.Words.Node docNode, bool overwrite)
        {
            D5MMObjDocNode dataWrapper = null;
            if (overwrite)
            {
                RemoveMailMergeSourceObj(sDataName);
            } // if

            if (!d_dictMMSrcObjs.Keys.Contains(sDataName))
            {
                dataWrapper = new D5MMObjDocNode(sDataName, docNode);
                d_dictMMSrcObjs[sDataName] = dataWrapper;
            } // if

            return (dataWrapper);
        } // AddMailMergeSourceObj


        /// <summary>
        /// Registers the page count field with an empty string as its value, under the fixed name
        /// from D5DocTplNames.
        /// </summary>
        public D5MMObjNumPages AddMailMergeNumPagesSourceObj(bool overwrite)
        {
            string sNumPagesMMTagName = D5DocTplNames.SNumPages;
            D5MMObjNumPages dataWrapper = null;
            if (overwrite)
            {
                RemoveMailMergeSourceObj(sNumPagesMMTagName);
            } // if
            if (!d_dictMMSrcObjs.Keys.Contains(sNumPagesMMTagName))
            {
                dataWrapper = new D5MMObjNumPages(sNumPagesMMTagName,"");
                d_dictMMSrcObjs[sNumPagesMMTagName] = dataWrapper;
            } // if
            return (dataWrapper);
        } // AddMailMergeNumPagesSourceObj

        /// <summary>
        /// Registers today's date in the current culture's short date pattern, so the text depends
        /// on the machine's regional settings.
        /// </summary>
        public D5MMObjString AddTagesDatumSourceObj(bool overwrite)
        {
            string sDateMMTagName = D5D4DocTplNames.SDatum;
            DateTime theTime = System.DateTime.Today;
            string sDateS = theTime.ToShortDateString();

            D5MMObjString newObj = AddMailMergeSourceObj(sDateMMTagName, sDateS, overwrite);
            return (newObj);
        } // AddTagesDatumSourceObj

        public void AddDocTotalTableSourceObj(Table tabTotal, bool overwrite, Row rowHd, List<Row> rowsMegls, List<Row> rowsAsmz, List<Row> rowsTotale, List<DocPrint.TotalPrintBlock.SubTotalData> subDataList, Row rowBrutto)
        {
        }// AddDocTotalTableSourceObj

        /// <summary>
        /// Stores a prepared source object under its SDataName. Returns true if it was stored,
        /// false if the name was taken and overwrite was false.
        /// </summary>
        public bool AddMailMergeSourceObj(D5MMSrcObjBase mmObj, bool overwrite)
        {
            if (overwrite)
            {
                RemoveMailMergeSourceObj(mmObj.SDataName);
            } // if

            if (!d_dictMMSrcObjs.Keys.Contains(mmObj.SDataName))
            {
                d_dictMMSrcObjs[mmObj.SDataName] = mmObj;
                return (true);
            } // if
            return (false);
        } // AddMailMergeSourceObj

        #endregion
        #region AdditionalDocManips Special stuff : ProcessTemplateIf, PrependProcessedTemplate, GenerateSrcDataTable, AnalyseFieldNames, GenerateSrcDataRow, GenerateSrcImageNamesArray, OpenDoc

        /// <summary>
        /// Merges the current source dictionary into the template at SDocTplFileInput. The steps
        /// run in order: register table column strings, page count and date; analyse field names;
        /// adjust margins; merge; prepend to forTrgDoc if the options ask for it; then fix page
        /// count fields. Returns the merged template wrapped for printing, or null when the
        /// template is skipped, cannot be opened, or unknown names cause an abort.
        /// </summary>
        public PRIDALOR.ObroniaPrinting.DocGen.ObroniaGenDoc ProcessTemplateIf(PRIDALOR.ObroniaPrinting.Devis.DocGen.GenDocUserPrintOptions.DeckblattOptions opts, int manualDocPagesCount, Aspose.Words.Document forTrgDoc, out PRIDALOR.ObroniaPrinting.Devis.DocGen.DocTemplateResult docTplResult)
        {
            PRIDALOR.ObroniaPrinting.DocGen.PrintConfig pcfg = new PRIDALOR.ObroniaPrinting.DocGen.PrintConfig();
            PRIDALOR.ObroniaPrinting.DocGen.ObroniaGenDoc docGen = null;
            docTplResult = null;

            string sDocTplFilePath = this.SDocTplFileInput;            
            bool bDocTplFileExists = System.IO.File.Exists(sDocTplFilePath);
            // The template is skipped when the options do not ask for it, or when they do but the
            // file is missing; only the second case warns the user. Both cases return null with
            // docTplResult null.
            bool bPrintDefault = (!opts.ApplyDocTpl) || ((opts.ApplyDocTpl) && (!bDocTplFileExists));
            bool bBecauseOfMissingTplFile = (opts.ApplyDocTpl) && (!bDocTplFileExists);

            if (bPrintDefault)
            {
                if (bBecauseOfMissingTplFile)
                {
                    string sMsg = "";
                    if (!string.IsNullOrEmpty(this.SDocTplFileInput))
                    {
                        sMsg = string.Format("Die Vorlagendatei\n\n\"{0}\"\n\nexistiert nicht (mehr).", SDocTplFileInput);
                    }
                    else
                    {
                        sMsg = "Es wurde kein Vorlagenfile definiert (leerer Text statt Filename).";
                    }
                    System.Windows.MessageBox.Show(sMsg, "PRIDALOR - Unerwarteter Fehler beim Oeffnen einer Vorlage", MessageBoxButton.OK, MessageBoxImage.Warning);
                } // if

                return (docGen);
            } // if

            Aspose.Words.Document docTpl = OpenDoc(sDocTplFilePath);
            if (docTpl != null)
            {
                //
                // Genuine process into forTrgDoc
                //
                string[] fldNmsArr = docTpl.MailMerge.GetFieldNames();
                // The column strings from both accumulated tables are registered before the
                // analysis, so recap and condition fields in the template count as resolved.
                MappedDataFieldCollection dfc = docTpl.MailMerge.MappedDataFields;
                //
                // Automatically added sources for GenerateSrcDataTable
                //
                AutoAddDocKapTotalTableDetailSourceObj(); // relates to the d_srcTabDocKapTotal column item iteration
                AutoAddKondTableDetailSourceObj(); // relates to the d_srcTabKondData column item iteration

                // Page count and date are refreshed with overwrite on every run, so values from an
                // earlier run are replaced.
                AddMailMergeNumPagesSourceObj(true);
                AddTagesDatumSourceObj(true);
                DataTable src = GenerateSrcDataTable(fldNmsArr, dfc, out docTplResult);
                //
                // Margin alignment to new doc
                //
                if (forTrgDoc != null)
                {
                    // Only the left and right margins of the first section are taken from the
                    // target document.
                    if (opts.adjustPgMargRL)
                    {
                        AdjustPageMargin(docTpl, forTrgDoc);
                    } // if
                } // if
                //
                if (src == null)
                {
                    // No template field matches a source: the template is returned unmerged, and
                    // prepended if requested. It is not added to OUTDocList, and the abort check
                    // does not apply.
                    if (forTrgDoc != null)
                    {
                        if (opts.prependToTrgDoc)
                        {
                            PrependProcessedTemplate(docTpl, forTrgDoc);
                        } // if
                    } // if
                    docGen = new PRIDALOR.ObroniaPrinting.DocGen.ObroniaGenDoc(docTpl);
                    docGen.DocPrintName = System.IO.Path.GetFileNameWithoutExtension(sDocTplFilePath);
                    return (docGen);
                }
                // if
                if ((docTplResult.d_setTplNmsNotInSrc == null) || ((docTplResult.d_setTplNmsNotInSrc.Count == 0)) || (!opts.abortOnUnknownDocTplNames))
                {
                    // Merging runs unless unknown template names exist and the options ask to
                    // abort; in the abort case null is returned although docTplResult is filled.
                    docTpl.MailMerge.CleanupOptions = MailMergeCleanupOptions.None;
                    D5MMFieldMergeHandler dFieldMergeHandler = new D5MMFieldMergeHandler();
                    // A positive manual page count is handed to the callback; zero or less leaves
                    // the callback's own value.
                    if (manualDocPagesCount >= 1)
                    {
                        dFieldMergeHandler.d_manualNumPages = manualDocPagesCount;
                    } // if
                    docTpl.MailMerge.FieldMergingCallback = dFieldMergeHandler;
                    //
                    // Fill Data
                    //
                    docTpl.MailMerge.Execute(src);

                    this.OUTDocList.Add(docTpl);
                    if (forTrgDoc != null)
                    {
                        if (opts.prependToTrgDoc)
                        {
                            PrependProcessedTemplate(docTpl, forTrgDoc);
                        } // if                    
                    } // if
                    // The page count fields that the callback collected during the merge are
                    // handed to ModifySectionPagesCount on the template after it has been
                    // prepended.
                    docGen = new PRIDALOR.ObroniaPrinting.DocGen.ObroniaGenDoc(docTpl);
                    docGen.DocPrintName = System.IO.Path.GetFileNameWithoutExtension(sDocTplFilePath);
                    //
                    // Fix Page numbering
                    // 
                    PRIDALOR.ObroniaPrinting.DocPrint.ATools.ModifySectionPagesCount(docTpl, dFieldMergeHandler.d_numPagesFldList,false,false);
                } // if
            } // if
            return (docGen);
        } // ProcessTemplateIf

        /// <summary>
        /// Does nothing if either document is null. Other page setup values, and all later
        /// sections, keep the template's own settings.
        /// </summary>
        private void AdjustPageMargin(Aspose.Words.Document docTpl, Aspose.Words.Document masterDoc)
        {
            if ((docTpl != null) && (masterDoc != null))
            {
                docTpl.FirstSection.PageSetup.LeftMargin = masterDoc.FirstSection.PageSetup.LeftMargin;
                docTpl.FirstSection.PageSetup.RightMargin = masterDoc.FirstSection.PageSetup.RightMargin;
            } // if
        } // AdjustPageMargin

        //
        // Function assumption: Document Kopf/Fuss are always and only part of the 1st section.
        //
        public void PrependProcessedTemplate(Aspose.Words.Document prefaceDoc, Aspose.Words.Document aDoc)
        {
            // Source formatting is kept so that the prepended pages look like the merged template.
            PrependDoc(prefaceDoc, ImportFormatMode.KeepSourceFormatting, aDoc);
        }

        /// <summary>
        /// Inserts imported copies of all preDoc sections at the front of aDoc, in their original
        /// order, and then refreshes aDoc's layout; preDoc itself is only read.
        /// </summary>
        private void PrependDoc(Aspose.Words.Document preDoc, ImportFormatMode impFmt, Aspose.Words.Document aDoc)
        {
            int iInitSectsCount = -1;
            iInitSectsCount = preDoc.PageCount;
            //
            // No restart of page numbering
            //
            PageSetup pg = aDoc.Sections[0].PageSetup;
            if (pg != null)
            {
                // Set on aDoc's first section before anything is prepended, so its numbering
                // continues after the preface instead of starting again.
                pg.RestartPageNumbering = false;
            } // if
            //
            // original preDoc remains unchanged. Therefore we can iterate pure
            //
            ArrayList nodes = new ArrayList(preDoc.Sections.ToArray());
            // The sections are reversed because each PrependChild puts its node first: preface
            // sections A and B are prepended as B and then A, giving A, B, then the original
            // content.
            nodes.Reverse();
            foreach (Section sect in nodes)
            {
                Node node = aDoc.ImportNode(sect, true, impFmt);
                aDoc.PrependChild(node);
            } // foreach
            // Rebuilds the layout so that page counts and page number fields reflect the new
            // content.
            aDoc.UpdatePageLayout();

            if (iInitSectsCount != -1)
            {
                PRIDALOR.ObroniaPrinting.DocPrint.ATools.GetPageNumFieldNodes(aDoc);
                int iPageCount = aDoc.PageCount;
            } // if
        }// PrependDoc

        /// <summary>
        /// Shortcut that gives every region one row.
        /// </summary>
        public static void ExecuteCustomLogicOnEmptyRegions(Aspose.Words.Document doc, IFieldMergingCallback handler)
        {
            ExecuteCustomLogicOnEmptyRegions(doc, handler, null);
        }

        /// <summary>
        /// Runs a regions merge in which the handler sees the fields of each region that gets a
        /// row. Regions named in regionsList (all regions if it is null) get one dummy row; the
        /// rest get empty tables and are removed by RemoveUnusedRegions.
        /// </summary>
        public static void ExecuteCustomLogicOnEmptyRegions(Aspose.Words.Document doc, IFieldMergingCallback handler, ArrayList regionsList)
        {
            doc.MailMerge.CleanupOptions = MailMergeCleanupOptions.RemoveUnusedRegions;
            doc.MailMerge.FieldMergingCallback = handler;
            DataSet ds = CreateDataSourceFromDocumentRegions(doc, regionsList);
            doc.MailMerge.ExecuteWithRegions(ds);
        }

        /// <summary>
        /// Builds a data set with one table per mail merge region of the document.
        /// Regions in regionsList (or all, if regionsList is null) receive one row.
        /// </summary>        
        private static DataSet CreateDataSourceFromDocumentRegions(Aspose.Words.Document doc, ArrayList regionsList)
        {
            DataSet dataSet = new DataSet();
            string columnName = null;
            // Field names come in document order. After a TableStart name, the next name becomes
            // the only column of a table named after the region, and the region's other fields are
            // ignored. Example: TableStart:Orders, OrderId, Qty, TableEnd:Orders gives table
            // Orders with column OrderId.
            foreach (string fieldName in doc.MailMerge.GetFieldNames())
            {
                if (fieldName.Contains("TableStart:"))
                {
                    columnName = fieldName.Substring("TableStart:".Length);
                }
                else
                {
                    if (columnName != null)
                    {
                        // A region name seen twice gets only one table; the second occurrence just
                        // resets columnName.
                        if (dataSet.Tables[columnName] == null)
                        {
                            DataTable table = new DataTable(columnName);
                            table.Columns.Add(fieldName);
                            // The dummy value only gives the region a row of data; the table still
                            // has a single column.
                            if ((regionsList == null) || regionsList.Contains(columnName))
                            {
                                // Has to receive an actual row
                                table.Rows.Add(new object[] { "FirstField" });
                            }
                            dataSet.Tables.Add(table);
                        }
                        columnName = null;
                    }
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Single-row form used for cover pages: analyse the names, then build one row from the
        /// current dictionary. The result is null when nothing resolves.
        /// </summary>
        private System.Data.DataTable GenerateSrcDataTable(string[] docFldNmsArr, MappedDataFieldCollection dfc, out DocTemplateResult docTplResult)
        {
            System.Data.DataTable tab1 = null;
            docTplResult = new DocTemplateResult();
            //
            // Analyse and export of initially available document fields 
            //
            HashSet<string> setResolvedNames = AnalyseFieldNames(docFldNmsArr, docTplResult);
            GenerateSrcDataRow(ref tab1, setResolvedNames, dfc);
            return (tab1);
        } // GenerateSrcDataTable

        /// <summary>
        /// Compares the template's field names with the SDocName of every registered source and
        /// stores the results in docTplResult. Example: template Datum, Bauherr, Foo against
        /// sources Datum, Bauherr, Planung gives unused Planung, resolved Datum and Bauherr, and
        /// unknown Foo. Duplicate template names collapse into one entry.
        /// </summary>
        private HashSet<string> AnalyseFieldNames(string[] docFldNmsArr, DocTemplateResult docTplResult)
        {
            HashSet<string> tplNms = new HashSet<string>(docFldNmsArr);

            //
            // Doc sources
            //
            HashSet<string> srcNms = new HashSet<string>();
            foreach (D5MMSrcObjBase mmObj in d_dictMMSrcObjs.Values)
            {
                srcNms.Add(mmObj.SDocName);
            } // foreach

            //
            // Except: Not in template, unused data sources
            //
            HashSet<string> srcsNotInTpl = new HashSet<string>(srcNms.Except(tplNms));
            if (srcsNotInTpl.Count != 0)
            {
                docTplResult.d_setSrcNmsNotInTpl = srcsNotInTpl;
            } // if

            //
            // Intersect - Earn our living
            //
            HashSet<string> setResNames = new HashSet<string>(srcNms.Intersect(tplNms));
            if (setResNames.Count != 0)
            {
                docTplResult.d_setNmsResolved = setResNames;
                // Resolved names that are also serial letter names are stored separately in
                // d_setNmsResolvedSerialPrint.
                HashSet<string> serialFldsset = new HashSet<string>(setResNames.Intersect(GetSerialPrintFieldNamesSet()));
                if (serialFldsset.Count != 0)
                {
                    docTplResult.d_setNmsResolvedSerialPrint = new HashSet<string>(setResNames.Intersect(GetSerialPrintFieldNamesSet()));
                } // if
            } // if

            //
            // Except: Not in src, but needed by tpl
            //
            HashSet<string> backToFront = new HashSet<string>(tplNms.Except(srcNms));
            //
            // Template has naked field references. 
            //
            if (backToFront.Count != 0)
            {
                docTplResult.d_setTplNmsNotInSrc = backToFront;
            } // if

            // Sets that came out empty are not assigned, so those members keep the
            // DocTemplateResult defaults when AnalyseResult runs.
            docTplResult.AnalyseResult();

            // The resolved set is returned even when empty; GenerateSrcDataRow then adds no row.
            return setResNames;
        }


        // Add resolved field names source items

        private void GenerateSrcDataRow(ref System.Data.DataTable tab1, HashSet<string> setResolvedNames, MappedDataFieldCollection dfc)
        {
            // Create the very first row of the MailMerge-"view port"
            bool tabMissing = (tab1 == null);
            // Collects the dictionary entries whose SDocName resolved, in dictionary order. While
            // the table does not exist yet, each one is also mapped in the template's
            // MappedDataFields from its key to its SDocName, so only the first row sets up
            // mappings.
            List<D5MMSrcObjBase> setResolvedItemsOk = new List<D5MMSrcObjBase>();
            foreach (string fldNm in d_dictMMSrcObjs.Keys)
            {
                D5MMSrcObjBase mmObj = d_dictMMSrcObjs[fldNm];
                string srcNm = mmObj.SDocName;
                bool fldNmsResolvedOk = setResolvedNames.Contains(srcNm);
                if (fldNmsResolvedOk)
                {
                    if (tabMissing)
                    {
                        dfc.Add(fldNm, srcNm);
                    } // if
                    setResolvedItemsOk.Add(mmObj);
                } // if
            } // foreach

            int iCountD5MMObjs = setResolvedItemsOk.Count;
            // No resolved sources: the table is left as it was, which is null on a first call.
            if (iCountD5MMObjs == 0)
            {
                return;
            } // if

            // One slot more than there are sources, for the MyPK index at position 0.
            object[] objsArr = new object[iCountD5MMObjs + 1];
            if (tabMissing)
            {
                foreach (D5MMSrcObjBase mmObj in setResolvedItemsOk)
                {
                    // Columns are MyPK, then one per source, named by SDataName and typed by its
                    // wrapper class, in the same order as the row values below.
                    if (tab1 == null)
                    {
                        tab1 = new System.Data.DataTable("Tab1");
                        tab1.Columns.Add("MyPK", typeof(int));
                    } // if

                    //
                    // Actual source items creation
                    //
                    if (mmObj is D5MMObjString)
                    {
                        tab1.Columns.Add(mmObj.SDataName, typeof(D5MMObjString));
                    } // if
                    if (mmObj is D5MMObjStringList)
                    {
                        tab1.Columns.Add(mmObj.SDataName, typeof(D5MMObjStringList));
                    } // if
                    if (mmObj is D5MMObjDocNode)
                    {
                        tab1.Columns.Add(mmObj.SDataName, typeof(D5MMObjDocNode));
                    } // if
                    if (mmObj is D5MMObjNumPages)
                    {
                        tab1.Columns.Add(mmObj.SDataName, typeof(D5MMObjNumPages));
                    } // if
                } // for
            } // if (tab1 == null)
            int jc = -1;

            foreach (D5MMSrcObjBase mmObj in setResolvedItemsOk)
            {
                jc++;
                // On the first pass, slot 0 gets the index 0 and jc moves on, so the sources fill
                // slots 1 to n: with three sources the row is 0, s1, s2, s3.
                if (jc == 0)
                {
                    objsArr[jc] = jc; // MyPK Index
                    jc++;
                } // if

                if (mmObj is D5MMObjString)
                {
                    D5MMObjString mmObjItr = mmObj as D5MMObjString;
                    objsArr[jc] = mmObjItr;
                } // if
                if (mmObj is D5MMObjStringList)
                {
                    D5MMObjStringList mmObjItr = mmObj as D5MMObjStringList;
                    objsArr[jc] = mmObjItr;
                } // if
                if (mmObj is D5MMObjDocNode)
                {
                    D5MMObjDocNode mmObjItr = mmObj as D5MMObjDocNode;
                    objsArr[jc] = mmObjItr;
                } // if
                if (mmObj is D5MMObjNumPages)
                {
                    D5MMObjNumPages mmObjItr = mmObj as D5MMObjNumPages;
                    objsArr[jc] = mmObjItr;
                } // if     
            }
            tab1.Rows.Add(objsArr);
        } // GenerateSrcDataRow

        /// <summary>
        /// Fills parallel arrays of image names and values in dictionary order. Both stay null and
        /// false is returned when there are no images.
        /// </summary>
        private bool GenerateSrcImageNamesArray(out string[] sNmsArr, out object[] sImgArr)
        {
            sNmsArr = null;
            sImgArr = null;

            int iCount = d_dictMMSrcImageObjs.Count;
            if (iCount != 0)
            {
                //
                // nms
                //
                sNmsArr = new string[iCount];
                sNmsArr = d_dictMMSrcImageObjs.Keys.ToArray();
                //
                // imgs
                //
                sImgArr = new object[iCount];
                int c = -1;
                foreach (String imgNm in d_dictMMSrcImageObjs.Keys)
                {
                    c++;
                    object nodeVlu = d_dictMMSrcImageObjs[imgNm];
                    sImgArr[c] = nodeVlu;
                } // for
                return (true);
            } // if
            return (false);
        } // GenerateSrcImageNamesArray

        /// <summary>
        /// Loads a document. Any load error is shown in a message box and null is returned, so
        /// callers only need a null check.
        /// </summary>
        private Aspose.Words.Document OpenDoc(string sFNm)
        {
            Aspose.Words.Document doc = null;
            try
            {
                doc = new Aspose.Words.Document(sFNm);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PRIDALOR - Unerwarteter Fehler beim Oeffnen einer Vorlage");
            }
            return (doc);
        } // OpenDoc

        #endregion // #region AdditionalDocManips

        #region DocTemplate-context Analysis

        /// <summary>
        /// Checks the template's fields against the static name catalog of the context, not against
        /// the current dictionary, so it works before any source is registered. Returns null when
        /// no path is set or the file cannot be opened.
        /// </summary>
        public PRIDALOR.ObroniaPrinting.Devis.DocGen.DocTemplateResult GetDocTemplateNames(MailMergeContext eCtx)
        {
            PRIDALOR.ObroniaPrinting.Devis.DocGen.DocTemplateResult docTplResult = null;

            if (!string.IsNullOrEmpty(this.SDocTplFileInput))
            {
                string sDocTplFilePath = this.SDocTplFileInput;
                Aspose.Words.Document docTpl = OpenDoc(sDocTplFilePath);

                if (docTpl != null)
                {
                    docTplResult = new PRIDALOR.ObroniaPrinting.Devis.DocGen.DocTemplateResult();

                    string[] fldNmsArr = docTpl.MailMerge.GetFieldNames();
                    HashSet<string> tplNms = new HashSet<string>(fldNmsArr);
                    //
                    // assumption: No other data source fits
                    //
                    HashSet<string> allSrcNms = GetAllAvailableMailMergeSourceNames(eCtx).d_setSrcNmsNotInTpl;
                    // The catalog arrives in d_setSrcNmsNotInTpl of the inner result; the
                    // resolved, unused and unknown sets follow the same set operations as
                    // AnalyseFieldNames.
                    HashSet<string> setResNames = new HashSet<string>(allSrcNms.Intersect(tplNms));
                    HashSet<string> srcsNotInTpl = new HashSet<string>(allSrcNms.Except(tplNms));
                    HashSet<string> backToFront = new HashSet<string>(tplNms.Except(allSrcNms));
                    //
                    // Unused data sources
                    //
                    if (srcsNotInTpl.Count != 0)
                    {
                        docTplResult.d_setSrcNmsNotInTpl = srcsNotInTpl;
                    } // if

                    //
                    // Intersect - Earn our living
                    //
                    if (setResNames.Count != 0)
                    {
                        docTplResult.d_setNmsResolved = setResNames;
                        HashSet<string> serialFldsset = new HashSet<string>(setResNames.Intersect(GetSerialPrintFieldNamesSet()));
                        if (serialFldsset.Count != 0)
                        {
                            docTplResult.d_setNmsResolvedSerialPrint = new HashSet<string>(setResNames.Intersect(GetSerialPrintFieldNamesSet()));
                        } // if
                    } // if

                    //
                    // Template has naked field references. 
                    //
                    if (backToFront.Count != 0)
                    {
                        docTplResult.d_setTplNmsNotInSrc = backToFront;
                    } // if

                    docTplResult.AnalyseResult();
                } // if
            } // if
            return (docTplResult);
        } // GetDocTemplateNames


        // get suitable statics names for the context
        public static PRIDALOR.ObroniaPrinting.Devis.DocGen.DocTemplateResult GetAllAvailableMailMergeSourceNames(MailMergeContext eCtx)
        {
            // Builds the name catalog. The address, devis, project and date group goes to every
            // context; recap, condition, total and page count names go to cover pages; serial
            // names go to serial letters. eALL gets all three groups.
            PRIDALOR.ObroniaPrinting.Devis.DocGen.DocTemplateResult innerRes = new PRIDALOR.ObroniaPrinting.Devis.DocGen.DocTemplateResult();
            //
            // create field names
            //
            List<string> allSrcNms = new List<string>();

            if (eCtx == MailMergeContext.eALL || eCtx == MailMergeContext.eDevisDeckblatt || eCtx == MailMergeContext.eSerialLetter)
            {
                allSrcNms.Add(D5D4DocTplNames.SAdresseBauherr);
                allSrcNms.Add(D5D4DocTplNames.SAdresseUnternehmer);
                allSrcNms.Add(D5D4DocTplNames.SAdressePlanung);
                allSrcNms.Add(D5D4DocTplNames.SAdresseBauleitung);

                allSrcNms.Add(D5D4DocTplNames.SDevisNummer);
                allSrcNms.Add(D5D4DocTplNames.SDevisTitel);
                allSrcNms.Add(D5D4DocTplNames.SProjektNummer);
                allSrcNms.Add(D5D4DocTplNames.SProjektTitel);

                allSrcNms.Add(D5D4DocTplNames.SDatum);

                allSrcNms.Add(D5DocTplNames.SAdresseBauherrSingleLine);

                allSrcNms.Add(D5DocTplNames.SAdresseBauherr_Land);
                allSrcNms.Add(D5DocTplNames.SAdresseBauherr_Tel);
                allSrcNms.Add(D5DocTplNames.SAdresseBauherr_EMail);

                allSrcNms.Add(D5DocTplNames.SAdresseUnternehmer_Land);
                allSrcNms.Add(D5DocTplNames.SAdresseUnternehmer_Tel);
                allSrcNms.Add(D5DocTplNames.SAdresseUnternehmer_EMail);

                allSrcNms.Add(D5DocTplNames.SAdressePlanung_Land);
                allSrcNms.Add(D5DocTplNames.SAdressePlanung_Tel);
                allSrcNms.Add(D5DocTplNames.SAdressePlanung_EMail);

                allSrcNms.Add(D5DocTplNames.SAdresseBauleitung_Land);
                allSrcNms.Add(D5DocTplNames.SAdresseBauleitung_Tel);
                allSrcNms.Add(D5DocTplNames.SAdresseBauleitung_EMail);
            } // if

            if (eCtx == MailMergeContext.eALL || eCtx == MailMergeContext.eDevisDeckblatt)
            {
                allSrcNms.Add(D5D4DocTplNames.SDocKapTotal_Betrag);
                allSrcNms.Add(D5D4DocTplNames.SDocKapTotal_KapNr);
                allSrcNms.Add(D5D4DocTplNames.SDocKapTotal_Titel);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_Art);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_Be);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_ID);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_KondBezugsBetrags);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_KondDesc);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_KondKondBetrag);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_KondProzWerte);
                allSrcNms.Add(D5D4DocTplNames.SKondColSumText_St);
                allSrcNms.Add(D5D4DocTplNames.STotalBrutto);
                allSrcNms.Add(D5D4DocTplNames.STotalNetto);

                allSrcNms.Add(D5DocTplNames.SKondColSumText_KondBA);
                allSrcNms.Add(D5DocTplNames.SKondColSumText_KondFrist);
                allSrcNms.Add(D5DocTplNames.SKondColSumText_KondZwSumme);

                allSrcNms.Add(D5DocTplNames.SNumPages);
            } // if

            if (eCtx == MailMergeContext.eALL || eCtx == MailMergeContext.eSerialLetter)
            {
                allSrcNms.AddRange(GetSerialPrintFieldNamesList());
            } // if

            allSrcNms.Sort();
            // The full catalog is returned in d_setSrcNmsNotInTpl, since no template is compared
            // here.
            innerRes.d_setSrcNmsNotInTpl = new HashSet<string>(allSrcNms);
            innerRes.AnalyseResult();

            return (innerRes);
        } // GetAllAvailableMailMergeSourceNames

        /// <summary>
        /// Writes a sample template containing all available fields of the context
        /// </summary>
        /// <param name="sTrgPath"> Directory file to write</param>
        public static void GenerateDocTplWithAllAvailableFields(MailMergeContext eCtx, string sTrgPath)
        {
            // Writes a sample .docx that lists each catalog name in blue, followed by its
            // MERGEFIELD, under a heading naming the context. The file name is chosen by context,
            // a watermark goes into the primary header of each section, and success or failure is
            // reported in a message box.
            DocTemplateResult docTplResult = GetAllAvailableMailMergeSourceNames(eCtx);

            Document doc = new Document();
            DocumentBuilder builder = new DocumentBuilder(doc);
            builder.Font.Name = "Arial";
            builder.Font.Size = 12;
            builder.Font.Bold = true;
            string sFileNm = "";
            string sCtx = "In dieser Vorlage sind alle verfügbaren Felder eingebaut";
            if (eCtx == MailMergeContext.eALL)
            {
                sCtx += " (Kontext: Deckblatt und Serienbrief)";
                sFileNm = SFileNameMusterAll;
            } // if
            if (eCtx == MailMergeContext.eDevisDeckblatt)
            {
                sCtx += " (Kontext: Deckblatt)";
                sFileNm = SFileNameMusterAllDeckblatt;
            } // if
            if (eCtx == MailMergeContext.eSerialLetter)
            {
                sCtx += " (Kontext: Serienbrief)";
                sFileNm = SFileNameMusterAllSerial;
            } // if
            builder.Writeln(sCtx);

            builder.Writeln(" ");

            builder.Font.Size = 10;
            builder.Font.Bold = false;

            foreach (string s in docTplResult.d_setSrcNmsNotInTpl)
            {
                builder.Font.Color = System.Drawing.Color.Blue;
                builder.Write(s);

                builder.Font.Color = System.Drawing.Color.Black;
                builder.Writeln("");


                // Each field is inserted with the bare catalog name, so a template built from this
                // sample resolves against the same catalog.
                string newTagText = string.Format("MERGEFIELD {0}", s);
                builder.InsertField(newTagText);
                builder.Writeln("");
                builder.Writeln("");
            } // foreach
            //
            // Write DocGen Helper Template to user's file system
            //
            string sAllFieldsTestFile = System.IO.Path.Combine(sTrgPath, sFileNm);
            // Watermarking and saving share one try block, so either failure shows the error box
            // instead of throwing.
            try
            {
                InsertWatermarkText(doc, "PRIDALOR BEISPIEL-VORLAGE");
                doc.Save(sAllFieldsTestFile, SaveFormat.Docx);
                string sMsg = string.Format("Automatisch erzeugte Mustervorlage:\n\n{0}\n\nerfolgreich gespeichert.", sAllFieldsTestFile);
                System.Windows.MessageBox.Show(sMsg, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                string eMsg = ex.Message;
                string sMsg = string.Format("Fehler beim Speichern von\n\n{0}\n\n:{1}", sAllFieldsTestFile, eMsg);
                System.Windows.MessageBox.Show(sMsg, "Fehler beim Speichern", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        } // GenerateDocTplWithAllAvailableFields


        /// <summary>
        /// Builds one shape inside one paragraph; the paragraph is deep-cloned into each section's
        /// primary header, so every header gets its own copy.
        /// </summary>
        private static void InsertWatermarkText(Aspose.Words.Document doc, string watermarkText)
        {
            //Let's create a watermark for our document
            Shape watermark = new Shape(doc, ShapeType.TextPlainText);

            // Set the text.
            watermark.TextPath.Text = watermarkText;
            // Set the font formatting.
            watermark.TextPath.FontFamily = "Arial";

            //Set the size of the watermark
            watermark.Width = 500;
            // Sizes are in points; the rotation below is in degrees.
            watermark.Height = 100;

            //Rotate the watermark
            watermark.Rotation = -40;

            // Set the fill color.
            watermark.Fill.Color = System.Drawing.Color.LightGray;
            // Line color for the Shape
            watermark.StrokeColor = System.Drawing.Color.LightGray;

            //Specify how the watermark is positioned
            watermark.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
            // Positioned relative to the page and centred by the alignments below.
            watermark.RelativeVerticalPosition = RelativeVerticalPosition.Page;

            //Setting the WrapType to "None" make the watermark appear behind the text
            watermark.WrapType = WrapType.None;

            //Set the horizontal and vertical alignment of the watermark
            watermark.VerticalAlignment = Aspose.Words.Drawing.VerticalAlignment.Center;
            watermark.HorizontalAlignment = Aspose.Words.Drawing.HorizontalAlignment.Center;

            // Create a new paragraph and append the watermark to this paragraph.
            Paragraph watermarkPara = new Paragraph(doc);
            watermarkPara.AppendChild(watermark);

            //Insert the watermark into all headers of each document section
            foreach (Section sect in doc.Sections)
                InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderPrimary);
        } // InsertWatermarkText

        /// <summary>
        /// Creates a missing header of the requested type before appending, so sections without a
        /// header still get the watermark.
        /// </summary>
        private static void InsertWatermarkIntoHeader(Paragraph watermarkPara, Aspose.Words.Section sect, Aspose.Words.HeaderFooterType headerType)
        {
            HeaderFooter header = sect.HeadersFooters[headerType];

            if (header == null)
            {
                // There is no header of the specified type in the current section, create it.
                header = new HeaderFooter(sect.Document, headerType);
                sect.HeadersFooters.Add(header);
            }

            // Insert a clone of the watermark into the header.
            header.AppendChild(watermarkPara.Clone(true));
        }

        #endregion //#region DocTemplate-context Analysis


    } // partial public class DocPartsManager 

} // namespace PRIDALOR.ObroniaPrinting
