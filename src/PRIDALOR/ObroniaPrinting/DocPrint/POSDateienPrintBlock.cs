/*
 * Turns the pictures and documents attached to a position's text variables into a flat list of row
 * records, and later writes those rows into a Word table with Aspose.Words. SetPosDateien fills
 * d_dataList, BuildDocElements asks the parent print block to build a table from that list, and
 * AppendPrint adds a spacer and the table to a body and fills each cell, so the three must run in
 * that order. The parent supplies the document type, user options, fonts and the table itself. Row
 * kind and column layout decide what goes into each cell. Images are inserted with one axis fixed
 * and then rescaled by PostProcessImageShape to fit the fixed height or width and the cell width.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Relies on the parent block for the document type, user options, font formatting and table
    /// construction; its own logic is gathering rows, choosing cell content and sizing images.
    /// </summary>
    public class POSDateienPrintBlock
    {
        private readonly PosPrintBlock d_parPrintBlock;

        /// <summary>
        /// Set by BuildDocElements. AppendPrint reads its rows by the same index as d_dataList, so
        /// it must be built from the current list before AppendPrint runs.
        /// </summary>
        private Aspose.Words.Tables.Table d_tabPOSDAT;

        /// <summary>
        /// Rows gathered so far, which is also the number of table rows AppendPrint will fill.
        /// </summary>
        public int DataListCount
        {
            get { return d_dataList.Count; }
        }

        /// <summary>
        /// Sizing mode passed to every image insertion. The fallback only matters when the main
        /// mode is eKeepOrigSizeIf, which PostProcessImageShape resolves.
        /// </summary>
        protected ImgShowSpec d_imgShowSpec = ImgShowSpec.eStretchToFixHeight;
        protected ImgShowSpec d_imgShowSpecFallback = ImgShowSpec.eStretchToFixWidth;

        private int d_imgsPerLine = 1;

        /// <summary>
        /// One entry per printed table row, in the order ConvertToPrintPOSDATA adds them. It is
        /// never cleared, so each SetPosDateien call appends to earlier rows.
        /// </summary>
        private readonly List<DataPOSDAT> d_dataList = new List<DataPOSDAT>();

        public POSDateienPrintBlock(PosPrintBlock parPb)
        {
            d_parPrintBlock = parPb;
        }

        /// <summary>
        /// Must run before BuildDocElements, since the table is built from the rows gathered here.
        /// </summary>
        public void SetPosDateien(LANLAVIK.DevisPosition dPos)
        {
            ConvertToPrintPOSDATA(dPos);
        }

        /// <summary>
        /// The parent builds the table from the gathered rows; the result is kept for AppendPrint.
        /// </summary>
        public void BuildDocElements(Aspose.Words.Document aDoc)
        {
            d_tabPOSDAT = d_parPrintBlock.BuildPOSDATA_Table(aDoc, d_dataList);
        }

        private void ConvertToPrintPOSDATA(LANLAVIK.DevisPosition dPos)
        {
            // A position can't be printed without a known document type; the message names the
            // value through Enum.GetName.
            if (d_parPrintBlock.d_thePrintDokTypeInfo.ItsDokType == Devis.DocGen.DokumentType.eNotSet)
            {
                string sWhat = string.Format("POSDateienPrintBlock: ConvertToPrintPOSDATA(dPos): Unbekannter Dokument-Typ {0}", System.Enum.GetName(typeof(Devis.DocGen.DokumentType), d_parPrintBlock.d_thePrintDokTypeInfo.ItsDokType));
                throw new System.ArgumentException(sWhat);
            }


            // Nothing is gathered when the parent hides these lines, or when the position lacks
            // text or context data. The list then stays as it was.
            if (d_parPrintBlock.ShowPOSDATADataLines)
            {
                if (dPos.Postext != null
                    && dPos.Kontextdaten != null)
                {
                    // Variables found in the position text drive the lookup. Only variables with
                    // attached files produce rows, and a null lookup result is skipped.
                    List<string> lsVariablen = dPos.Postext.GetVariablen(true);

                    foreach (string sVar in lsVariablen)
                    {
                        LANLAVIK.PosDateien pds = dPos.Kontextdaten.getPosDateienZuVariable(sVar);

                        if (pds != null)
                        {
                            if (pds.PosPictures.Count > 0)
                            {
                                bool? bOpt12FullRangeWithVarNr = null;
                                bool? bOpt23Range = null;
                                int iImgsPerLine;

                                // Options are read again for each variable that has pictures. Here
                                // the first flag enables one row per picture and the second
                                // enables grouped rows. Both may be set, and the same pictures
                                // then appear in both kinds of row.
                                d_parPrintBlock.ReadUserOptionsPOSDAT(out bool bOpt1FullRangeWithVarNr, out bool bOpt2SmallRange, out iImgsPerLine);

                                if (bOpt1FullRangeWithVarNr)
                                {
                                    bOpt12FullRangeWithVarNr = true;
                                }
                                if (bOpt2SmallRange)
                                {
                                    bOpt23Range = true;
                                }


                                //Bilder in Zeile 1 bis n
                                if (bOpt12FullRangeWithVarNr ?? false)  //Wenn Bilder vorhanden und in eine Zelle gepackt
                                {
                                    int iImgs = pds.PosPictures.Count;
                                    int iLn0 = 0;
                                    int iLn = -1;

                                    // iLn counts from 0, so the first picture's row stores 0 as
                                    // its line value.
                                    foreach (LANLAVIK.PictureData pdImg in pds.PosPictures)
                                    {
                                        iLn0++;
                                        iLn++;

                                        DataPOSDAT pd = new DataPOSDAT(DataPOSDAT.Usage.eSingleImageLine);
                                        pd.sVARNR = sVar;

                                        FillPOSDATFromPictureData(pd, pdImg, iLn);

                                        d_dataList.Add(pd);
                                    }
                                }

                                if (bOpt23Range ?? false)  //Wenn Bilder vorhanden und in eine Zelle gepackt
                                {
                                    List < LANLAVIK.PictureData > imgLine = new List<LANLAVIK.PictureData>();
                                    List<List<LANLAVIK.PictureData>> iLines = new List<List<LANLAVIK.PictureData>>();

                                    #region Lineare Liste sq in 2-dim Array 

                                    // Splits the flat picture list into chunks of at most
                                    // iImgsPerLine, starting a new chunk when the current one is
                                    // full. For example, 5 pictures at 2 per line give chunks of
                                    // 2, 2 and 1.
                                    foreach (LANLAVIK.PictureData pdSqImg in pds.PosPictures)
                                    {
                                        if (imgLine.Count < iImgsPerLine)
                                        {
                                            imgLine.Add(pdSqImg);
                                        }
                                        else
                                        {
                                            iLines.Add(imgLine);
                                            imgLine = new List<LANLAVIK.PictureData>();
                                            imgLine.Add(pdSqImg);
                                        }
                                    }

                                    // The last chunk is only added here, because the loop adds a
                                    // chunk only when the next picture no longer fits into it.
                                    if (imgLine.Count > 0)
                                    {
                                        iLines.Add(imgLine);

                                    }

                                    #endregion

                                    int iImgs = 0;
                                    int iLn = -1;

                                    foreach (List<LANLAVIK.PictureData> il in iLines)
                                    {
                                        iLn++;

                                        DataPOSDAT pd = new DataPOSDAT(DataPOSDAT.Usage.eMultiImageLine);
                                        pd.sVARNR = sVar;

                                        foreach (LANLAVIK.PictureData pdImg in il)
                                        {
                                            iImgs++;

                                            // iImgs keeps counting across chunks, and each call
                                            // overwrites the row's line value. Each row therefore
                                            // ends with the running 1-based number of its last
                                            // picture; 5 pictures at 2 per line give rows storing
                                            // 2, 4 and 5.
                                            FillPOSDATFromPictureData(pd, pdImg, iImgs);
                                        }

                                        d_dataList.Add(pd);
                                    }
                                }
                            }


                            // Each attached document becomes its own name-only row, placed after
                            // the picture rows of the same variable.
                            if (pds.PosDocuments.Count > 0)
                            {
                                for (int i = 0; i < pds.PosDocuments.Count; i++)
                                {
                                    LANLAVIK.Mediainfo dokInfo = pds.PosDocuments[i];

                                    DataPOSDAT pd = new DataPOSDAT(DataPOSDAT.Usage.eFileNameLine);
                                    pd.sVARNR = sVar;
                                    pd.sFILENAME = dokInfo.FileName;

                                    d_dataList.Add(pd);
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Stores the line value and wraps the picture bytes in a DataPOSDATImage. A single row
        /// holds exactly one image, while a multi row gathers images into a list over repeated
        /// calls for the same record.
        /// </summary>
        private static void FillPOSDATFromPictureData(DataPOSDAT pdImg, LANLAVIK.PictureData picData, int iLn)
        {
            pdImg.iMULTIIMAGELINE = iLn;

            DataPOSDATImage pdi = new DataPOSDATImage(DataPOSDATImage.Usage.ePosDataImage);
            pdi.DataBytes = picData.PictureBytes;

            if (pdImg.e_usage == DataPOSDAT.Usage.eSingleImageLine)
            {
                pdImg.d_posDataImage = pdi;

                pdi.PicNr = 0;
                pdi.SPicNr = "0";
            }

            if (pdImg.e_usage == DataPOSDAT.Usage.eMultiImageLine)
            {
                int pdiNr = -1;
                // The first image of a row creates the list and gets number 0. Later images take
                // the list's current count plus one.
                if (pdImg.d_posDataImageList == null)
                {
                    pdImg.d_posDataImageList = new List<DataPOSDATImage>();
                    pdiNr = -1;
                }
                else
                {
                    pdiNr = pdImg.d_posDataImageList.Count;
                }

                pdiNr++;

                pdi.PicNr = pdiNr;
                pdi.SPicNr = pdiNr.ToString();


                pdImg.d_posDataImageList.Add(pdi);
            }
        }

        /// <summary>
        /// Needs BuildDocElements first. Adds a spacer paragraph one fifth of the parent's font
        /// size high, for example 2 pt for a 10 pt font, then appends the table, then fills table
        /// row iX from d_dataList[iX].
        /// </summary>
        public void AppendPrint(Aspose.Words.Body lastSecBody, Aspose.Words.Document aDoc, Aspose.Words.DocumentBuilder aDocBld)
        {
            Aspose.Words.Paragraph p = new Aspose.Words.Paragraph(aDoc);

            double dFS = d_parPrintBlock.d_fontSize;
            double dFSVertSpaceInPoints = dFS * 0.2;

            ATools.FormatAsDistanceHolderEmptyParagraph(ref p, dFSVertSpaceInPoints);
            lastSecBody.ChildNodes.Add(p);

            lastSecBody.ChildNodes.Add(d_tabPOSDAT); //Ist die Tabellendaten

            #region Zeilenspezifische Eigenschaften aus der Tabelle holen

            int iRow = -1;

            #endregion

            #region POSDAT-Zeilenschleife anstelle der verhassten Euklidschen Schleifenkonstrukte

            // iRow is reset for the first entry and steps once per entry, so it always equals iX.
            for (int iX = 0; iX < d_dataList.Count; iX++)
            {
                DataPOSDAT pd = d_dataList[iX];

                #region Zeilenspezifische Eigenschaften aus der Tabelle holen

                if (iX == 0)
                {
                    iRow = -1;
                }

                iRow++;

                #endregion

           
                // Rows are addressed by the data-list index, so the table must have at least
                // DataListCount rows. A row with 3 cells is handled as the layout that has a
                // variable number column.
                Aspose.Words.Tables.CellCollection crc = d_tabPOSDAT.Rows[iRow].Cells;
                int icCell = crc.Count;


                int iTopCell = icCell;
                bool bWithVarNr = iTopCell == 3;
                for (int colA = 0; colA < iTopCell; colA++)
                {
                    #region POSDAT-Zeilen pro Spalte Einfügen

                    ConfiguredPrintBlock.PrintContext prContext = ConfiguredPrintBlock.PrintContext.ePOSDATALine;
                    ConfiguredPrintBlock.CellContext prCellContext = ConfiguredPrintBlock.CellContext.eNotSet;

                    Aspose.Words.Tables.Cell xCell = crc[colA];

                    bool bOptSmallRange;
                    bool bOptFullRange;

                    // Here the first flag selects the small-range column map and the second
                    // selects the full-range map. When both are set, the full-range block runs
                    // second and overrides context and image sizes for any column it also matches.
                    d_parPrintBlock.ReadUserOptionsPOSDAT(out bOptSmallRange, out bOptFullRange, out int iImgsPerLine);

                    //Cell-Typ pro Zeile bestimmen und festlegen welchen Font und welche Fontsize die Cell-Lines erhalten

                    bool bHeadLine = false;

                    bool bVarNrLn = false;
                    bool bSingleImgLn = false;
                    bool bMultiImgLn = false;
                    bool bFileNameLn = false;

                    // Default target sizes. They are replaced below by the layout-specific
                    // millimetre values, converted to points, when an image column is matched.
                    double lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.d_mmDfltSingleImgHFix);
                    double lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.d_mmDfltSingleImgWFix);

                    // The cell width limits image width in PostProcessImageShape for
                    // height-stretched images.
                    double lCellW = -1;
                    lCellW = xCell.CellFormat.Width;

                    if (colA == DevisPosCellWs.DevisPosDateienCellWs.d_icDist00)
                    {
                        bHeadLine = true;
                    }

                    if (bOptSmallRange)
                    {
                        if (bWithVarNr)
                        {
                            if (colA == DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_icVARNR)
                            {
                                bVarNrLn = true;
                                prCellContext = ConfiguredPrintBlock.CellContext.eText;
                            }
                            if (colA == DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_icImageOrFileName)
                            {
                                if (pd.e_usage == DataPOSDAT.Usage.eSingleImageLine)
                                {
                                    bSingleImgLn = true;
                                    prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienSingleImage;

                                    lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_mmSingleImgHFix); 
                                    lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_mmSingleImgWFix);
                                }

                                if (pd.e_usage == DataPOSDAT.Usage.eMultiImageLine)
                                {
                                    bMultiImgLn = true;
                                    prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienMultiImage;

                                    lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_mmMultiImgHFix);
                                    lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt1_SmallRangeWithVarNr.d_mmMultiImgWFix);
                                }

                                if (pd.e_usage == DataPOSDAT.Usage.eFileNameLine)
                                {
                                    bFileNameLn = true;
                                    prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienFileName;
                                }
                            }
                        }

                        if (!bWithVarNr)
                        {
                            if (colA == DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_icImageOrFileName)
                            {
                                if (pd.e_usage == DataPOSDAT.Usage.eSingleImageLine)
                                {
                                    bSingleImgLn = true;
                                    prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienSingleImage;

                                    lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_mmSingleImgHFix); 
                                    lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_mmSingleImgWFix);
                                }

                                if (pd.e_usage == DataPOSDAT.Usage.eMultiImageLine)
                                {
                                    bMultiImgLn = true;
                                    prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienMultiImage;

                                    lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_mmMultiImgHFix);
                                    lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt2_SmallRange.d_mmMultiImgWFix);
                                }

                                if (pd.e_usage == DataPOSDAT.Usage.eFileNameLine)
                                {
                                    bFileNameLn = true;
                                    prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienFileName;
                                }
                            }
                        }
                    }

                    if (bOptFullRange)
                    { 
                    if (bWithVarNr)
                    {
                        if (colA == DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_icVARNR)
                        {
                            bVarNrLn = true;
                            prCellContext = ConfiguredPrintBlock.CellContext.eText;
                        }
                        if (colA == DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_icImageOrFileName)
                        {
                            if (pd.e_usage == DataPOSDAT.Usage.eSingleImageLine)
                            {
                                bSingleImgLn = true;
                                prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienSingleImage;

                                lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_mmSingleImgHFix); 
                                lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_mmSingleImgWFix);
                            }

                            if (pd.e_usage == DataPOSDAT.Usage.eMultiImageLine)
                            {
                                bMultiImgLn = true;
                                prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienMultiImage;

                                lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_mmMultiImgHFix);
                                lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt3_FullRangeWithVarNr.d_mmMultiImgWFix);
                            }

                            if (pd.e_usage == DataPOSDAT.Usage.eFileNameLine)
                            {
                                bFileNameLn = true;
                                prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienFileName;
                            }
                        }
                    }

                    if (!bWithVarNr)
                    {
                        if (colA == DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_icImageOrFileName)
                        {
                            if (pd.e_usage == DataPOSDAT.Usage.eSingleImageLine)
                            {
                                bSingleImgLn = true;
                                prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienSingleImage;

                                lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_mmSingleImgHFix); 
                                lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_mmSingleImgWFix);
                            }

                            if (pd.e_usage == DataPOSDAT.Usage.eMultiImageLine)
                            {
                                bMultiImgLn = true;
                                prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienMultiImage;

                                lSingleImgHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_mmMultiImgHFix);
                                lSingleImgWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPosDateienCellWs.Opt4_FullRange.d_mmMultiImgWFix);
                            }

                            if (pd.e_usage == DataPOSDAT.Usage.eFileNameLine)
                            {
                                bFileNameLn = true;
                                prCellContext = ConfiguredPrintBlock.CellContext.ePosDateienFileName;
                            }
                        }
                    }
                    }

                    // A column gets content only when one of the maps matched it. A column matched
                    // by none stays without added content.
                    if (bVarNrLn)
                    {
                        Aspose.Words.Paragraph par = new Aspose.Words.Paragraph(aDoc);
                        xCell.ChildNodes.Add(par);

                        Aspose.Words.Run xVarNrRun = new Aspose.Words.Run(aDoc, pd.sVARNR);

                        d_parPrintBlock.ApplyFontNameAndSizePOSDAT(xVarNrRun, prContext, prCellContext);

                        par.ChildNodes.Add(xVarNrRun);
                    }

                    if (bSingleImgLn)
                    {
                        Aspose.Words.Paragraph par = new Aspose.Words.Paragraph(aDoc);
                        xCell.ChildNodes.Add(par);

                        // A single-image row without image data keeps only the empty paragraph.
                        if (pd.d_posDataImage != null)
                        {
                            byte[] data = pd.d_posDataImage.DataBytes;

                            par.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Left;
                            // The builder is moved into the new paragraph so that InsertImage
                            // places the shape there.
                            aDocBld.MoveTo(par);

                            InsertImageShape(aDocBld, par, xCell, data, false, 0, lSingleImgHFix, lSingleImgWFix, lCellW, 1, d_imgShowSpec, d_imgShowSpecFallback);
                        }
                    }

                    if (bMultiImgLn)
                    {
                        Aspose.Words.Paragraph par = new Aspose.Words.Paragraph(aDoc);
                        xCell.ChildNodes.Add(par);

                        par.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Left;
                        aDocBld.MoveTo(par);

                        if (pd.d_posDataImageList != null)
                        {
                            // The row's image count divides the target width, so all images of the
                            // row share one paragraph side by side.
                            int iMaxCntImages = pd.d_posDataImageList.Count;


                            foreach (DataPOSDATImage pdi in pd.d_posDataImageList)
                            {
                                byte[] data = pdi.DataBytes;

                                int iImgLn = pd.iMULTIIMAGELINE;
                                int iImgNr = pdi.PicNr;

                                InsertImageShape(aDocBld, par, xCell, data, true, iImgNr, lSingleImgHFix, lSingleImgWFix, lCellW, iMaxCntImages, d_imgShowSpec, d_imgShowSpecFallback);
                            }
                        }

                    }


                    if (bFileNameLn)
                    {
                        Aspose.Words.Paragraph par = new Aspose.Words.Paragraph(aDoc);
                        xCell.ChildNodes.Add(par);

                        Aspose.Words.Run xFileNameRun = new Aspose.Words.Run(aDoc, pd.sFILENAME);

                        // File-name rows print only the name text, formatted by the parent in the
                        // same way as the variable number.
                        d_parPrintBlock.ApplyFontNameAndSizePOSDAT(xFileNameRun, prContext, prCellContext);

                        par.ChildNodes.Add(xFileNameRun);
                    }

                    #endregion
                }
            }

            #endregion
        }


        #region INSERT IMAGE SHAPE

        /// <summary>
        /// Inserts an inline image at the builder position with one axis fixed: height dHFix for
        /// eStretchToFixHeight, or width dWFix for eStretchToFixWidth, passing -1 for the other
        /// axis. For multi-image rows the fixed width is divided by the image count after
        /// insertion, for example 150 pt over 3 images gives 50 pt each; only PostProcessImageShape
        /// receives that divided width.
        /// </summary>
        private static void InsertImageShape(Aspose.Words.DocumentBuilder aDocBld, Aspose.Words.Paragraph p1, Aspose.Words.Tables.Cell c1, byte[] imgBytes, bool isMultiLine, int iImgNr, double dHFix, double dWFix, double dCellW, int maxCntImgPerLine, ImgShowSpec imgShowSpec, ImgShowSpec imgShowSpecFallback)
        {
            Aspose.Words.Drawing.RelativeHorizontalPosition rHzP = Aspose.Words.Drawing.RelativeHorizontalPosition.Character;
            Aspose.Words.Drawing.RelativeVerticalPosition rVtP = Aspose.Words.Drawing.RelativeVerticalPosition.Paragraph;

            double lTop = -1;
            double lLeft = -1;
            Aspose.Words.Drawing.WrapType wraTyp = Aspose.Words.Drawing.WrapType.Inline;


            Aspose.Words.Drawing.Shape itsShape = null;

            if (imgShowSpec == ImgShowSpec.eStretchToFixHeight)
            {
                wraTyp = Aspose.Words.Drawing.WrapType.Inline;
                itsShape = aDocBld.InsertImage(imgBytes, rHzP, 0, rVtP, 0, lLeft, dHFix, wraTyp);
            }
            if (imgShowSpec == ImgShowSpec.eStretchToFixWidth)
            {
                wraTyp = Aspose.Words.Drawing.WrapType.Inline;
                itsShape = aDocBld.InsertImage(imgBytes, rHzP, 0, rVtP, 0, dWFix, lTop, wraTyp);

            }

            double CellW = c1.CellFormat.Width;

            double ImgH = itsShape.Height;
            double ImgW = itsShape.Width;
            double HWRatio = ImgW / ImgH;

            //Danach Kriterien ans Bild anlegen und höhen/breitenbezogen einpassen

            if (isMultiLine)
            {
                double cnt = maxCntImgPerLine;

                double dWFix1 = dWFix / cnt;
                dWFix = dWFix1;
            }

            PostProcessImageShape(itsShape, dHFix, dWFix, dCellW, imgShowSpec, imgShowSpecFallback);

            double AH = itsShape.Height;
            double AW = itsShape.Width;
            double AHWRatio = AW / AH;

            return;
        }

        /// <summary>
        /// Rescales the inserted shape from the image's own point size. lEinzH and lEinzW are scale
        /// factors for height and width. The anchor flags say whether the image is larger than the
        /// fixed height and larger than the cell width.
        /// </summary>
        private static void PostProcessImageShape(Aspose.Words.Drawing.Shape itsShape, double dHFix, double dWFix, double dCellW, ImgShowSpec showSpec, ImgShowSpec showSpecFallback)
        {
            bool bx1 = itsShape.IsInline;
            Aspose.Words.Drawing.ImageType it1 = itsShape.ImageData.ImageType;

            double hr1 = itsShape.ImageData.ImageSize.HorizontalResolution;

            //Jetzt sollten die Größen stimmen, sowohl die Pixel-Originalgrößen als auch die gescalten, in Points angegebenen Werte

            Aspose.Words.Drawing.ImageSize isz = itsShape.ImageData.ImageSize;
            double DarP_Pixel2Points_H = itsShape.Height / isz.HeightPoints; //Real 1440 / 108 = 13.333334
            double DarP_Pixel2Points_W = itsShape.Width / isz.WidthPoints;  //Real 10290/771.75 = 13.333334

            //Die Größen so anpassen dass sie nicht weiter überlaufen/rausragen als die originale Pixelgröße es zuließe
            //Also auf die originale Immetriegröße bringen

            //Vielleicht zuerst das Seitenverhältnis ermitteln
            //und dann ausgehend von diesem die Maße der kleineren Achse errechnen.
            //Idee: convert max größen aus der kleinsten abgeleitet

            double lEinzH = 0;
            double lEinzW = 0;

            bool bAnchorsOk_H = true;
            bool bAnchorsOk_W = true;

            // Height mode: the factors are the target height and the cell width over the image's
            // point sizes. Example: an image of 400 x 200 pt with dHFix 100 and a 300 pt cell
            // gives lEinzH 0.5 and lEinzW 0.75, with both flags true.
            if (showSpec == ImgShowSpec.eStretchToFixHeight || (showSpec == ImgShowSpec.eKeepOrigSizeIf && showSpecFallback == ImgShowSpec.eStretchToFixHeight))
            {
                //Im Zwweifel bei Ausreisserbildern die Breite begrenzt lassen

                //Erst einmal mit theoretischen Werten die Verhältnisse anlegen
                //Im Anschluss mit realen Werten prüfen und ggf. justieren
                lEinzH = dHFix / isz.HeightPoints;
                lEinzW = dCellW / isz.WidthPoints;

                bAnchorsOk_H = isz.HeightPoints > dHFix;
                bAnchorsOk_W = isz.WidthPoints > dCellW;
            }

            // Width mode: lEinzH is the height factor the shape already has after insertion, and
            // lEinzW is the fixed width over the image width. The flags still compare against
            // dHFix and the cell width.
            if (showSpec == ImgShowSpec.eStretchToFixWidth || (showSpec == ImgShowSpec.eKeepOrigSizeIf && showSpecFallback == ImgShowSpec.eStretchToFixWidth))  
            {
                double l0W = isz.HeightPoints * DarP_Pixel2Points_H;

                lEinzH = l0W / isz.HeightPoints;
                lEinzW = dWFix / isz.WidthPoints;

                bAnchorsOk_H = isz.HeightPoints > dHFix;
                bAnchorsOk_W = isz.WidthPoints > dCellW;
            }

            double lBoth = Math.Min(lEinzH, lEinzW);
            double lLarghissmo = Math.Max(lEinzH, lEinzW);
            // True only when the image is no larger than both the fixed height and the cell width.
            bool bJustAsIs = !bAnchorsOk_H && !bAnchorsOk_W;

            // Keep-original mode returns the image at its own point size when it fits both limits.
            // Otherwise it falls through and uses the fallback mode.
            if (showSpec == ImgShowSpec.eKeepOrigSizeIf)
            {
                if (bJustAsIs)
                {
                    itsShape.Height = isz.HeightPoints;
                    itsShape.Width = isz.WidthPoints;
                    return;
                }
            }

            //Das Folgende sollte so stimmen können - nicht testbar, da alle Ausetzer/Reihenfolgen möglich sind

            ImgShowSpec optStretchTo = showSpec;
            if (showSpec == ImgShowSpec.eKeepOrigSizeIf)
            {
                optStretchTo = showSpecFallback;
            }

            // In the example above, both flags are true, so both axes scale by the smaller factor
            // 0.5. That gives 200 x 100 pt, which keeps the aspect ratio and respects both limits.
            if (optStretchTo == ImgShowSpec.eStretchToFixHeight)    
            {
                if (bAnchorsOk_H) //Im Zweifel normalisieren und ohne Anfasser lassen
                {
                    if (bAnchorsOk_W)
                    {
                        itsShape.Height = isz.HeightPoints * lBoth;
                        itsShape.Width = isz.WidthPoints * lBoth;

                        return;
                    }
                }

                // The image is only too tall, so the height stays as inserted and the width
                // follows the height factor.
                if (bAnchorsOk_H && !bAnchorsOk_W)
                {
                    itsShape.Width = isz.WidthPoints * lEinzH;

                    return;
                }

                // The image fits the target height but is wider than the cell, so the smaller
                // factor wins. If that is the height factor, only the width is set; otherwise both
                // axes shrink by the width factor.
                if (!bAnchorsOk_H)
                {
                    if (bAnchorsOk_W)
                    {
                        if (lEinzH < lEinzW)
                        {
                            itsShape.Width = isz.WidthPoints * lEinzH;

                            return;
                        }
                        else
                        {
                            itsShape.Height = isz.HeightPoints * lEinzW;
                            itsShape.Width = isz.WidthPoints * lEinzW;

                            return;
                        }
                    }

                }


                // The image is smaller than both limits, so lBoth is at least 1. Both axes scale
                // by it, and the image grows until it reaches its first limit.
                if (!bAnchorsOk_H && !bAnchorsOk_W)
                {
                    itsShape.Height = isz.HeightPoints * lBoth;
                    itsShape.Width = isz.WidthPoints * lBoth;

                    return;
                }
            }

            // Mirrors the height branch with the roles of width and height swapped, using lEinzW
            // as the leading factor.
            if (optStretchTo == ImgShowSpec.eStretchToFixWidth)
            {
                if (bAnchorsOk_H) //Im Zweifel normalisieren und ohne Anfasser lassen
                {
                    if (bAnchorsOk_W)
                    {
                        itsShape.Width = isz.WidthPoints * lBoth;
                        itsShape.Height = isz.HeightPoints * lBoth;

                        return;
                    }
                }


                if (bAnchorsOk_W && !bAnchorsOk_H)
                {
                    itsShape.Height = isz.HeightPoints * lEinzW;

                    return;
                }


                if (!bAnchorsOk_W)
                {
                    if (bAnchorsOk_H)
                    {
                        if (lEinzW < lEinzH)
                        {
                            itsShape.Height = isz.HeightPoints * lEinzW;

                            return;
                        }
                        else
                        {
                            itsShape.Width = isz.WidthPoints * lEinzH;
                            itsShape.Height = isz.HeightPoints * lEinzH;

                            return;
                        }
                    }
                }


                if (!bAnchorsOk_H && !bAnchorsOk_W)
                {
                    itsShape.Width = isz.WidthPoints * lBoth;
                    itsShape.Height = isz.HeightPoints * lBoth;

                    return;
                }
            }
        }

        /// <summary>
        /// eKeepOrigSizeIf defers to the fallback mode whenever the image exceeds a limit.
        /// </summary>
        protected enum ImgShowSpec { eKeepOrigSizeIf = 0, eStretchToFixHeight = 1, eStretchToFixWidth = 2 };

        #endregion
    }
}
