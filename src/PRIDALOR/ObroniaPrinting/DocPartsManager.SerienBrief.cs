/*
 * Turns a list of address entries into a serial letter. The template named by SDocTplFileInput is
 * opened, and each SerialAdEntry becomes a dictionary of merge source objects for the four serial
 * field names. Every record is pushed through the shared source dictionary and then appended as
 * one row of a DataTable. The first record alone decides which template fields count as resolved,
 * and which columns and field mappings the table gets; later records only add rows. Aspose mail
 * merge then fills the template once per row, and the merged document is kept in OUTDocList and
 * wrapped for printing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRIDALOR.LIB;
using Aspose.Words;
using Aspose.Words.Reporting;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting
{
    public partial class DocPartsManager
    {
        //---------------------------------------------------------------------
#region D5 Serien-Brief fmc Adress-folwheel

        public PRIDALOR.ObroniaPrinting.DocGen.ObroniaGenDoc ProcessTemplateToSerialLetterIf(List<SerialAdEntry> adList, bool abortOnUnknownDocTplNames, out DocTemplateResult docTplResult)
        {
            PRIDALOR.ObroniaPrinting.DocGen.PrintConfig pcfg = new PRIDALOR.ObroniaPrinting.DocGen.PrintConfig();
            PRIDALOR.ObroniaPrinting.DocGen.ObroniaGenDoc docGen = null;
            docTplResult = null;

            // Returns null, with docTplResult still null, when there is no address list or the
            // template file does not exist, so callers must check both values.
            if ((adList == null) || (!System.IO.File.Exists(this.SDocTplFileInput)))
            {
                return (docGen);
            } // if

            string sDocTplFilePath = this.SDocTplFileInput;
            // OpenDoc shows a message and yields null when the template cannot be loaded; in that
            // case null is returned.
            Aspose.Words.Document docTpl = OpenDoc(sDocTplFilePath);
            if (docTpl != null)
            {
                string[] fldNmsArr = docTpl.MailMerge.GetFieldNames();
                MappedDataFieldCollection dfc = docTpl.MailMerge.MappedDataFields;
                // The current date is registered, replacing any older value, before the field
                // analysis runs, so a date field in the letter resolves like the address fields.
                AddTagesDatumSourceObj(true);
                // Null when adList yields no records or no template field matches any source. No
                // merge runs then and null is returned, although docTplResult is already filled.
                System.Data.DataTable src = GenerateSrcDataTableForSerialLetter(adList, fldNmsArr, dfc, out docTplResult);
                if (src != null)
                {
                    // Merging goes ahead unless the template has field names with no source and
                    // abortOnUnknownDocTplNames is set; in the abort case null is returned with a
                    // filled docTplResult.
                    if ((docTplResult.d_setTplNmsNotInSrc == null) || (docTplResult.d_setTplNmsNotInSrc.Count == 0) || (!abortOnUnknownDocTplNames))
                    {
                        // No cleanup is requested, so unmerged fields and empty paragraphs stay in
                        // the output.
                        docTpl.MailMerge.CleanupOptions = MailMergeCleanupOptions.None;
                        // The DataTable cells are D5MM source objects rather than plain text, and
                        // this callback is installed so that each field merge goes through it.
                        D5MMFieldMergeHandler dFieldMergeHandler = new D5MMFieldMergeHandler();
                        docTpl.MailMerge.FieldMergingCallback = dFieldMergeHandler;
                        //
                        // Fill Data, one letter per record
                        //
                        docTpl.MailMerge.Execute(src);

                        // The merged template itself is the result. It is recorded in OUTDocList
                        // and wrapped, with the template file name minus its extension as print
                        // name, e.g. Brief.docx gives Brief.
                        this.OUTDocList.Add(docTpl);
                        docGen = new PRIDALOR.ObroniaPrinting.DocGen.ObroniaGenDoc(docTpl);
                        docGen.DocPrintName = System.IO.Path.GetFileNameWithoutExtension(sDocTplFilePath);
                    } // if
                } // if
            } // if
            return (docGen);
        } // ProcessTemplateToSerialLetterIf

        /// <summary>
        /// Builds the merge table by cycling every record through the shared source dictionary.
        /// Sources are added with overwrite, so each record replaces the previous record's values
        /// under the same names, and GenerateSrcDataRow then copies the dictionary's current
        /// entries into a new row. tab1 starts null, so the first call creates the columns and
        /// every later call only appends.
        /// </summary>
        private System.Data.DataTable GenerateSrcDataTableForSerialLetter(List<SerialAdEntry> adList, string[] docFldNmsArr, MappedDataFieldCollection dfc, out DocTemplateResult docTplResult)
        {
            System.Data.DataTable tab1 = null;
            List<string> sDataNameList = GetSerialPrintFieldNamesList();
            docTplResult = new DocTemplateResult();
            if (adList != null)
            {
                List<SerialLetterD5MMObjDict> mmObjsIteration = ConvertAdressStringListToSourceObjList(sDataNameList, adList);
                if ((mmObjsIteration != null) && (mmObjsIteration.Count >= 1))
                {
                    //
                    // The first record defines the resolved names
                    //
                    SerialLetterD5MMObjDict firstDict = mmObjsIteration[0];
                    // Registering the first record before AnalyseFieldNames puts the serial names
                    // into the dictionary; otherwise they would be reported as template names
                    // without a source.
                    foreach (D5MMSrcObjBase mmObj in firstDict.Values)
                    {
                        AddMailMergeSourceObj(mmObj, true);
                    } // foreach
                    HashSet<string> setResolvedNames = AnalyseFieldNames(docFldNmsArr, docTplResult);
                    //
                    // One data row per record
                    //
                    foreach (SerialLetterD5MMObjDict mmObjDict in mmObjsIteration)
                    {
                        // The first record is added again here so that it too gets its own row:
                        // three entries give three rows.
                        foreach (D5MMSrcObjBase mmObj in mmObjDict.Values)
                        {
                            AddMailMergeSourceObj(mmObj, true);
                        } // foreach
                        GenerateSrcDataRow(ref tab1, setResolvedNames, dfc);
                    } // foreach
                } // if
            } // if
            return (tab1);
        } // GenerateSrcDataTableForSerialLetter

        #region AutoAdds
        /// <summary>
        /// Builds one named dictionary per address entry, in list order, holding a source object
        /// for each name in sDataNameList that matches one of the four serial names; other names
        /// are skipped. An empty adList gives an empty list.
        /// </summary>
        private static List<SerialLetterD5MMObjDict> ConvertAdressStringListToSourceObjList(List<string> sDataNameList, List<SerialAdEntry> adList)
        {
            List<SerialLetterD5MMObjDict> mmObjsIteration = new List<SerialLetterD5MMObjDict>();
            long idx = 0;
            foreach (SerialAdEntry adEntry in adList)
            {
                idx++; // One indexed
                // Dictionary names count from 1, so the third entry is named Record_3.
                String dictName = String.Format("Record_{0}",idx.ToString());
                SerialLetterD5MMObjDict mmObjDict = new SerialLetterD5MMObjDict(dictName);
                foreach (string sDataName in sDataNameList)
                {
                    if (sDataName == D5DocTplNames.SSerialAdresse)
                    {
                        // Adress block: name, street lines, city
                        List<string> sNmsAndAdrList = new List<string>();
                        sNmsAndAdrList.Add(adEntry.SName);
                        string[] ssLns = DartusToolBox02.SplitIntoHardLineBreakParts(adEntry.SStreetAndNumber);
                        // With zero or one hard-break part, the street value is added unchanged;
                        // with more, each part becomes its own line. Example: a street value that
                        // splits into two parts gives a block of four lines: name, both street
                        // lines, then postal code and city.
                        if ((ssLns.Length == 0) || (ssLns.Length == 1))
                        {
                            sNmsAndAdrList.Add(adEntry.SStreetAndNumber);
                        }
                        else
                        {                            
                            for (int i=0; i < ssLns.Length; i++)
                            {
                                string s = ssLns[i];
                                sNmsAndAdrList.Add(s);
                            } // for
                        } // if
                        sNmsAndAdrList.Add(adEntry.SPlzAndCity);
                        D5MMObjStringList serRow = new D5MMObjStringList(sDataName, sNmsAndAdrList);
                        mmObjDict.Add(sDataName, serRow);
                    } // if
                    if (sDataName == D5DocTplNames.SSerialAdresse_Land)
                    {
                        // Country
                        string s0 = adEntry.SCountry;
                        D5MMObjString serRow = new D5MMObjString(sDataName, s0);
                        mmObjDict.Add(sDataName, serRow);
                    } // if
                    if (sDataName == D5DocTplNames.SSerialAdresse_Tel)
                    {                        
                        // telephone
                        string s0 = adEntry.STel;
                        D5MMObjString serRow = new D5MMObjString(sDataName, s0);
                        mmObjDict.Add(sDataName, serRow);
                    } // if
                    if (sDataName == D5DocTplNames.SSerialAdresse_EMail)
                    {                        
                        // e-mail
                        string s0 = adEntry.SEMail;
                        D5MMObjString serRow = new D5MMObjString(sDataName, s0);
                        mmObjDict.Add(sDataName, serRow);
                    } // if
                }
                // foreach
                mmObjsIteration.Add(mmObjDict);
            } // foreach
            return (mmObjsIteration);
        } // ConvertAdressStringListToSourceObjList
        #endregion //#region AutoAdds        
#endregion //#region D5 Serien-Brief fmc Adress-folwheel

    } // partial public class DocPartsManager 
} // namespace PRIDALOR.ObroniaPrinting
