/*
 * Turns a quote's stages into legend data and builds an Aspose.Words table to print them.
 * InitializeFrom must run first, because it stores the print options whose document-type
 * capabilities ExtractEtappenData checks to decide which stage statuses may be printed.
 * ExtractEtappenData appends one DataETAP per accepted stage to a list the caller supplies.
 * BuildTableEtappen creates a title row, a column header row and a requested number of empty entry
 * rows, and hands these rows back through out parameters so their cells can be filled afterwards.
 * AddColsForAllCells gives every header and entry row the same column layout, and the last column
 * takes whatever print width remains.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    public abstract class AsmEtappenPrintBlock : ConfiguredPrintBlock
    {
        /// <summary>
        /// The thin width is used for cell bottoms and the title underline; the bold width is used
        /// for header cell borders and the table outline.
        /// </summary>
        private const double d_borderWidthNormal  = 0.2;
        private const double d_borderWidthBold  = 0.4;

        /// <summary>
        /// Set by InitializeFrom; it stays null until then.
        /// </summary>
        protected GenDocUserPrintOptions.AusmassPrintOptions d_asmOpts;

        /// <summary>
        /// Used as the title cell's width so that its single cell spans the whole table.
        /// </summary>
        private double GetFullWidthPnts()
        {
            return d_printAreaWPnts;
        }

        public override void InitializeFrom(PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {
            base.InitializeFrom(itsFact, config, pOpts);

            d_asmOpts = pOpts.d_ausmasse;
        } 


        /// <summary>
        /// The list is appended to and never cleared, so entries already in it are kept. A stage is
        /// added only if its status is one the document type may print. For example, with
        /// CanPrintEtpGeplant false and CanPrintEtpBisher true, an eGEPLANT stage is skipped and an
        /// eBISHER stage is added with group eBisher. Each check compares the same status with a
        /// different value, so at most one branch matches.
        /// </summary>
        public void ExtractEtappenData(NPKDevis d5Devis, List<DataETAP> etapDataList)
        {
            var etapListe = d5Devis.EtappenListe;
            if (null == etapListe || null == etapDataList)
            {
                throw new ArgumentException("AsmEtappenPrintBlock: Etappen sind null");
            }

          
            for (int i = 0; i < etapListe.Count; i++)
            {
                // Stages are read by position, so the legend follows the collection's own order.
                var etap = etapListe.Values[i];
                DataETAP.EtpStatusGroup etpGrp = DataETAP.EtpStatusGroup.eNotSet;
                bool bnehmen = false;
                if (d_asmOpts.TheDokTypeInfo.ItsDokCaps.CanPrintEtpGeplant
                        && etap.Status.Status == Abrechnungsstatus.eStatus.eGEPLANT)
                {
                    bnehmen = true;
                    etpGrp = DataETAP.EtpStatusGroup.eGeplant;
                }
                if (d_asmOpts.TheDokTypeInfo.ItsDokCaps.CanPrintEtpBisher
                        && etap.Status.Status == Abrechnungsstatus.eStatus.eBISHER)
                {
                    bnehmen = true;
                    etpGrp = DataETAP.EtpStatusGroup.eBisher;
                }
                if (d_asmOpts.TheDokTypeInfo.ItsDokCaps.CanPrintEtpNeu
                        && etap.Status.Status == Abrechnungsstatus.eStatus.eNEU)
                {
                    bnehmen = true;
                    etpGrp = DataETAP.EtpStatusGroup.eNeu;
                }

                if (bnehmen)
                {
                    DataETAP dEtap = new DataETAP(DataETAP.Usage.eLegende);
                    dEtap.EtpStatusGrp = etpGrp;
                    dEtap.sEtapNum = etap.EtappeNr;
                    dEtap.sEtpStatus = etap.Status.sStatus;
                    dEtap.sDesc = etap.Bezeichnung;
                    // ToShortDateString formats the date using the current culture.
                    dEtap.sDatum = etap.Datum.ToShortDateString();

                    etapDataList.Add(dEtap);
                }
            }
        }

        /// <summary>
        /// HeadingFormat makes the title and header rows repeat at the top of each page when the
        /// table breaks. AllowBreakAcrossPages false keeps every row on one page. If iEntryCount is
        /// zero or negative, rowsEntryList stays null and the table holds only those two rows.
        /// </summary>
        public Aspose.Words.Tables.Table BuildTableEtappen(Document aDoc, int iEntryCount
              , Color tableBorderColor, bool useBkColors, Color bkColor1, Color bkColor2
              , out Row rowEtapTitle, out Row rowColumnsHeader, out List<Row> rowsEntryList)
        {
            Aspose.Words.Tables.Table tab1 = new Aspose.Words.Tables.Table(aDoc);            
            
            //Neue Zeile Zeile 1...........................................
            rowsEntryList = null;
            Row rowEtplTitle = new Row(aDoc);
            rowEtplTitle.RowFormat.AllowBreakAcrossPages = false;
            rowEtplTitle.RowFormat.HeadingFormat = true;
            tab1.Rows.Add(rowEtplTitle);
            rowEtapTitle = rowEtplTitle;

            Cell cEtplTitle = ATools.AddNewCell(aDoc, rowEtplTitle);
            double fullTabWPnts = GetFullWidthPnts();
            cEtplTitle.CellFormat.Width = fullTabWPnts;
            // Only the bottom border is set here, which underlines the title above the column
            // headers.
            SetCellBorder(cEtplTitle.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
            
            //Neue Zeile Zeile 2...........................................
            Row rowEtplDataHeader = new Row(aDoc);
            rowEtplDataHeader.RowFormat.AllowBreakAcrossPages = false;
            rowEtplDataHeader.RowFormat.HeadingFormat = true;
            tab1.Rows.Add(rowEtplDataHeader);
            rowColumnsHeader = rowEtplDataHeader;
            // The header row passes useBkColor false, so its cells get no shading.
            AddColsForAllCells(aDoc, rowEtplDataHeader, true, tableBorderColor,false, Color.Transparent);


            if (iEntryCount > 0)
            {
                rowsEntryList = new List<Row>();

                for (int i = 0; i < iEntryCount; i++)
                {
                    Row rp = new Row(aDoc);
                    rp.RowFormat.AllowBreakAcrossPages = false;
                    tab1.Rows.Add(rp);

                    rowsEntryList.Add(rp);
                    Color bkColor= Color.Transparent;
                    if (useBkColors)
                    {
                        // Rows are zero-based, so the first, third and later odd-numbered entry
                        // rows get bkColor2, and the others get bkColor1.
                        if (i%2 == 0)
                        {
                            bkColor = bkColor2;
                        }
                        else
                        {
                            bkColor = bkColor1;
                        }
                    }
                    AddColsForAllCells(aDoc, rp, false, tableBorderColor, useBkColors, bkColor);
                }
            }

            // Set table padding of 0.5 point for each of 4 sides.
            ATools.SetTablePadding(tab1, 0.5, 0.5);
            // The outer outline is drawn in the bold width once all rows and cells exist.
            ATools.DrawTableBorders(tab1
                , LineStyle.Single, LineStyle.Single, LineStyle.Single, LineStyle.Single
                , d_borderWidthBold, tableBorderColor);

            return tab1;
        }

        /// <summary>
        /// Each column index is matched against the four column constants. An index that matches
        /// none gets 0 mm.
        /// </summary>
        private void AddColsForAllCells(Document aDoc, Row rx, bool isHeaderRow
                            , Color tableBorderColor, bool useBkColor, Color bkColor)
        {
            int colCount = AusmassEtappenDataCellWs.d_iNumCells;
            int lastIdx = colCount - 1;
            double cumPos = 0;
            for (int col = 0; col < colCount; col++)
            {
                Cell cDatum = ATools.AddNewCell(aDoc, rx);
                double mmWidth=0;
                if (col == AusmassEtappenDataCellWs.d_icNUMMER)
                {
                    mmWidth = AusmassEtappenDataCellWs.d_mmNUMMER;
                }

                if (col == AusmassEtappenDataCellWs.d_icSTATUS)
                {
                    mmWidth = AusmassEtappenDataCellWs.d_mmSTATUS;
                }

                if (col == AusmassEtappenDataCellWs.d_icDATUM)
                {
                    mmWidth = AusmassEtappenDataCellWs.d_mmDATUM;
                }

                if (col == AusmassEtappenDataCellWs.d_icDESC)
                {
                    mmWidth = AusmassEtappenDataCellWs.d_mmDESC;
                }

                // The last column's width is whatever is left of the print width, so the row
                // always adds up to d_printAreaWPnts whatever its own millimetre constant is. For
                // example, with a 480 pt print area and 300 pt used by the earlier columns, it
                // gets 180 pt.
                if (col == lastIdx)
                {
                    cDatum.CellFormat.Width = d_printAreaWPnts - cumPos;
                }
                else
                {
                    cDatum.CellFormat.Width = ConvertUtil.MillimeterToPoint(mmWidth);
                }
                // Accumulates the width actually assigned, including the last column's remainder.
                cumPos += cDatum.CellFormat.Width;
                
                cDatum.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;

                if (useBkColor)
                {
                    cDatum.CellFormat.Shading.BackgroundPatternColor = bkColor;
                }

                // Header cells get bold borders on all four sides, while entry cells get only a
                // thin bottom line between rows.
                if (isHeaderRow)
                {
                    SetCellBorder(cDatum.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cDatum.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cDatum.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cDatum.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                }
                else
                {
                    SetCellBorder(cDatum.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
                }
            }
        }


    }
}
