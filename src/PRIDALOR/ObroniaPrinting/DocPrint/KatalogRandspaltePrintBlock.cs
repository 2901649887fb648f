/*
 * Extracts a catalog position's hint text and drawing into print data objects and builds an
 * Aspose.Words table with one row per entry for a side column. Unlike a titled table,
 * BuildTableRand makes no title or column header rows, so those out parameters are always null.
 * AddColsForAllCells sizes each cell from BlickfangImageDataCellWs. It lets the last column fill
 * the remaining print width and pads every row after the first at the top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALORLib1.PRIDALOR.CRBProdServer;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    public abstract class KatalogRandspaltePrintBlock : ConfiguredPrintBlock
    {
        private const double d_borderWidthNormal = 0.2;
        private const double d_borderWidthBold = 0.4;

        protected enum ImgShowSpec
        {
            eKeepOrigSizeIf,
            eStretchToFixHeight,
            eStretchToFixWidth
        }

 
        /// <summary>
        /// With no initializer this holds the enum's first member, eKeepOrigSizeIf.
        /// </summary>
        protected ImgShowSpec d_showSpec;

        protected ImgShowSpec d_showSpecFallback = ImgShowSpec.eStretchToFixHeight;

        private double GetFullWidthPnts()
        {
            return d_printAreaWPnts;
        }

        /// <summary>
        /// Only forwards to the base class; this block stores no options of its own.
        /// </summary>
        public override void InitializeFrom(PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {
            base.InitializeFrom(itsFact, config, pOpts);
        } 

        /// <summary>
        /// Each out value is null when its source is absent. Because of the `as` cast, a
        /// Hinweistext that is not a Positionstext also yields no hint.
        /// </summary>
        public void ExtractData(KatalogPosition d5Pos, out BlickfangDataHINT hintData, out DataIMAGE imgData)
        {
            hintData = null;
            imgData = null;
            
            Positionstext hint = d5Pos.Hinweistext as Positionstext;
            if (null != hint)
            {
                hintData = new BlickfangDataHINT();
                string sVal = hint.LayoutHinweistext();
                hintData.SHint = sVal;
            }
            
            Drawing pic = d5Pos.Blickfangzeichnung;
            if (null != pic)
            {
                imgData = new DataIMAGE(DataIMAGE.Usage.eKatalogPosBlickfangzeichnung);
                imgData.SNum = pic.number;
                imgData.SMimeTyp = pic.mimeType;
                imgData.DataBytes = pic.imgData;
            }
        }

        /// <summary>
        /// When useBkColors is set, every row gets the same background colour. If iEntryCount is
        /// zero or negative, the table has no rows and rowsEntryList is null.
        /// </summary>
        public Aspose.Words.Tables.Table BuildTableRand(Document aDoc, int iEntryCount
              , Color tableBorderColor, bool useBkColors, Color bkColor
              , out Row rowTitle, out Row rowColumnsHeader, out List<Row> rowsEntryList)
        {
            Aspose.Words.Tables.Table tab1 = new Aspose.Words.Tables.Table(aDoc);
 
            rowsEntryList = null;
            rowTitle = null;
            rowColumnsHeader = null;

            if (iEntryCount > 0)
            {
                rowsEntryList = new List<Row>();

                for (int i = 0; i < iEntryCount; i++)
                {
                    Row rp = new Row(aDoc);
                    rp.RowFormat.AllowBreakAcrossPages = false;
                    tab1.Rows.Add(rp);

                    rowsEntryList.Add(rp);
                    AddColsForAllCells(aDoc, rp, i, false, tableBorderColor, useBkColors, bkColor);
                }
            }

            // Set table padding of 0.5 point for each of 4 sides.
            ATools.SetTablePadding(tab1, 0.5, 0.5);
            ATools.DrawTableBorders(tab1
                    , LineStyle.Single, LineStyle.Single, LineStyle.Single, LineStyle.Single
                    , d_borderWidthBold, tableBorderColor);

            return tab1;
        }

        /// <summary>
        /// Only the image column has its own millimetre width. Any other non-last column gets 0 mm,
        /// and the last column takes the remaining print width. If there is only one column, it is
        /// the last one and so spans the full print area.
        /// </summary>
        private void AddColsForAllCells(Document aDoc, Row rx, int iRowIdx, bool isHeaderRow
                            , Color tableBorderColor, bool useBkColor, Color bkColor)
        {
            int colCount = BlickfangImageDataCellWs.d_iNumCells;
            int lastIdx = colCount - 1;
            double cumPos = 0;
            for (int col = 0; col < colCount; col++)
            {
                Cell cDatum = ATools.AddNewCell(aDoc, rx);
                double mmWidth=0;
                if (col == BlickfangImageDataCellWs.d_icIMAGE)
                {
                    mmWidth = BlickfangImageDataCellWs.d_mmIMAGE;
                }

                if (col == lastIdx)
                {
                    cDatum.CellFormat.Width = d_printAreaWPnts - cumPos;
                }
                else
                {
                    cDatum.CellFormat.Width = ConvertUtil.MillimeterToPoint(mmWidth);
                }
                // Cells in every row except the first get 5 mm of top padding, which separates
                // each entry from the one above it.
                if (0 != iRowIdx)
                {
                    double topPadd = 5;
                    cDatum.CellFormat.TopPadding = Aspose.Words.ConvertUtil.MillimeterToPoint(topPadd);
                }
                cumPos += cDatum.CellFormat.Width;
                
                cDatum.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;

                if (useBkColor)
                {
                    cDatum.CellFormat.Shading.BackgroundPatternColor = bkColor;
                }
                // Each cell gets only a thin bottom border, which sets the entries apart under the
                // bold table outline.
                SetCellBorder(cDatum.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);


            }
        }



    }
}
