/*
 * Builds the text lines and the empty Aspose.Words table layouts used to print one position of a
 * catalogue or Devis document. InitializeFrom copies the position's number, unit and repeat flag
 * and the user print options into fields, and it has to run before the other members read those
 * fields. ExtractPosTextlines and ConvertToPrintTxPos both get their source through
 * GetTextToPrint, which picks the full text, the short form or the search title and decides how
 * many lines to use. The table builders create rows and cells whose widths come from the
 * DevisPosCellWs and Ausmasszeilen layout constants, and they write no text into them. Static
 * helpers at the end collect eco markers and variable-99 entries from a position.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;

#endregion // Using Directives


namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Basisklasse für den Druck einer Position.
    /// </summary>
    public abstract class PosPrintBlock : ConfiguredPrintBlock
    {
        /// <summary>
        /// A position text line equal to these 30 hyphens underlines the line above it:
        /// ExtractPosTextlines compares the next line with it exactly, sets d_doUnderline on the
        /// current line and then skips the hyphen line.
        /// </summary>
        public static readonly string d_crbUnderline30Text = "------------------------------"; // im DDB das Ue-Zeichen
        /// <summary>
        /// Five-hyphen counterpart of the marker above; the underline check in ExtractPosTextlines
        /// compares against the 30-hyphen form only.
        /// </summary>
        public static readonly string d_crbUnderline05Text = "-----"; 
        /// <summary>
        /// A line starting with this period begins a new paragraph; in double-width mode such a
        /// line is never merged onto the pending line, which is emitted on its own first.
        /// </summary>
        public static readonly string d_crbIsNewAbsatzMarker = "."; // im DDB das Absatzsymbol

        /// <summary>
        /// One output line after extraction: its text, the source line index and, when two source
        /// lines were merged for double width, the second index in d_iOrigLineNumPart2 with
        /// d_isDoubleWidthMergedLine set; the index fields stay -1 when unused.
        /// </summary>
        public class PrintTextLine
        {
            /// <summary>
            /// True when the source line after this one, or after its second merged half, is the
            /// 30-hyphen line; ExtractKatalogTOCEntryPosTextlines stops at the first line with this
            /// flag.
            /// </summary>
            public bool d_doUnderline;
            public bool d_isDoubleWidthMergedLine;

            public int d_iOrigLineNum = -1;
            /// <summary>
            /// Variable number of the source line, filled only when extraction runs with
            /// withCRBVarNum; otherwise it stays empty.
            /// </summary>
            public string d_sCRBVarNum = "";
            public string d_sText = "";

            public int d_iOrigLineNumPart2 = -1;
        }
        /// <summary>
        /// One eco marker found for a variable of a position, as built by
        /// ExtractEcoMarkersAllOfPosition, which stores the variable number both parsed as int and
        /// as its original text.
        /// </summary>
        public class EcoDevisStruct
        {
            public int d_iCRBVarNum = -1;
            public string d_sCRBVarNum = "";
            public string d_sEcoMarker = "";
        }

        /// <summary>
        /// Chooses bold and italic in ApplyPrintFormat for catalogue prints; eNotSet and any
        /// unlisted value leave both off.
        /// </summary>
        protected enum PosTextContext
        {
            eNotSet = 0,
            eFullFixText = 1,
            eFullFixTextRepeatPos = 2,
            eAllFixTextVar = 3,
            eFixTextPart = 4,
            eVarTextPart = 5,
            eMengenEinheit = 6,
        }

        #region Public Attributes

        /// <summary>
        /// Copied from the user option for printing variable numbers; it also selects the column
        /// layouts with a variable-number cell in the POSDAT and PRDDETAIL tables.
        /// </summary>
        public bool d_writeCRBVarNums;
       
        /// <summary>
        /// Number of times PrintTestLines writes d_sTestText; the NumTestLines setter never lets it
        /// drop below 1.
        /// </summary>
        protected int d_numTestLines = 1;
        protected string d_sTestText = "";

        /// <summary>
        /// When true, DebugApplyBorderFramesIf draws dotted frames on the cells of the builders
        /// that call it; InitializeFrom replaces this default with the internal config value.
        /// </summary>
        public bool d_dbgAddTableFrames = true;
        /// <summary>
        /// Set to the position's number text in InitializeFrom; it stays empty when no position is
        /// given.
        /// </summary>
        public string d_devisPosPrintID = "";
        public string d_devisPosPrintBmkID = "";
        /// <summary>
        /// Copied from the internal config in InitializeFrom; -1 until then.
        /// </summary>
        public int d_maxPosTextLinesKeepTogether = -1;
        /// <summary>
        /// Passed to GetTextToPrint: when false, an invalid search title makes it throw instead of
        /// falling back to the first line of the full position text.
        /// </summary>
        public bool d_autoReplaceInvalidSuchtitel = true;

        /// <summary>
        /// ShowMEGLTotalLine can return true only when this is ePos, and PrintTestLines writes its
        /// name after the test text.
        /// </summary>
        public ePosLevel d_srcLevel = ePosLevel.eNotSet;

        /// <summary>
        /// Option groups taken from pOpts in InitializeFrom; the Show properties, ReadUserOptions
        /// methods and BuildRowsForAusmasszeilen read them, so they must be set before those are
        /// used.
        /// </summary>
        public GenDocUserPrintOptions.KontextdatenPrintOptions d_kontextDatenOpts;
        public GenDocUserPrintOptions.TotalPrintOption d_totalOpts;
        public GenDocUserPrintOptions.AusmassPrintOptions d_ausmassOpts;
        public GenDocUserPrintOptions.TocOptions d_tocOpts;

        /// <summary>
        /// True when the document type is eKATALOG; InitializeFrom uses it to decide whether the
        /// margin block is created.
        /// </summary>
        public bool d_isKatalog;

        /// <summary>
        /// Set in InitializeFrom when the position has a non-null UntilPosnum.
        /// </summary>
        protected bool d_isRepeatPos;

        /// <summary>
        /// Filled by the instance ExtractPosTextlines, which receives it by ref and appends to it,
        /// so the list must exist before extraction and is not cleared by it.
        /// </summary>
        protected List<PrintTextLine> d_sPosLines;

        /// <summary>
        /// Gets one entry per processed line when variable numbers are extracted, in source order,
        /// including lines whose number is the text &lt;VarNumNotSet&gt;; skipped hyphen lines add
        /// nothing.
        /// </summary>
        protected List<string> d_sCRBVarNumPosLines;
        protected Dictionary<int, string> d_sCRBVarNumEcoMarkers;
        /// <summary>
        /// Same shape as the dictionary ExtractIsVar99AllOfPositions fills, which maps variable
        /// number 99 to the text "99".
        /// </summary>
        protected Dictionary<int, string> d_sCRBVarNumIs99Markers;

        /// <summary>
        /// Result of ConvertToPrintTxPos.
        /// </summary>
        protected PrintTxPos d_printTxPos;


        protected string d_sPosTOCEntry = "";
        protected string d_sPosNum = "";
        /// <summary>
        /// Tab stop for the position number, converted once from the millimetre layout constant
        /// into points, the unit Aspose.Words uses for positions and widths.
        /// </summary>
        protected double d_posNumTabStopDistPnts
            = ConvertUtil.MillimeterToPoint(DevisPosCellWs.d_cell01DecTabStopPosMM);

        /// <summary>
        /// Unit text of the position, copied in InitializeFrom; it stays empty when no position is
        /// given.
        /// </summary>
        protected string d_sPosMengenEinheit = "";

        /// <summary>
        /// Starts at -1 and goes up by one for each extracted line whose variable number is not
        /// &lt;VarNumNotSet&gt;, so three such lines leave it at 2 and one leaves it at 0.
        /// </summary>
        protected int d_iNumCRBVars = -1;

        /// <summary>
        /// Created in InitializeFrom only for catalogue prints whose position has Hinweistext lines
        /// or a Blickfangzeichnung; otherwise it stays null, so code using it must check for null.
        /// </summary>
        protected HinweistextAndBlickfangZeichnungPrintBlock d_randPrintBlock;

        public Run d_devisPosRunObj;

        #endregion // Public Attributes

        /// <summary>
        /// Protected: instances come from subclasses and get their state through InitializeFrom.
        /// </summary>
        protected PosPrintBlock()
        {

        }

        #region Abstract Methods

        /// <summary>
        /// Subclasses decide how the position number is taken from dPos.
        /// </summary>
        protected abstract void ExtractPosNum(KatalogPosition dPos);

        #endregion // Abstract Methods

        #region Properties

        /// <summary>
        /// Write-only; values below 1 are ignored and the previous count stays.
        /// </summary>
        public int NumTestLines
        {
            set
            {
                if (value >= 1)
                {
                    d_numTestLines = value;
                }
            }
        }

        /// <summary>
        /// Writes d_numTestLines copies of d_sTestText at the document end, joined by line breaks
        /// inside one paragraph, and ends that paragraph after the last copy; the source-level
        /// label then follows in the next paragraph after a leading line break. With three lines
        /// the calls run Write, break, Write, break, Writeln, break, Write.
        /// </summary>
        protected void PrintTestLines(DocumentBuilder aDocBld)
        {
            aDocBld.MoveToDocumentEnd();

            int iLastLine = d_numTestLines - 1;
            for (int iL = 0; iL < d_numTestLines; iL++)
            {
                if (iL != 0)
                {
                    aDocBld.InsertBreak(BreakType.LineBreak);
                }

                if (iL == iLastLine)
                {
                    aDocBld.Writeln(d_sTestText);
                }
                else
                {
                    aDocBld.Write(d_sTestText);
                }
            }
            string sSrcLevelText = string.Format("[SrcLevel = {0}]", d_srcLevel.ToString());
            aDocBld.InsertBreak(BreakType.LineBreak);
            aDocBld.Write(sSrcLevelText);
        }
        /// <summary>
        /// Constant true; the PRDDETAIL property below behaves the same way.
        /// </summary>
        public bool ShowPOSDATADataLines
        {
            get
            {
                return true;
            }
        }
        public bool ShowPRDDETAILDataLines
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Reflects the position-level totals options that InitializeFrom copied.
        /// </summary>
        public bool ShowMEGLDataLines
        {
            get
            {
                return d_totalOpts.d_doPrintMEGLSubTotals;
            }
        }
        /// <summary>
        /// Totals are shown for the ePos source level only, and then only if the totals option asks
        /// for them.
        /// </summary>
        public bool ShowMEGLTotalLine
        {
            get
            {
                if (d_srcLevel != ePosLevel.ePos)
                {
                    return false;
                }
                return d_totalOpts.d_doPrintTotals;
            }
        }
        public bool OptimizeIfSingleDataLine
        {
            get
            {
                return d_totalOpts.OptimizeIfSinglePosDataLine;
            }
        }

        #endregion // Properties

        /// <summary>
        /// Must run before extraction, conversion or table building: it sets up the base block
        /// state, copies the position's number, unit and repeat flag, and copies the option groups
        /// those methods read. dPos may be null, which leaves the position fields at their defaults
        /// and creates no margin block; config and pOpts are dereferenced without a check.
        /// </summary>
        public void InitializeFrom(
            PosPrintBlockFactory itsFact,
            KatalogPosition dPos,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            base.InitializeFrom(itsFact, config, pOpts);

            if (dPos != null)
            {
                d_devisPosPrintID = dPos.Posnum.Posnum;
                d_sPosMengenEinheit = dPos.Mengeneinheit;

                // Any non-null UntilPosnum marks the block as a repeat position.
                if (dPos.UntilPosnum != null)
                {
                    d_isRepeatPos = true;
                }
            }
            d_dbgAddTableFrames = config.d_dbgAddTableFrames;
            d_maxPosTextLinesKeepTogether = config.d_maxPosTextLinesKeepTogether;

            d_writeCRBVarNums = pOpts.d_printCRBVariableNummer;
            d_autoReplaceInvalidSuchtitel = pOpts.d_autoReplacePrintInvalidSuchtitel;

            d_kontextDatenOpts = pOpts.d_kontextDaten;
            // Only the position-level part of the totals options is kept.
            d_totalOpts = pOpts.d_totals.d_position;
            d_ausmassOpts = pOpts.d_ausmasse;
            d_tocOpts = pOpts.d_tocOpts;

            d_isKatalog = (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKATALOG);

            // The margin block is built for catalogues only, and only when there is something to
            // put in it: at least one Hinweistext line or a Blickfangzeichnung.
            if (d_isKatalog && dPos != null)
            {
                if (dPos.Hinweistext.CountTextzeilen != 0 || dPos.Blickfangzeichnung != null)
                {
                    d_randPrintBlock = new HinweistextAndBlickfangZeichnungPrintBlock();
                    d_randPrintBlock.InitializeFrom(
                        itsFact,
                        config,
                        pOpts);
                }
            }
        }

		/// <summary>
		/// Sets the block's configured font name and size on the inline.
		/// </summary>
		public void ApplyFontNameAndSizePOSDAT(Inline aInl, PrintContext eAsmCtx, CellContext eCellCtx)
		{
			aInl.Font.Name = d_sFontName;
			aInl.Font.Size = d_fontSize;
		}

		/// <summary>
		/// For ePrdDetailFileNameAndTypeType cells the inline is also made italic and superscript;
		/// the block's font name and size are applied afterwards in every context.
		/// </summary>
		public void ApplyFontNameAndSizePRDDETAIL(Inline aInl, PrintContext eAsmCtx, CellContext eCellCtx)
		{
			if (eCellCtx == CellContext.ePrdDetailFileNameAndTypeType)
			{
                aInl.Font.Italic = true;
                aInl.Font.Size = 8;
                aInl.Font.Superscript = true;
            }

			aInl.Font.Name = d_sFontName;
			aInl.Font.Size = d_fontSize;

		}

		/// <summary>
		/// A null isOmitSym counts as false. Omit symbols get 8 pt text in d_omitSymColor; all
		/// other text gets the block's font size.
		/// </summary>
		public void ApplyFontNameAndSizeMEGL(Inline aInl, bool? isOmitSym)
		{
			aInl.Font.Name = d_sFontName;
			if (isOmitSym ?? false)
			{
				aInl.Font.Size = 8;
				aInl.Font.Color = d_omitSymColor;
			}
			else
			{
				aInl.Font.Size = d_fontSize;
			}

		}

		/// <summary>
		/// Forwards to the static base-class version with the arguments in a different order.
		/// </summary>
		public void ApplyFontNameAndSizeASMZ(Inline aInl, PrintContext eAsmCtx, CellContext eCellCtx)
		{
			ConfiguredPrintBlock.ApplyFontNameAndSizeASMZ(
				eAsmCtx,
				eCellCtx,
				aInl);
		}

		/// <summary>
		/// With d_dbgAddTableFrames set, this clears whatever borders the collection had and draws
		/// dotted 0.25 mm black lines instead. The builders here call it after their own border
		/// settings, so with the flag on the debug frames replace those borders, for example the
		/// bottom border of the text cell.
		/// </summary>
		protected void DebugApplyBorderFramesIf(BorderCollection bdrs)
        {
            if (d_dbgAddTableFrames)
            {
                bdrs.ClearFormatting();
                bdrs.LineStyle = LineStyle.Dot;
                bdrs.LineWidth = ConvertUtil.MillimeterToPoint(0.25);
                bdrs.Color = Color.Black;
            }
        }

        #region Help

        /// <summary>
        /// Picks the text to print and the line count iMax. eVolltext uses Postext with all its
        /// lines. eKurzfassung uses Postext, limited to 2 lines when all variables are closed.
        /// eSuchtitel uses Postext for a Reservefenster position, Suchtiteltext when the title is
        /// valid, the first Postext line when auto-replace is on, and otherwise throws. Any other
        /// content type returns null with iMax at -1.
        /// </summary>
        public static IPositionstext GetTextToPrint(KatalogPosition dPos,
            PrintContentType eContentTypeToPrint,
            bool autoReplaceInvalidSuchtitel,
            out int iMax)
        {
            IPositionstext theText = null;

            iMax = -1;

            // A null position is rejected before any content type is looked at.
            if (dPos == null)
            {
                throw new ArgumentException(
                    "DocPrint.PosPrintBlock: Argument DevisPosition 'dPos' ist null !");
            }

            switch (eContentTypeToPrint)
            {
                case PrintContentType.eVolltext:
                    theText = dPos.Postext;
                    iMax = theText.CountTextzeilen;
                    break;

                case PrintContentType.eKurzfassung:

                    int indexEcoVarFirst;
                    int indexEcoVarLast;

                    bool isEcoKurzFassung = PrintDevisPosKonverter.AreAllVariablesClosed(
                        dPos,
                        out indexEcoVarFirst,
                        out indexEcoVarLast);

                    if (isEcoKurzFassung)
					{
                        theText = dPos.Postext;
                        // Example: a 5-line text with all variables closed prints 2 lines; a
                        // 1-line text prints 1, because Math.Min never goes above the actual
                        // count.
                        iMax = Math.Min(theText.CountTextzeilen, 2);
                    }
                    else
					{
                        theText = dPos.Postext;
                        iMax = theText.CountTextzeilen;
                        
                    } 
                    break;

                case PrintContentType.eSuchtitel:
                    // Reservefenster positions skip the validity check and print their whole
                    // Postext.
                    if (dPos.Posnum.IsReservefenster())
                    {
                        theText = dPos.Postext;
                        iMax = theText.CountTextzeilen;
                        break;
                    }

                    bool isInvalidSuchtitel = GenDocGenerator.IsPrintInvalidSuchtitel(dPos);

                    if (!isInvalidSuchtitel)
                    {
                        theText = dPos.Suchtiteltext;
                        iMax = theText.CountTextzeilen;
                    }
                    else if (autoReplaceInvalidSuchtitel)
                    {
                        theText = dPos.Postext;
                        iMax = 1; // nur die erste Zeile wird gedruckt
                    }
                    else
                    {
                        // An invalid search title is refused rather than printed; callers that
                        // cannot be sure of validity must pass autoReplaceInvalidSuchtitel as
                        // true.
                        string sMsg = string.Format(
                            "Unerwartet: Suchtitel ist ungültig, aber die Option autoreplace ist auf false gesetzt.\n"
                            + "Ausdruck des Devis ist daher NICHT erlaubt.");
                        throw new ArgumentException(sMsg);
                    }
                    break;
            }
            return theText;
        }

        /// <summary>
        /// Builds a table-of-contents string from the position's lines, extracted without variable
        /// numbers and with auto-replace off, so an invalid search title throws here. Lines are
        /// used up to and including the first underlined one. With withLineBreaks the lines are
        /// separated by CRLF; without it they are joined with spaces, and a hyphen at the end is
        /// removed when the next line starts in lower case.
        /// </summary>
        public static string ExtractKatalogTOCEntryPosTextlines(KatalogPosition dPos,
            bool doubleWidth,
            PrintContentType theContentTypeToPrint,
            bool withLineBreaks)
        {
            string sResult = "";
            List<PrintTextLine> sPosLines = new List<PrintTextLine>();
            List<string> sCRBVarNumPosLines = new List<string>();
            int iNumCRBVars = -1;

            ExtractPosTextlines(dPos,
                false, // withCRBVarNum,
                doubleWidth,
                theContentTypeToPrint,
                false, // d_autoReplaceInvalidSuchtitel bestimmt, ob der obige ContentType ggf.
                // auf eKurzfassung umgebügelt wird, solange mit dieser Funktion nur der TOC erzeugt wird
                // wird hier mit 'dPos.Suchtiteltext' und false immer der Suchtitel prefered ausgelesen
                ref sPosLines,
                ref sCRBVarNumPosLines,
                ref iNumCRBVars);

            // Compared by reference below so that no CRLF follows the final line.
            PrintTextLine lastTextLine = sPosLines.LastOrDefault();

            foreach (PrintTextLine ttl in sPosLines)
            {
                string sSep = "";
                if (!withLineBreaks)
                {
                    // The first line and empty lines get no separator. Example: "Beton-" then
                    // "schalung" becomes "Betonschalung", while "Beton-" then "Schalung" becomes
                    // "Beton- Schalung", because S differs from its lower-case form; a first
                    // character without case, such as a digit, also counts as lower case here.
                    if (!string.IsNullOrEmpty(sResult) && !string.IsNullOrEmpty(ttl.d_sText))
                    {
                        sSep = " ";
                        if (sResult.EndsWith("-"))
                        {
                            string ttlText = ttl.d_sText.Substring(0, 1);
                            string ttlTextLwr = ttlText.ToLower();

                            if (ttlText == ttlTextLwr)
                            {
                                sResult = sResult.Substring(0, sResult.Length - 1);
                                sSep = "";
                            }
                        }
                    }
                }

                sResult = sResult + sSep + ttl.d_sText;
                // The first underlined line ends the entry: its text is kept, later lines are
                // ignored and no CRLF is added after it.
                if (ttl.d_doUnderline)
                {
                    break;
                }

                if (withLineBreaks && ttl != lastTextLine)
                {
                    sResult += "\r\n";
                }
            }
            return sResult;
        }

        /// <summary>
        /// Runs the static extraction with the block's content type and auto-replace option; the
        /// fields are passed by ref, so the results land directly in d_sPosLines,
        /// d_sCRBVarNumPosLines and d_iNumCRBVars.
        /// </summary>
        protected void ExtractPosTextlines(KatalogPosition dPos,
            bool withCRBVarNum,
            bool doubleWidth)
        {
            ExtractPosTextlines(dPos,
            withCRBVarNum,
            doubleWidth,
            d_theContentTypeToPrint,
            d_autoReplaceInvalidSuchtitel,
            ref d_sPosLines,
            ref d_sCRBVarNumPosLines,
            ref d_iNumCRBVars);
        }

        /// <summary>
        /// Turns the first iMax lines of the chosen text into PrintTextLine entries and appends
        /// them to sPosLines without clearing it. A line followed by the 30-hyphen line is flagged
        /// as underlined and the hyphen line is skipped. With doubleWidth, two consecutive lines
        /// are merged into one unless the second starts a new paragraph; an underlined or final
        /// line with nothing pending is emitted alone, and a line still pending at the end is
        /// emitted after the loop.
        /// </summary>
        protected static void ExtractPosTextlines(KatalogPosition dPos,
            bool withCRBVarNum,
            bool doubleWidth,
            PrintContentType theContentTypeToPrint,
            bool autoReplaceInvalidSuchtitel,
            ref List<PrintTextLine> sPosLines,
            ref List<string> sCRBVarNumPosLines,
            ref int iNumCRBVars)
        {
            int iMax;
            IPositionstext theText = GetTextToPrint(dPos, theContentTypeToPrint,
                autoReplaceInvalidSuchtitel,
                out iMax);

            // Index of the last line to process; in double-width mode it makes a final unpaired
            // line go out at once instead of waiting. For iMax 0 or 1 it is 0.
            int idxLastTtl = iMax > 1 ? iMax - 1 : 0;
            // Index of the hyphen line already used as an underline, so the loop skips it on the
            // next pass; -1 matches no index.
            int iLastUe = -1;

            PrintTextLine mergeTextLine = null;

            for (int idxTtl = 0; idxTtl < iMax; idxTtl++)
            {
                if (idxTtl == iLastUe)
                {
                    continue; // die Ue-Zeile ist bereits gemerged, wird nicht ein zweites Mal verarbeitet
                }

                ITextzeile ctlX = theText.GetTextzeile(idxTtl);

                PrintTextLine ptlTemp = new PrintTextLine();
                ptlTemp.d_iOrigLineNum = idxTtl;
                ptlTemp.d_sText = ctlX.Text;
                // Read before merging: a line starting with the paragraph marker is never appended
                // to the pending line.
                bool isStartingNewAbsatz = ctlX.Text.StartsWith(d_crbIsNewAbsatzMarker);


                string sVarNum;
                if (withCRBVarNum)
                {
                    sVarNum = ctlX.VariableNr;
                    sCRBVarNumPosLines.Add(sVarNum);
                    // Lines whose variable number text is <VarNumNotSet> are still listed but not
                    // counted.
                    if (sVarNum.CompareTo("<VarNumNotSet>") != 0)
                    {
                        iNumCRBVars++;
                    }
                    ptlTemp.d_sCRBVarNum = sVarNum;
                }

                int idxNextTtl = idxTtl + 1;
                if (idxNextTtl < theText.CountTextzeilen) // voll: ueberSchreiben30 (short wäre: "-----")
                {
                    ITextzeile ctlNextX = theText.GetTextzeile(idxNextTtl);
                    bool doUnderline = (ctlNextX.Text.CompareTo(d_crbUnderline30Text) == 0);

                    if (doUnderline)
                    {
                        iLastUe = idxNextTtl;
                        ptlTemp.d_doUnderline = true;
                    }
                }

                if (!doubleWidth)
                {
                    sPosLines.Add(ptlTemp);
                }
                else
                {
                    // Nothing pending: an underlined line goes out alone, a non-final line becomes
                    // pending, and the final line goes out alone.
                    if (mergeTextLine == null)
                    {
                        if (ptlTemp.d_doUnderline)
                        {
                            sPosLines.Add(ptlTemp); // das LV-Zeichen, oder die Kurzfassung wird einfach nur in ein eigenen Block gedruckt
                        }
                        else
                        {
                            if (idxTtl != idxLastTtl)
                            {
                                mergeTextLine = ptlTemp;
                            }
                            else
                            {
                                sPosLines.Add(ptlTemp);
                                mergeTextLine = null;
                            }
                        }
                    }
                    else
                    {
                        // The pending line is emitted unmerged and the paragraph line becomes the
                        // new pending line.
                        if (isStartingNewAbsatz)
                        {
                            sPosLines.Add(mergeTextLine);
                            mergeTextLine = ptlTemp;
                        }
                        else
                        {
                            // The merged line takes the second line's index and underline flag, so
                            // an underline under the second half applies to the whole merged line.
                            mergeTextLine.d_isDoubleWidthMergedLine = true;

                            mergeTextLine.d_iOrigLineNumPart2 = ptlTemp.d_iOrigLineNum;
                            mergeTextLine.d_doUnderline = ptlTemp.d_doUnderline;

                            string sMerged = "";
                            string sText1 = mergeTextLine.d_sText;
                            string sText2 = ptlTemp.d_sText;
                            // An empty second text leaves the first text unchanged, but the line
                            // still counts as merged and keeps both indices.
                            if (string.IsNullOrEmpty(sText2))
                            {
                                sMerged = sText1;
                            }
                            else
                            {
                                // isNomen is true when the first character equals its upper-case
                                // form, which also holds for digits and punctuation. Examples:
                                // "Stahl-" + "träger" gives "Stahlträger", "Stahl-" + "Träger"
                                // gives "Stahl-Träger", "Stahl" + "träger" gives "Stahl träger",
                                // and a first text ending in a space is joined directly.
                                string q = sText2.Substring(0, 1);
                                string qx = q.ToUpper();
                                bool isNomen = (q == qx);

                                if (sText1.Length > 1 && sText1.EndsWith("-") && !isNomen)
                                {
                                    sMerged = sText1.Substring(0, sText1.Length - 1) + sText2;
                                }
                                else if (sText1.EndsWith("-"))
                                {
                                    sMerged = sText1 + sText2;
                                }
                                else if (sText1.EndsWith(" "))
                                {
                                    sMerged = sText1 + sText2;
                                }
                                else
                                {
                                    sMerged = sText1 + " " + sText2;
                                }
                            }
                            mergeTextLine.d_sText = sMerged;
                            sPosLines.Add(mergeTextLine);
                            mergeTextLine = null;

                        }
                    }
                }
            }

            // Emits a line left pending when the loop ended, for example when the last line was
            // skipped as a hyphen line or a paragraph marker split the last pair.
            if (mergeTextLine != null)
            {
                sPosLines.Add(mergeTextLine);
            }
        }

        /// <summary>
        /// For catalogue prints only, sets bold and italic on the run from the text context; for
        /// other documents, or a null run, the run is not changed. Full fixed text and all-fixed
        /// variable text become bold, repeat-position fixed text and variable parts italic, fixed
        /// parts and the unit plain.
        /// </summary>
        protected static void ApplyPrintFormat(Run r,
            bool isKatalog,
            PosTextContext ctx)
        {
            if (r != null)
            {
                if (isKatalog)
                {
                    bool isBold = false;
                    bool isItalic = false;

                    switch (ctx)
                    {
                        case PosTextContext.eFullFixText:
                            isBold = true;
                            isItalic = false;
                            break;

                        case PosTextContext.eFullFixTextRepeatPos:
                            isBold = false;
                            isItalic = true;
                            break;

                        case PosTextContext.eAllFixTextVar:
                            isBold = true;
                            isItalic = false;
                            break;

                        case PosTextContext.eFixTextPart:
                            isBold = false;
                            isItalic = false;
                            break;

                        case PosTextContext.eVarTextPart:
                            isBold = false;
                            isItalic = true;
                            break;

                        case PosTextContext.eMengenEinheit:
                            isBold = false;
                            isItalic = false;
                            break;

                        case PosTextContext.eNotSet:
                            break;

                        default:
                            break;
                    }
                    // Both flags are set even for eNotSet, which clears any bold or italic the run
                    // already had.
                    r.Font.Bold = isBold;
                    r.Font.Italic = isItalic;
                }
            }
        }

        /// <summary>
        /// Uses the same text choice and line count as ExtractPosTextlines and passes them, with
        /// the position number and d_prependMarkers, to PrintDevisPosKonverter. The as-cast gives
        /// null when the chosen text is not a Positionstext.
        /// </summary>
        protected void ConvertToPrintTxPos(KatalogPosition dPos)
        {
            int iMax;
            IPositionstext theText = GetTextToPrint(dPos, d_theContentTypeToPrint,
                d_autoReplaceInvalidSuchtitel,
                out iMax);

            Positionstext thePT = theText as Positionstext;

            d_printTxPos = PrintDevisPosKonverter.ToPrintTxPos(
                dPos.Posnum,
                thePT,
                iMax,
                d_prependMarkers);
        }
        #endregion // Help

        #region Tabellen für Katalog und Leistungsverzeichnis
        /// <summary>
        /// <br/>Ob für das LEistungsverzeichnis eine 1.3 spaltige Tabelle gebraucht wird, ist noch offen. Zunächst
        /// wird erst mal nur die 2-Spaltige Form gebraucht.
        /// </summary>
        protected Table BuildDevisStandardPosTable1Row2Cells(
            Document aDoc,
            bool printDoubledWidth,
            bool cell2BottomBorder,
            bool cell2LongVersion,
            double cell2LongVersionAddMM,
            bool allowPageBreak,
            out double c1PosNumWmm,
            out double c2PosTextWmm)
        {
            return BuildStandardPosTable1Row2Cells(
                aDoc,
                printDoubledWidth,
                cell2BottomBorder,
                cell2LongVersion,
                cell2LongVersionAddMM,
                allowPageBreak,
                out c1PosNumWmm,
                out c2PosTextWmm);
        }

        /// <summary>
        /// Same as the Devis variant above: forwards its arguments unchanged to
        /// BuildStandardPosTable1Row2Cells.
        /// </summary>
        protected Table BuildKatalogStandardPosTable1Row2Cells(
            Document aDoc,
            bool printDoubledWidth,
            bool cell2BottomBorder,
            bool cell2LongVersion,
            double cell2LongVersionAddMM,
            bool allowPageBreak,
            out double c1PosNumWmm,
            out double c2PosTextWmm)
        {
            return BuildStandardPosTable1Row2Cells(
                aDoc,
                printDoubledWidth,
                cell2BottomBorder,
                cell2LongVersion,
                cell2LongVersionAddMM,
                allowPageBreak,
                out c1PosNumWmm,
                out c2PosTextWmm);
        }

        /// <summary>
        /// Builds a one-row table with a position-number cell and a text cell and returns both
        /// widths in millimetres. The normal text width covers the text, type, quantity and unit
        /// columns; double width adds the price column plus a fixed 28 mm. cell2LongVersionAddMM is
        /// added to the text cell only when cell2LongVersion is set, and passing -1 as the merge
        /// row means no cells are merged.
        /// </summary>
        protected Table BuildStandardPosTable1Row2Cells(
            Document aDoc,
            bool printDoubledWidth,
            bool cell2BottomBorder,
            bool cell2LongVersion,
            double cell2LongVersionAddMM,
            bool allowPageBreak,
            out double c1PosNumWmm,
            out double c2PosTextWmm)
        {
            c1PosNumWmm = DevisPosCellWs.d_mmPOS;
            if (printDoubledWidth)
            {
                c2PosTextWmm = DevisPosCellWs.d_mmTEXTorMEGL + DevisPosCellWs.d_mmART
                     + DevisPosCellWs.d_mmMENGE + DevisPosCellWs.d_mmMEH + DevisPosCellWs.d_mmPREIS
                     + 28.0;
            }
            else
            {
                c2PosTextWmm = DevisPosCellWs.d_mmTEXTorMEGL + DevisPosCellWs.d_mmART
                     + DevisPosCellWs.d_mmMENGE + DevisPosCellWs.d_mmMEH;
            }

            if (cell2LongVersion)
            {
                c2PosTextWmm += cell2LongVersionAddMM;
            }

            return BuildPosTableWithNRow2or3Cells(aDoc, 1, 2, c1PosNumWmm, c2PosTextWmm, 0.0, 0.0, -1, cell2BottomBorder,
                allowPageBreak);
        }



        /// <summary>
        /// Builds a one-row table with four cells: number, text, unit and image. In the long
        /// version the unit cell shrinks to eps and the extra width moves from the image cell to
        /// the text cell. Otherwise, for fonts of 8 pt or less, part of the extra width moves from
        /// the image cell into the unit cell. In both cases the image cell then gets 5 mm more.
        /// </summary>
        protected Table BuildKatalogStandardPosTable1Row3Cells(
            Document aDoc,
            bool printDoubledWidth,
            bool cell2BottomBorder,
            bool cell2LongVersion,
            double cell2LongVersionAddMM,
            bool allowPageBreak,
            out double c1PosNumWmm,
            out double c2PosTextWmm,
            out double c3PosMehWmm,
            out double c4PosImageWmm)
        {
            c1PosNumWmm = DevisPosCellWs.d_mmPOS;
            if (printDoubledWidth)
            {
                c2PosTextWmm = DevisPosCellWs.d_mmTEXTorMEGL + DevisPosCellWs.d_mmART
                     + DevisPosCellWs.d_mmMENGE + DevisPosCellWs.d_mmMEH + DevisPosCellWs.d_mmPREIS
                     + 28.0;
            }
            else
            {
                c2PosTextWmm = DevisPosCellWs.d_mmTEXTorMEGL + DevisPosCellWs.d_mmART
                     + DevisPosCellWs.d_mmMENGE + DevisPosCellWs.d_mmMEH
                     - DevisPosCellWs.d_mmKatalogTEXTvsRAND_Shift;
            }
            // Width of the unit cell in the long version, in millimetres; mehDiff is how much
            // narrower that is than the normal unit column.
            double eps = 2.0;
            double mehNormal = DevisPosCellWs.d_mmMEH;
            double mehDiff = mehNormal - eps;

            if (cell2LongVersion)
            {
                c3PosMehWmm = eps;
            }
            else
            {
                c3PosMehWmm = mehNormal;
            }
            // The image cell gets price, amount and the catalogue shift minus the unit cell, so
            // before the changes below the unit and image cells together equal that sum.
            c4PosImageWmm = DevisPosCellWs.d_mmPREIS
                + DevisPosCellWs.d_mmBETRAG + DevisPosCellWs.d_mmKatalogTEXTvsRAND_Shift - c3PosMehWmm;

            if (cell2LongVersion)
            {
                c2PosTextWmm += cell2LongVersionAddMM;
                c4PosImageWmm -= cell2LongVersionAddMM;
            }
            else
            {
                // Example with a 10 mm unit column and 15 mm extra: mehDiff is 8, so 7 mm move
                // from the image cell to the unit cell, which becomes 17 mm, while the sum of the
                // two stays the same.
                if (!(d_fontSize > 8.0))
                {
                    c4PosImageWmm -= (cell2LongVersionAddMM - mehDiff);
                    c3PosMehWmm += (cell2LongVersionAddMM - mehDiff); // in der eps-Zone am Rand MEH+IMAGE nur anfügen, wenn cell2LongVersion != true

                }
            }
            c4PosImageWmm += 5.0;
            return BuildPosTableWithNRow2or3Cells(aDoc, 1, 4, 
                c1PosNumWmm, c2PosTextWmm, c3PosMehWmm, c4PosImageWmm, -1, cell2BottomBorder,
                allowPageBreak);
        }


        /// <summary>
        /// Creates iNumRows rows of iNumCells cells; cells 0 to 3 get the widths c1Wmm to c4Wmm and
        /// any further cell gets 0. Borders are cleared first; cell 1 may then get a single 0.5 mm
        /// bottom border, and in row iRowIdxDoHorzMerge cells 0 and 1 are merged. The table is
        /// created for aDoc but not inserted, so the caller places it.
        /// </summary>
        protected Table BuildPosTableWithNRow2or3Cells(
            Document aDoc, int iNumRows, int iNumCells,
            double c1Wmm, double c2Wmm, double c3Wmm, double c4Wmm,
            int iRowIdxDoHorzMerge,
            bool cell2BottomBorder,
            bool allowPageBreak)
        {
            Table aPosTable = new Table(aDoc);
            for (int iR = 0; iR < iNumRows; iR++)
            {
                Row aRow = new Row(aDoc);
                aPosTable.Rows.Add(aRow);
                for (int iC = 0; iC < iNumCells; iC++)
                {
                    Cell aCell = ATools.AddNewCell(aDoc, aRow);

                    double wmm = 0.0;
                    switch (iC)
                    {
                        case 0:
                            wmm = c1Wmm;
                            break;

                        case 1:
                            wmm = c2Wmm;
                            break;

                        case 2:
                            wmm = c3Wmm;
                            break;

                        case 3:
                            wmm = c4Wmm;
                            break;

                        default:
                            break;
                    }

                    aCell.CellFormat.Borders.ClearFormatting();
                    aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(wmm);
                    aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                    if (cell2BottomBorder && iC == 1)
                    {
                        aCell.CellFormat.Borders.Bottom.LineStyle = LineStyle.Single;
                        aCell.CellFormat.Borders.Bottom.LineWidth = ConvertUtil.MillimeterToPoint(0.5);
                    }

                    if (iR == iRowIdxDoHorzMerge)
                    {
                        if (iC == 0)
                        {
                            aCell.CellFormat.HorizontalMerge = CellMerge.First;
                        }
                        if (iC == 1)
                        {
                            aCell.CellFormat.HorizontalMerge = CellMerge.Previous;
                        }
                    }

                    DebugApplyBorderFramesIf(aCell.CellFormat.Borders);
                }
                // allowPageBreak false stops a row from splitting across pages.
                aRow.RowFormat.AllowBreakAcrossPages = allowPageBreak;
            }
            return aPosTable;
        }

        /// <summary>
        /// Variable table with three cells per row, or four when c4Wmm is not zero. omitCell1 skips
        /// creating cell 0, so the created cells shift down by one in the row while keeping the
        /// widths c2Wmm to c4Wmm. In row iRowIdxVarNum00 the first created cell starts a horizontal
        /// merge and the others continue it, so that row shows as one wide cell. Unlike the
        /// position table, borders are not cleared here.
        /// </summary>
        protected Table BuildVarTableWithNRow3or4Cells(
            Document aDoc, int iNumRows,
            bool omitCell1, 
            double c1Wmm, double c2Wmm, double c3Wmm, double c4Wmm,
            int iRowIdxVarNum00,
            bool allowPageBreak)
        {
            int iNumCells = 3;
            // Exact comparison with 0.0: any non-zero width, however small, adds the fourth cell.
            if (c4Wmm != 0.0)
            {
                iNumCells = 4;
            }

            Table aPosTable = new Table(aDoc);
            for (int iR = 0; iR < iNumRows; iR++)
            {
                Row aRow = new Row(aDoc);
                aPosTable.Rows.Add(aRow);
                for (int iC = 0; iC < iNumCells; iC++)
                {
                    if (!omitCell1 || iC != 0)
                    {
                        Cell aCell = ATools.AddNewCell(aDoc, aRow);

                        double wmm = 0.0;
                        switch (iC)
                        {
                            case 0:
                                wmm = c1Wmm;
                                break;

                            case 1:
                                wmm = c2Wmm;
                                break;

                            case 2:
                                wmm = c3Wmm;
                                break;

                            case 3:
                                wmm = c4Wmm;
                                break;

                            default:
                                break;
                        }

                        aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(wmm);
                        aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                        if (iR == iRowIdxVarNum00)
                        {
                            bool isCFirst = false;
                            bool isCSecond = false;
                            if (!omitCell1)
                            {
                                isCFirst = (iC == 0);
                                isCSecond = (iC == 1 || iC == 2 || iC == 3);
                            }
                            else
                            {
                                isCFirst = (iC == 1);
                                isCSecond = (iC == 2 || iC == 3);
                            }

                            if (isCFirst)
                            {
                                aCell.CellFormat.HorizontalMerge = CellMerge.First;
                            }
                            if (isCSecond)
                            {
                                aCell.CellFormat.HorizontalMerge = CellMerge.Previous;
                            }
                        }

                        DebugApplyBorderFramesIf(aCell.CellFormat.Borders);
                    }
                }
                aRow.RowFormat.AllowBreakAcrossPages = allowPageBreak;
            }
            return aPosTable;
        }

		// erfundene Abwärts-Kompatibilität
		public void ReadUserOptionsPOSDAT(out bool printsSmallRange, out bool printsFullRange, out int iUserMaxPicPerRow)
		{
            // erfundene Abwärts-Kompatibilität: als SmallRange wird beim Prag-Pdf immer PngPreviews gedruckt,
            // als FullRange wurde immer das Fullsize-Image gedruckt.
            printsSmallRange = true;
			printsFullRange = false;
			iUserMaxPicPerRow = 2; // default bisher

            // die dateiname::imagealttext wird anfangs immer gedruckt, keine Option vorhanden bisher

            bool? optPrintSmallRange = d_kontextDatenOpts.d_posDateienOpts.d_imgOpts.PrintSmallRange;
			bool? optPrintFullRange = d_kontextDatenOpts.d_posDateienOpts.d_imgOpts.PrintFullRange;
            // When neither option is set, small range is on and full range off. When at least one
            // is set, the unset one falls back to the same defaults, so both can end up true or
            // both false; for example small false with full unset gives neither range.
            if (!optPrintSmallRange.HasValue && !optPrintFullRange.HasValue)
            {
                printsSmallRange = true;
                printsFullRange = false;
            }
            else
            {
                printsSmallRange = optPrintSmallRange ?? true;
                printsFullRange = optPrintFullRange ?? false;
            }
			// The option value replaces the 2 set above; the table builders give a multi-image
			// entry with more than one image zero rows when this is 0 or less.
			iUserMaxPicPerRow = d_kontextDatenOpts.d_posDateienOpts.d_imgOpts.MaxImgPerLine;
		}

        /// <summary>
        /// Same rules as the POSDAT variant, read from the product-detail image options instead of
        /// the position-file options.
        /// </summary>
        public void ReadUserOptionsPRDDETAIL(out bool printsSmallRange, out bool printsFullRange, out int iUserMaxPicPerRow)
		{
            // erfundene Abwärts-Kompatibilität: als SmallRange wird beim Prag-Pdf immer PngPreviews gedruckt,
            // als FullRange wurde immer das Fullsize-Image gedruckt.
            printsSmallRange = true;
			printsFullRange = false;
			iUserMaxPicPerRow = 2; // default bisher

            // die dateiname::imagealttext wird anfangs immer gedruckt, keine Option vorhanden bisher

            bool? optPrintSmallRange = d_kontextDatenOpts.d_prdDetailOpts.d_imgOpts.PrintSmallRange;
			bool? optPrintFullRange = d_kontextDatenOpts.d_prdDetailOpts.d_imgOpts.PrintFullRange;
            if (!optPrintSmallRange.HasValue && !optPrintFullRange.HasValue)
            {
                printsSmallRange = true;
                printsFullRange = false;
            }
            else
            {
                printsSmallRange = optPrintSmallRange ?? true;
                printsFullRange = optPrintFullRange ?? false;
            }
			iUserMaxPicPerRow = d_kontextDatenOpts.d_prdDetailOpts.d_imgOpts.MaxImgPerLine;
		}

        /// <summary>
        /// Builds an empty row layout for position files, throwing on an empty list. Each entry
        /// adds one row for a file-name or single-image line, ceil(images / images per row) rows
        /// for a multi-image line, and no row for other usages or a null image list. All rows share
        /// one cell layout chosen from the variable-number and range options, and none may break
        /// across pages.
        /// </summary>
        public Table BuildPOSDATA_Table(Document aDoc, List<DataPOSDAT> dataList)
        {
            if (dataList.Count == 0)
            {
                throw new ArgumentOutOfRangeException("PosPrintBlock::BuildPOSDATATable dataList ist ungültig, weil leer!");
            }

            Table aPosTable = new Table(aDoc);
	
			bool printsSmallRange, printsFullRange;
			int iUserMaxPicPerRow;
			// The options are read once per table, so every row uses the same layout.
			ReadUserOptionsPOSDAT(out printsSmallRange, out printsFullRange, out iUserMaxPicPerRow);

            for (int i = 0; i < dataList.Count; i++)
            {
                DataPOSDAT aData = dataList[i];

                int iRowPerPicFactor = 0;
                if (aData.e_usage == DataPOSDAT.Usage.eFileNameLine || aData.e_usage == DataPOSDAT.Usage.eSingleImageLine)
                {
                    iRowPerPicFactor = 1;
                }
                if (aData.e_usage == DataPOSDAT.Usage.eMultiImageLine)
                {
                    if (aData.d_posDataImageList != null)
                    {
                        int numImg = aData.d_posDataImageList.Count;
                        if (numImg == 1)
                        {
                            iRowPerPicFactor = 1;
                        }
                        else
                        {
                            // Example: 5 images with 2 per row give ceil(2.5) = 3 rows; a per-row
                            // setting of 0 or less gives 0 rows.
                            double fNum = iUserMaxPicPerRow > 0 ? numImg / (double)iUserMaxPicPerRow : 0.0;
                            double fNumOfLines = Math.Ceiling(fNum);

                            iRowPerPicFactor = Convert.ToInt32(fNumOfLines);
                        }
                    }
                }
                for (int j = 0; j < iRowPerPicFactor; j++)
                {
                    Row aRow = new Row(aDoc);
                    aPosTable.Rows.Add(aRow);

                    int iNumCells = 0;
                    double iTotalWidthMM = 0.0;

                    int iRCVarnr = -1;
                    int iRCImageOrFileName = -1;

                    double mmVarnr = 0.0;
                    double mmImageOrFileName = 0.0;
                    bool setLastCellToMax = true;
                    // Four layouts exist: small or full range, each with or without a
                    // variable-number column. The checks run in order, so when both ranges are set
                    // the full-range layout wins, and when neither is set the row gets no cells.
                    if (d_writeCRBVarNums)
                    {
                        if (printsSmallRange)
                        {
                            iRCVarnr = DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_icVARNR;
                            iRCImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_icImageOrFileName;
                            mmVarnr = DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_mmVARNR;
                            mmImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_mmImageOrFileName;
                            iNumCells = DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_iNumCellsLine;
                            setLastCellToMax = false;
                        }
                    }
                    if (!d_writeCRBVarNums)
                    {
                        if (printsSmallRange)
                        {
                            iRCImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_icImageOrFileName;
                            mmImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_mmImageOrFileName;
                            iNumCells = DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_iNumCellsLine;
                            setLastCellToMax = false;
                        }
                    }
                    if (d_writeCRBVarNums)
                    {
                        if (printsFullRange)
                        {
                            iRCVarnr = DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_icVARNR;
                            iRCImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_icImageOrFileName;
                            mmVarnr = DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_mmVARNR;
                            mmImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_mmImageOrFileName;
                            iNumCells = DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_iNumCellsLine;
                            setLastCellToMax = true;
                        }
                    }
                    if (!d_writeCRBVarNums)
                    {
                        if (printsFullRange)
                        {
                            iRCImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_icImageOrFileName;
                            mmImageOrFileName = DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_mmImageOrFileName;
                            iNumCells = DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_iNumCellsLine;
                            setLastCellToMax = true;
                        }
                    }

                    int iLastCell = iNumCells - 1;

                    for (int z = 0; z < iNumCells; z++)
                    {
                        Cell aCell = ATools.AddNewCell(aDoc, aRow);

                        double width_mm = 0.0;
                        // A cell whose index matches none of the layout columns keeps width 0.
                        if (z == DevisPosCellWs.DevisPosDateienCellWs.d_icDist00)
                        {
                            width_mm = DevisPosCellWs.DevisPosDateienCellWs.d_mmDist00;
                        }
                        if (z == iRCVarnr)
                        {
                            width_mm = mmVarnr;
                        }
                        if (z == iRCImageOrFileName)
                        {
                            width_mm = mmImageOrFileName;
                        }

                        // In full-range layouts the last cell takes the rest of the print width,
                        // d_printAreaWPnts minus the widths already placed; the running total
                        // holds points, because it adds up CellFormat.Width.
                        if (z == iLastCell && setLastCellToMax != false)
                        {
                            aCell.CellFormat.Width = d_printAreaWPnts - iTotalWidthMM;
                        }
                        else
                        {
                            aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                        }
                        iTotalWidthMM += aCell.CellFormat.Width;

                        aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                        DebugApplyBorderFramesIf(aCell.CellFormat.Borders);
                    }
                    aRow.RowFormat.AllowBreakAcrossPages = false;
                }
            }

            ATools.SetTablePadding(aPosTable, 0.25, 0.25);
            return aPosTable;
        }

        /// <summary>
        /// Same layout scheme as BuildPOSDATA_Table, for product details, and it also throws on an
        /// empty list. eAdressLine, file-name, single-image, file-name-and-type and
        /// eOderGleichwertigesProduktLine entries add one row each, text-block lines one row per
        /// entry in d_prdTextbausteinList, and multi-image lines ceil(images / images per row).
        /// Unlike the POSDAT table, these rows may break across pages.
        /// </summary>
        public Table BuildPRDDETAIL_Table(Document aDoc, List<DataPRDDETAIL> dataList)
        {
            if (dataList.Count == 0)
            {
                throw new ArgumentOutOfRangeException("PosPrintBlock::BuildPRDDETAIL_Table dataList ist ungültig, weil leer!");
            }

            Table aTable = new Table(aDoc);
	
			bool printsSmallRange, printsFullRange;
			int iUserMaxPicPerRow;
			ReadUserOptionsPRDDETAIL(out printsSmallRange, out printsFullRange, out iUserMaxPicPerRow);

            for (int i = 0; i < dataList.Count; i++)
            {
                DataPRDDETAIL aData = dataList[i];

                int iRowPerItemFactor = 0;
                if (aData.e_usage == DataPRDDETAIL.Usage.eAdressLine
                    || aData.e_usage == DataPRDDETAIL.Usage.eFileNameLine
                    || aData.e_usage == DataPRDDETAIL.Usage.eSingleImageLine
                    || aData.e_usage == DataPRDDETAIL.Usage.eFileNameAndTypeLine
                    || aData.e_usage == DataPRDDETAIL.Usage.eOderGleichwertigesProduktLine)
                {
                    iRowPerItemFactor = 1;
                }
                if (aData.e_usage == DataPRDDETAIL.Usage.eTextbausteinLine)
                {
                    iRowPerItemFactor = aData.d_prdTextbausteinList.Count;
                }

                if (aData.e_usage == DataPRDDETAIL.Usage.eMultiImageLine)
                {
                    if (aData.d_posDataImageList != null)
                    {
                        int numImg = aData.d_posDataImageList.Count;
                        if (numImg == 1)
                        {
                            iRowPerItemFactor = 1;
                        }
                        else
                        {
                            double fNum = iUserMaxPicPerRow > 0 ? numImg / (double)iUserMaxPicPerRow : 0.0;
                            double fNumOfLines = Math.Ceiling(fNum);

                            iRowPerItemFactor = Convert.ToInt32(fNumOfLines);
                        }
                    }
                }

                for (int j = 0; j < iRowPerItemFactor; j++)
                {
                    Row aRow = new Row(aDoc);
                    aTable.Rows.Add(aRow);

                    int iNumCells = 0;
                    double iTotalWidthMM = 0.0;

                    int iRCVarnr = -1;
                    int iRCTextOrImage = -1;

                    double mmVarnr = 0.0;
                    double mmTextOrImage = 0.0;
                    bool setLastCellToMax = true;
                    if (d_writeCRBVarNums)
                    {
                        if (printsSmallRange)
                        {
                            iRCVarnr = DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_icVARNR;
                            iRCTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_icTextOrImage;
                            mmVarnr = DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_mmVARNR;
                            mmTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_mmTextOrImage;
                            iNumCells = DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_iNumCellsLine;
                            setLastCellToMax = false;
                        }
                    }
                    if (!d_writeCRBVarNums)
                    {
                        if (printsSmallRange)
                        {
                            iRCTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_icTextOrImage;
                            mmTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_mmTextOrImage;
                            iNumCells = DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_iNumCellsLine;
                            setLastCellToMax = false;
                        }
                    }
                    if (d_writeCRBVarNums)
                    {
                        if (printsFullRange)
                        {
                            iRCVarnr = DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_icVARNR;
                            iRCTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_icTextOrImage;
                            mmVarnr = DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_mmVARNR;
                            mmTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_mmTextOrImage;
                            iNumCells = DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_iNumCellsLine;
                            setLastCellToMax = true;
                        }
                    }
                    if (!d_writeCRBVarNums)
                    {
                        if (printsFullRange)
                        {
                            iRCTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_icTextOrImage;
                            mmTextOrImage = DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_mmTextOrImage;
                            iNumCells = DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_iNumCellsLine;
                            setLastCellToMax = true;
                        }
                    }

                    int iLastCell = iNumCells - 1;

                    for (int z = 0; z < iNumCells; z++)
                    {
                        Cell aCell = ATools.AddNewCell(aDoc, aRow);

                        double width_mm = 0.0;
                        // The leading distance column uses the position-files layout index and
                        // width, not a product-detail constant.
                        if (z == DevisPosCellWs.DevisPosDateienCellWs.d_icDist00)
                        {
                            width_mm = DevisPosCellWs.DevisPosDateienCellWs.d_mmDist00;
                        }
                        if (z == iRCVarnr)
                        {
                            width_mm = mmVarnr;
                        }
                        if (z == iRCTextOrImage)
                        {
                            width_mm = mmTextOrImage;
                        }

                        if (z == iLastCell && setLastCellToMax != false)
                        {
                            aCell.CellFormat.Width = d_printAreaWPnts - iTotalWidthMM;
                        }
                        else
                        {
                            aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                        }
                        iTotalWidthMM += aCell.CellFormat.Width;

                        aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                        DebugApplyBorderFramesIf(aCell.CellFormat.Borders);
                    }
                    aRow.RowFormat.AllowBreakAcrossPages = true;
                }
            }

            ATools.SetTablePadding(aTable, 0.25, 0.25);
            return aTable;
        }

		/// <summary>
		/// Builds the MEGL table layout, throwing on an empty list. Each entry gets a first row,
		/// then one more row for each of Gruppe02a, Gruppe02b, VRG and MWStSatz it has, in that
		/// order, and then its Ausmass rows. versShort uses only the MEGL first-line cells; the
		/// long form adds the general position columns, shifted by d_icLine1OffsetGrp3.
		/// </summary>
		protected Table BuildMEGLTable(Document aDoc, List<DataMEGL> dataList, bool versShort)
		{
			if (dataList.Count == 0)
			{
				throw new ArgumentOutOfRangeException(
					"PosPrintBlock:BuildMEGLTable: dataList ist ungültig, weil leer!");
			}

			// A list made of a single total line gets no underline borders at all.
			bool istNurTotal = ((dataList.Count == 1 )&& dataList[0].e_usage == DataMEGL.Usage.eTotalLine);
			// A total line anywhere in the list enables the end-of-data underline described below.
			bool hasAnyTotalDataLine = dataList.Count(
				dX => dX.e_usage == DataMEGL.Usage.eTotalLine) >= 1;

			// The key-cell separators are drawn only when DataMEGL.d_simulateBordersRL is false;
			// the same flag is passed on to the group rows.
			bool setGruppen2PrintBorderLR = !DataMEGL.d_simulateBordersRL;
			bool setGruppen3PrintBorderLR = setGruppen2PrintBorderLR;

			Table aTable_MEGL = new Table(aDoc);

			// Example: for [data, data, total], Count is 3 and iNumDataLines is 2, so entry 1, the
			// data line just before the total, gets the end-of-data underline.
			int iNumDataLines = (dataList.Count >= 1) ? (dataList.Count - 1) : 0;
			for (int i = 0; i < dataList.Count; i++)
			{
				DataMEGL aData = dataList[i];
				int iNumLines = 1;
				if (aData.HasGruppe02a())
				{
					iNumLines++;
				}
				if (aData.HasGruppe02b())
				{
					iNumLines++;
				}
				if (aData.HasVRG())
				{
					iNumLines++;
				}
				if (aData.HasMWStSatz())
				{
					iNumLines++;
				}

				// Row 0 is the main line; each later j takes the first group not yet placed.
				// Example: an entry with Gruppe02b and MWStSatz has 3 rows, row 1 gets Gruppe02b
				// and row 2 gets MWStSatz; with Gruppe02a and VRG, row 2 gets VRG.
				for (int j = 0; j < iNumLines; j++)
				{
					Row aRow = new Row(aDoc);
					aTable_MEGL.Rows.Add(aRow);

					if (j == 0)
					{
						int iNC = 0;
						double iTotalWidthMM = 0.0;
						int icLine1Offset = 0;
						if (versShort)
						{
							iNC = DevisPosCellWs.DevisPosMengengliederungCellWs.d_iNumCellsLine1;
						}
						else
						{
							// Long form: the general cell count minus 2, plus the MEGL first-line
							// cells.
							iNC = DevisPosCellWs.d_iNumCells - 2 + DevisPosCellWs.DevisPosMengengliederungCellWs.d_iNumCellsLine1;
							icLine1Offset = DevisPosCellWs.DevisPosMengengliederungCellWs.d_icLine1OffsetGrp3;
						}
						int iLastCell = iNC - 1;
						for (int k = 0; k < iNC; k++)
						{
							Cell aCell = ATools.AddNewCell(aDoc, aRow);

							double width_mm = 0.0;
							if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icDist00)
							{
								width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmDist00;
							}
							if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icKA)
							{
								width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmKA;
							}
							if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icOGL)
							{
								width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOGL;
							}
							if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icEA)
							{
								width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmEA;
							}

							if (k == icLine1Offset + DevisPosCellWs.d_icART)
							{
								width_mm = DevisPosCellWs.d_mmART;
							}

							if (k == icLine1Offset + DevisPosCellWs.d_icMENGE)
							{
								width_mm = DevisPosCellWs.d_mmMENGE;
							}
							if (k == icLine1Offset + DevisPosCellWs.d_icMEH)
							{
								width_mm = DevisPosCellWs.d_mmMEH;
							}
							if (k == icLine1Offset + DevisPosCellWs.d_icPREIS)
							{
								width_mm = DevisPosCellWs.d_mmPREIS;
							}
							if (k == icLine1Offset + DevisPosCellWs.d_icBETRAG)
							{
								width_mm = DevisPosCellWs.d_mmBETRAG;
							}

							// In the first row the last cell always takes the rest of the print
							// width, whether short or long form.
							if (k == iLastCell)
							{
								aCell.CellFormat.Width = d_printAreaWPnts - iTotalWidthMM;
							}
							else
							{
								aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
							}
							iTotalWidthMM += aCell.CellFormat.Width;
							aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

							// Separators around the key cells are drawn on data lines only: KA and
							// OGL get a left line, EA left and right.
							if (aData.e_usage == DataMEGL.Usage.eDataLine)
							{
								if (setGruppen2PrintBorderLR)
								{
									if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icKA
										|| k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icOGL)
									{
										ConfiguredPrintBlock.ApplyBorderMEGLKeyCellSeparatorL(aCell.CellFormat.Borders);
									}
									if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icEA)
									{
										ConfiguredPrintBlock.ApplyBorderMEGLKeyCellSeparatorLR(aCell.CellFormat.Borders);
									}
								}
							}

							// The quantity and amount cells are underlined only when the list is
							// more than a lone total: a total line gets the total underline, and
							// the data line at index iNumDataLines - 1 gets the end-of-data
							// underline if the list has a total line.
							if (k == icLine1Offset + DevisPosCellWs.d_icMENGE
								|| k == icLine1Offset + DevisPosCellWs.d_icBETRAG)
							{
								if (!istNurTotal)
								{
									if (aData.e_usage == DataMEGL.Usage.eTotalLine)
									{
										ConfiguredPrintBlock.ApplyBorderMEGLTotalUnderline(aCell.CellFormat.Borders);
									}
									else if (aData.e_usage == DataMEGL.Usage.eDataLine && i == (iNumDataLines - 1))
									{
										if (hasAnyTotalDataLine)
										{
											ConfiguredPrintBlock.ApplyBorderMEGLDataListEndUnderline(aCell.CellFormat.Borders);
										}
									}
								}
							}
							DebugApplyBorderFramesIf(aCell.CellFormat.Borders);
						}

						// Total lines merge the KA cell with the two cells after it into one cell.
						if (aData.e_usage == DataMEGL.Usage.eTotalLine)
						{
							aRow.Cells[DevisPosCellWs.DevisPosMengengliederungCellWs.d_icKA].CellFormat.HorizontalMerge
								= CellMerge.First;
							aRow.Cells[DevisPosCellWs.DevisPosMengengliederungCellWs.d_icKA + 1].CellFormat.HorizontalMerge
								= CellMerge.Previous;
							aRow.Cells[DevisPosCellWs.DevisPosMengengliederungCellWs.d_icKA + 2].CellFormat.HorizontalMerge
								= CellMerge.Previous;
						}
					}

					if (j == 1)
					{
						if (aData.HasGruppe02a())
						{
							BuildCellsForGruppe02a(aDoc, aRow, setGruppen2PrintBorderLR, setGruppen3PrintBorderLR);
						}
						else if (aData.HasGruppe02b())
						{
							BuildCellsForGruppe02b(aDoc, aRow, setGruppen2PrintBorderLR, setGruppen3PrintBorderLR);
						}
						else if (aData.HasVRG())
						{
							BuildCellsForVRG(aDoc, aRow);
						}
						else if (aData.HasMWStSatz())
						{
							BuildCellsForMWStSatz(aDoc, aRow);
						}
					}

					if (j == 2)
					{
						if (aData.HasGruppe02a() && aData.HasGruppe02b())
						{
							BuildCellsForGruppe02b(aDoc, aRow, setGruppen2PrintBorderLR, setGruppen3PrintBorderLR);
						}
						else if (aData.HasVRG() && (aData.HasGruppe02a() || aData.HasGruppe02b()))
						{
							BuildCellsForVRG(aDoc, aRow);
						}
						else if (aData.HasMWStSatz())
						{
							BuildCellsForMWStSatz(aDoc, aRow);
						}
					}

					if (j == 3)
					{
						if (aData.HasVRG() && aData.HasGruppe02a() && aData.HasGruppe02b())
						{
							BuildCellsForVRG(aDoc, aRow);
						}
						else if (aData.HasMWStSatz())
						{
							BuildCellsForMWStSatz(aDoc, aRow);
						}
					}

					if (j == 4)
					{
						if (aData.HasMWStSatz())
						{
							BuildCellsForMWStSatz(aDoc, aRow);
						}
					}

					aRow.RowFormat.AllowBreakAcrossPages = false;
				}

				bool hasAsmzLines = true;
				// Ausmass rows follow their entry's MEGL rows directly in the same table, before
				// the next entry starts.
				if (hasAsmzLines && aData.d_asmzDataList.Count != 0)
				{
					BuildRowsForAusmasszeilen(aDoc, aTable_MEGL, aData);
				}
			}

			ATools.SetTablePadding(aTable_MEGL, 0.25, 0.25);
			return aTable_MEGL;
		}

        /// <summary>
        /// Adds the Gruppe02a cells to an existing row. With setGruppe3BorderLR, cells from the TYP
        /// column up to the next-to-last get a left separator and the last cell gets left and
        /// right; these cells get no debug frames and no stretched last cell.
        /// </summary>
        private void BuildCellsForGruppe02a(Document aDoc, Row aRow, bool setGruppe2BorderLR, bool setGruppe3BorderLR)
        {
            int iNC = DevisPosCellWs.DevisPosMengengliederungCellWs.d_iNumCellsLine2_a;
            int iLastCell = iNC - 1;
            for (int k = 0; k < iNC; k++)
            {
                Cell aCell = ATools.AddNewCell(aDoc, aRow);

                double width_mm = 0.0;
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icDist00_a)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmDist00_a;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icOffset00_a)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOffset00_a;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icTYP_a)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmTYP_a;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icVAR_a)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmVAR_a;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icPREISVB_a)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmPREISVB_a;
                }

                aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                if (setGruppe3BorderLR)
                {
                    if (k >= DevisPosCellWs.DevisPosMengengliederungCellWs.d_icTYP_a
                        && k <= (iLastCell - 1))
                    {
                        ConfiguredPrintBlock.ApplyBorderMEGLKeyCellSeparatorL(aCell.CellFormat.Borders);
                    }
                    if (k == iLastCell)
                    {
                        ConfiguredPrintBlock.ApplyBorderMEGLKeyCellSeparatorLR(aCell.CellFormat.Borders);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as Gruppe02a with the NGL and RGL columns; the separators start at the NGL
        /// column.
        /// </summary>
        private void BuildCellsForGruppe02b(Document aDoc, Row aRow, bool setGruppe2BorderLR, bool setGruppe3BorderLR)
        {
            int iNC = DevisPosCellWs.DevisPosMengengliederungCellWs.d_iNumCellsLine2_b;
            int iLastCell = iNC - 1;
            for (int k = 0; k < iNC; k++)
            {
                Cell aCell = ATools.AddNewCell(aDoc, aRow);

                double width_mm = 0.0;
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icDist00_b)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmDist00_b;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icOffset00_b)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOffset00_b;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icNGL_b)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmNGL_b;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icRGL_b)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmRGL_b;
                }

                aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                if (setGruppe3BorderLR)
                {
                    if (k >= DevisPosCellWs.DevisPosMengengliederungCellWs.d_icNGL_b
                        && k <= (iLastCell - 1))
                    {
                        ConfiguredPrintBlock.ApplyBorderMEGLKeyCellSeparatorL(aCell.CellFormat.Borders);
                    }
                    if (k == iLastCell)
                    {
                        ConfiguredPrintBlock.ApplyBorderMEGLKeyCellSeparatorLR(aCell.CellFormat.Borders);
                    }
                }
            }
        }

        /// <summary>
        /// Adds plain VRG cells to the row: distance, offset and VRG widths, without borders.
        /// </summary>
        private void BuildCellsForVRG(Document aDoc, Row aRow)
        {
            int iNC = DevisPosCellWs.DevisPosMengengliederungCellWs.d_iNumCellsLineVRG_c;
            for (int k = 0; k < iNC; k++)
            {
                Cell aCell = ATools.AddNewCell(aDoc, aRow);

                double width_mm = 0.0;
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icDist00_c)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmDist00_c;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icOffset00_c)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOffset00_c;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icVRG_c)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmVRG_c;
                }

                aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
            }
        }

        /// <summary>
        /// Adds plain MWSt cells to the row: distance, offset and MWSt widths, without borders.
        /// </summary>
        private void BuildCellsForMWStSatz(Document aDoc, Row aRow)
        {
            int iNC = DevisPosCellWs.DevisPosMengengliederungCellWs.d_iNumCellsLineMWST_d;
            for (int k = 0; k < iNC; k++)
            {
                Cell aCell = ATools.AddNewCell(aDoc, aRow);

                double width_mm = 0.0;
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icDist00_d)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmDist00_d;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icOffset00_d)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOffset00_d;
                }
                if (k == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icMWST_d)
                {
                    width_mm = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmMWST_d;
                }

                aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
            }
        }

		/// <summary>
		/// Adds one row per Ausmass entry with a known usage to tab1; entries with an unknown
		/// usage, eNotSet included, add nothing. Data lines use the data cell layout, and all other
		/// known usages use the type-1 layout. Under a MEGL total line, entries whose usage matches
		/// the first total name to print get top padding, and those matching the last get bottom
		/// lines.
		/// </summary>
		protected void BuildRowsForAusmasszeilen(Document aDoc, Table tab1, DataMEGL parDataMEGL)
		{
			DataMEGL.Usage eDaMEGL_Usage = parDataMEGL.e_usage;

		    bool isFirstOptLine = false;
			bool isLastOptLine = false;
            DataASMZ.Usage firstUsage = DataASMZ.Usage.eNotSet;
            DataASMZ.Usage lastUsage = DataASMZ.Usage.eNotSet;

            // For MEGL lines that are not totals, first and last stay eNotSet and no entry gets
            // padding or bottom lines.
            if (eDaMEGL_Usage == DataMEGL.Usage.eTotalLine)
            {
				isFirstOptLine = true;
				isLastOptLine = true;
				firstUsage = GetFirstAsmzOptLineUsage(d_ausmassOpts);
				lastUsage = GetLastAsmzOptLineUsage(d_ausmassOpts);
            }

			List<DataASMZ> dataList = (parDataMEGL).d_asmzDataList;
			for (int i = 0; i < dataList.Count; i++)
			{
				DataASMZ aData = dataList[i];

				int iNumRows = 0;
				switch (aData.e_usage)
				{
					case DataASMZ.Usage.eSollVorausmass:
						iNumRows = 1;
						break;

					case DataASMZ.Usage.eEtpGroupHeaderLine:
						iNumRows = 1;
						break;

					case DataASMZ.Usage.eDataLine:
						iNumRows = 1;
						break;

					case DataASMZ.Usage.eEtpGroupTotalGeplantLine:
						iNumRows = 1;
						break;

					case DataASMZ.Usage.eEtpGroupTotalBisherLine:
						iNumRows = 1;
						break;

					case DataASMZ.Usage.eEtpGroupTotalNeuLine:
						iNumRows = 1;
						break;

					default:
						break;
				}

				bool isFirst = false;
				// Every entry with the matching usage is marked, not just the first one found.
				if (isFirstOptLine && aData.e_usage == firstUsage)
				{
					isFirst = true;
				}

				bool isLast = false;
				if (isLastOptLine && aData.e_usage == lastUsage)
				{
					isLast = true;
				}

                for (int j = 0; j < iNumRows; j++)
                {
                    Row aRow = new Row(aDoc);

                    tab1.Rows.Add(aRow);

                    if (j == 0)
                    {
                        switch (aData.e_usage)
                        {
                            case DataASMZ.Usage.eSollVorausmass:
                                BuildCellsForAsmzLineType1(aDoc, aRow, isFirst, isLast);
                                break;

                            case DataASMZ.Usage.eEtpGroupHeaderLine:
                                BuildCellsForAsmzLineType1(aDoc, aRow, isFirst, isLast);
                                break;

                            case DataASMZ.Usage.eDataLine:
								BuildCellsForAsmzDataLine(aDoc, j, aRow);
                                break;

                            case DataASMZ.Usage.eEtpGroupTotalGeplantLine:
                                BuildCellsForAsmzLineType1(aDoc, aRow, isFirst, isLast);
                                break;

                            case DataASMZ.Usage.eEtpGroupTotalBisherLine:
                                BuildCellsForAsmzLineType1(aDoc, aRow, isFirst, isLast);
                                break;

                            case DataASMZ.Usage.eEtpGroupTotalNeuLine:
                                BuildCellsForAsmzLineType1(aDoc, aRow, isFirst, isLast);
                                break;

                            default:
                                break;
                        }
                    }

                    if (j == 1)
                    {
                        switch (aData.e_usage)
                        {
                            case DataASMZ.Usage.eSollVorausmass:
                                break;

                            case DataASMZ.Usage.eEtpGroupHeaderLine:
                                break;

                            case DataASMZ.Usage.eDataLine:
									BuildCellsForAsmzDataLine(aDoc, j, aRow);
									break;

                            case DataASMZ.Usage.eEtpGroupTotalGeplantLine:
                                break;

                            case DataASMZ.Usage.eEtpGroupTotalBisherLine:
                                break;

                            case DataASMZ.Usage.eEtpGroupTotalNeuLine:
                                break;

                            default:
                                break;
                        }
                    }

                    aRow.RowFormat.AllowBreakAcrossPages = false;
                }
            }
        }

        private static DataASMZ.Usage GetFirstAsmzOptLineUsage(GenDocUserPrintOptions.AusmassPrintOptions asmOpts)
        {
            string sFirstTotalName = asmOpts.GetFirstTotalNameToPrint();
            return GetAsmzOptUsageForName(sFirstTotalName);
        }

        private static DataASMZ.Usage GetLastAsmzOptLineUsage(GenDocUserPrintOptions.AusmassPrintOptions asmOpts)
        {
            string sLastTotalName = asmOpts.GetLastTotalNameToPrint();
            return GetAsmzOptUsageForName(sLastTotalName);
        }

        /// <summary>
        /// Maps a total name to a line usage by exact, case-sensitive comparison; any other name,
        /// null included, gives eNotSet.
        /// </summary>
        private static DataASMZ.Usage GetAsmzOptUsageForName(string sEtpName)
        {
            DataASMZ.Usage usage = DataASMZ.Usage.eNotSet;

            if (sEtpName == "SollAusmass")
            {
                usage = DataASMZ.Usage.eSollVorausmass;
            }
            else if (sEtpName == "Geplant")
            {
                usage = DataASMZ.Usage.eEtpGroupTotalGeplantLine;
            }
            else if (sEtpName == "Bisher")
            {
                usage = DataASMZ.Usage.eEtpGroupTotalBisherLine;
            }
            else if (sEtpName == "Neu")
            {
                usage = DataASMZ.Usage.eEtpGroupTotalNeuLine;
            }
            return usage;
        }

        /// <summary>
        /// Type-1 Ausmass row: vertically centred cells, with the last cell taking the rest of the
        /// print width. setTopDistanz adds 2 mm top padding to every cell, and setBottomLine puts a
        /// gray single bottom border under the quantity and amount cells.
        /// </summary>
        private void BuildCellsForAsmzLineType1(Document aDoc, Row aRow, bool setTopDistanz, bool setBottomLine)
        {
            int iNC = AusmasszeilenType1CellWs.d_numCells;
            int iLastCell = iNC - 1;
            double iTotalWidthMM = 0.0;
	
	        for (int k = 0; k < iNC; k++)
            {
                Cell aCell = ATools.AddNewCell(aDoc, aRow);

                double width_mm = 0.0;
                if (k == AusmasszeilenType1CellWs.d_icDist00)
                {
                    width_mm = AusmasszeilenType1CellWs.d_mmDist00;
                }
                if (k == AusmasszeilenType1CellWs.d_icLABEL)
                {
                    width_mm = AusmasszeilenType1CellWs.d_mmLABEL;
                }
                if (k == AusmasszeilenType1CellWs.d_icDESC)
                {
                    width_mm = AusmasszeilenType1CellWs.d_mmDESC;
                }
                if (k == AusmasszeilenType1CellWs.d_icMENGE)
                {
                    width_mm = AusmasszeilenType1CellWs.d_mmMENGE;
                }
                if (k == AusmasszeilenType1CellWs.d_icDist01)
                {
                    width_mm = AusmasszeilenType1CellWs.d_mmDist01;
                }
                if (k == AusmasszeilenType1CellWs.d_icPREIS)
                {
                    width_mm = AusmasszeilenType1CellWs.d_mmPREIS;
                }
                if (k == AusmasszeilenType1CellWs.d_icBETRAG)
                {
                    width_mm = AusmasszeilenType1CellWs.d_mmBETRAG;
                }

                if (k == iLastCell)
                {
                    aCell.CellFormat.Width = d_printAreaWPnts - iTotalWidthMM;
                }
                else
                {
                    aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                }
                iTotalWidthMM += aCell.CellFormat.Width;

                aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
			
	            if (setTopDistanz)
	            { 
		            aCell.CellFormat.TopPadding = ConvertUtil.MillimeterToPoint(2);
	            }

				if (setBottomLine)
				{
					if (k == AusmasszeilenType1CellWs.d_icMENGE 
				        || k == AusmasszeilenType1CellWs.d_icBETRAG)
					{
						ConfiguredPrintBlock.SetCellBorder(
							aCell.CellFormat.Borders.Bottom,
							LineStyle.Single,
							Color.Gray,
							0.30);
					}
				}

				DebugApplyBorderFramesIf(aCell.CellFormat.Borders);
            }
        }

        /// <summary>
        /// Fills the row only for row index 0 or 1, and any other value leaves it empty. It uses
        /// the same stretched last cell as the type-1 layout but no padding and no borders apart
        /// from the debug frames.
        /// </summary>
        private void BuildCellsForAsmzDataLine(Document aDoc, int iR, Row aRow)
        {
            if (iR == 0 || iR == 1)
            {
                int iNC = AusmasszeilenDataCellWs.d_numCells;
                int iLastCell = iNC - 1;
                double iTotalWidthMM = 0.0;

                for (int k = 0; k < iNC; k++)
                {
                    Cell aCell = ATools.AddNewCell(aDoc, aRow);

                    double width_mm = 0.0;
                    if (k == AusmasszeilenDataCellWs.d_icETAPPE)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmETAPPE;
                    }
                    if (k == AusmasszeilenDataCellWs.d_icZEILE)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmZEILE;
                    }
                    if (k == AusmasszeilenDataCellWs.d_icDESC)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmDESC;
                    }
                    if (k == AusmasszeilenDataCellWs.d_icFORMEL)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmFORMEL;
                    }
                    if (k == AusmasszeilenDataCellWs.d_icMENGE)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmMENGE;
                    }
                    if (k == AusmasszeilenDataCellWs.d_icDist01)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmDist01;
                    }
                    if (k == AusmasszeilenDataCellWs.d_icPREIS)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmPREIS;
                    }
                    if (k == AusmasszeilenDataCellWs.d_icBETRAG)
                    {
                        width_mm = AusmasszeilenDataCellWs.d_mmBETRAG;
                    }
                    if (k == iLastCell)
                    {
                        aCell.CellFormat.Width = d_printAreaWPnts - iTotalWidthMM;
                    }
                    else
                    {
                        aCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(width_mm);
                    }
                    iTotalWidthMM += aCell.CellFormat.Width;

                    aCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;

                    DebugApplyBorderFramesIf(aCell.CellFormat.Borders);
                }
            }
        }
        #endregion // Tabellen für Katalog und Leistungsverzeichnis

        #region static methods eco
		/// <summary>
		/// Returns the marker of the first eco variable found, but only when that variable is the
		/// one on the first line of the position text; otherwise the marker and sFirstEcoVarNr stay
		/// empty. Example: first line variable 12 and first eco variable 12 give its marker; a
		/// first eco variable 15 gives nothing.
		/// </summary>
		public static string ExtractFirstEcoMarkerOfPosition(KatalogPosition dPos, out string sFirstEcoVarNr)
        {
            string result = "";
            sFirstEcoVarNr = "";

            List<PosPrintBlock.EcoDevisStruct> ecoListTemp = new List<PosPrintBlock.EcoDevisStruct>();
            // alle ECO-Varnrs und Marker sammeln
            ExtractEcoMarkersAllOfPosition(dPos, ref ecoListTemp);

            if (ecoListTemp.Count != 0)
            {
                PosPrintBlock.EcoDevisStruct data = ecoListTemp[0];
                if (dPos.Postext != null)
                {
                    ITextzeile ttl = dPos.Postext.GetTextzeile(0);
                    if (ttl.VariableNr == data.d_sCRBVarNum)
                    {
                        sFirstEcoVarNr = data.d_sCRBVarNum;
                        result = data.d_sEcoMarker;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends an entry for each position-text variable that has a non-empty eco marker in the
        /// context data, and only when the position has context data and a non-empty eco listing.
        /// The list is appended to, not cleared. Variable numbers go through int.Parse, so a
        /// non-numeric number throws a FormatException.
        /// </summary>
        public static string ExtractEcoMarkersAllOfPosition(KatalogPosition dPos, ref List<EcoDevisStruct> outEcoList)
        {
            string result = "";

            if (dPos.Kontextdaten != null)
            {
                string sEcoVarnrs_String = dPos.Kontextdaten.getEcoDevisKennzeichnungenZuPosition();
                if (!string.IsNullOrEmpty(sEcoVarnrs_String))
                {
                    int iCountEcoMarker = 0;

                    List<string> vars = dPos.Postext.GetVariablen(true);
                    foreach (string s in vars)
                    {
                        string sMarkerChar = dPos.Kontextdaten.getEcoKennzeichnungZuVariable(s);
                        if (!string.IsNullOrEmpty(sMarkerChar))
                        {
                            iCountEcoMarker++;

                            EcoDevisStruct ecoAdd = new EcoDevisStruct();
                            ecoAdd.d_iCRBVarNum = int.Parse(s);
                            ecoAdd.d_sCRBVarNum = s;
                            ecoAdd.d_sEcoMarker = sMarkerChar;
                            
                            outEcoList.Add(ecoAdd);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when the first text line has variable number 99 and the position is not a
        /// Reservefenster; false when Postext is null.
        /// </summary>
        public static bool IsFirstPosVar99(KatalogPosition dPos)
        {
            bool result = false;
            if (dPos.Postext != null)
            {
                ITextzeile ttl = dPos.Postext.GetTextzeile(0);
                string varnr = ttl.VariableNr;
                if (varnr == "99" && !dPos.Posnum.IsReservefenster())
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds key 99 for variable 99 when the position is not a Reservefenster. Dictionary.Add
        /// throws ArgumentException on a duplicate key, so this fails if the dictionary already
        /// holds 99 or GetVariablen returns 99 twice.
        /// </summary>
        public static void ExtractIsVar99AllOfPositions(KatalogPosition dPos,
            ref Dictionary<int, string> outIsVar99List)
        {
            const string s99 = "99";

            List<string> vars = dPos.Postext.GetVariablen(true);
            int iVarnr;

            foreach (string s in vars)
            {
                if (s == s99 && !dPos.Posnum.IsReservefenster())
                {
                    iVarnr = int.Parse(s);
                    outIsVar99List.Add(iVarnr, s99);
                }
            }
        }
        #endregion // static methods eco
    }
}
