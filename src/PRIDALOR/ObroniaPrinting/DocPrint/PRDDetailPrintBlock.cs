/*
 * Turns the product-detail data attached to a DevisPosition into rows of an Aspose.Words table and
 * fills those rows with addresses, text modules, images, file names and a fixed phrase. The
 * methods must run in a fixed order. SetPrdDetails walks the variables found in the position text
 * and appends typed DataPRDDETAIL lines to d_dataList. BuildDocElements has the parent
 * PosPrintBlock build the table from that list. AppendPrint adds a spacer paragraph and the table
 * to a body and fills row i from line i. The same user-option flags from the parent choose which
 * image lines are built and which column layout is filled, and images are inserted through the
 * DocumentBuilder and then resized.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using PRIDALOR.LANLAVIK;

using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Holds the detail lines for one position between conversion and printing. d_dataList is never
    /// cleared, so calling SetPrdDetails a second time appends a second set of lines after the
    /// first.
    /// </summary>
    public class PRDDetailPrintBlock
    {
    #region: Konstanten, statische Feldvariablen

        /// <summary>
        /// Sizing modes for inserted images. An image is stretched to the fixed height or to the
        /// fixed width, or it keeps its own size when it fits and otherwise uses the fallback mode.
        /// </summary>
        protected enum ImgShowSpec
        {
            eKeepOrigSizeIf, eStretchToFixHeight, eStretchToFixWidth
        }

        /// <summary>
        /// Main mode passed to InsertImageShape for every image. With this default, each shape is
        /// inserted at the fixed width.
        /// </summary>
        protected ImgShowSpec d_imgShowSpec = ImgShowSpec.eStretchToFixWidth;
        /// <summary>
        /// Read by PostProcessImageShape only when the main mode is eKeepOrigSizeIf. It then
        /// decides how an image that does not fit is scaled.
        /// </summary>
        protected ImgShowSpec d_imgShowSpecFallback = ImgShowSpec.eStretchToFixHeight;

    #endregion

    #region: Variablen, deren Werte ihren Defaultwert init_by: default_assign_value erwerben

        /// <summary>
        /// Parent block that supplies the document type, font size, user options, run formatting
        /// and the table builder. Every method here uses it without a null check.
        /// </summary>
        PosPrintBlock d_parPrintBlock;
        /// <summary>
        /// Table built by BuildDocElements. AppendPrint reads its rows by the index of each data
        /// line, so it must exist and have at least as many rows as d_dataList has lines.
        /// </summary>
        private Table d_tabPRDDETAIL;
        /// <summary>
        /// Counts lines of every type, so one variable can contribute several lines.
        /// </summary>
        public int DataListCount {
            get {
                return d_dataList.Count;
            }
        }
        private int d_imgsPerLine = 1;

        /// <summary>
        /// Liste von Daten für die POSDATA
        /// </summary>
        private readonly List<DataPRDDETAIL> d_dataList = new List<DataPRDDETAIL>();

    #endregion

    #region: Konstruktoren
        /// <summary>
        /// Only stores the parent; no data is read until SetPrdDetails runs.
        /// </summary>
        public PRDDetailPrintBlock(PosPrintBlock parPb)
        {
            d_parPrintBlock = parPb;
        }
    #endregion

    #region: Properties

    #endregion

    #region: Ereignisbehandler

    #endregion

    #region: Methoden

        /// <summary>
        /// First of the three calls. It fills d_dataList from the position and does not touch any
        /// document.
        /// </summary>
        public void SetPrdDetails(DevisPosition dPos)
        {
            ConvertToPrintPRDDETAIL( dPos );
        }

        /// <summary>
        /// Second call. The parent builds the table from the collected lines, so d_dataList must be
        /// filled beforehand.
        /// </summary>
        public void BuildDocElements(Document aDoc)
        {
            d_tabPRDDETAIL = d_parPrintBlock.BuildPRDDETAIL_Table(aDoc, d_dataList);
        }

        /// <summary>
        /// Erzeugt PRD-Detail-Informationen für die Tabellen-Code-Komponente
        /// </summary>
        private void ConvertToPrintPRDDETAIL(DevisPosition dPos)
        {
            // An undefined document type stops the conversion with an ArgumentException that names
            // the type, and no lines are added.
            if (d_parPrintBlock.d_thePrintDokTypeInfo.ItsDokType == DokumentType.eUndef)
            {
                string sErr = string.Format("PRDDetailPrintBlock: ConvertToPrintPRDDETAIL(dPos): "
                    + "Unbekannter Dokument-Typ {0}", Enum.GetName(
                        typeof(DokumentType), 
                        d_parPrintBlock.d_thePrintDokTypeInfo.ItsDokType));
                throw new System.ArgumentException(sErr);
            }
            else if (d_parPrintBlock.ShowPRDDETAILDataLines &&
                dPos.Postext != null &&
                dPos.Kontextdaten != null)
            {
                // This runs only when the parent enables detail lines and the position has both a
                // text and context data; otherwise the list is left unchanged. Each variable from
                // the text is looked up in the context data, and variables without details are
                // skipped.
                List<string> sVarListe = dPos.Postext.GetVariablen(true);
                foreach (string sVar in sVarListe)
                {
                    var prdDet = dPos.Kontextdaten.getPRDDetailZuVariable(sVar);
                    if (prdDet != null)
                    {
                        // An address line is built when there is a product name, a supplier name,
                        // or both postcode and town. Fields that are null stay unset on the line.
                        if ((            prdDet.Name != null ) ||
                            ( prdDet.SupplierName != null           ) ||
                        ( (prdDet.SupplierPostalcode != null) &&
                          (prdDet.SupplierTown != null)      )
                           )
                        {
                            DataPRDDETAIL adrLine = new DataPRDDETAIL(DataPRDDETAIL.Usage.eAdressLine);
                            adrLine.sVARNR = sVar;
                            if (prdDet.Name != null)
                            {
                                adrLine.sPRODUCTNAME = prdDet.Name;
                            }

                            if (prdDet.SupplierName != null)
                            {
                                adrLine.sSUPPLIERNAME = prdDet.SupplierName;
                            }

                            // Postcode and town are joined with one space, so "12345" and "Town"
                            // give "12345 Town". Either one on its own is dropped.
                            if ( (prdDet.SupplierPostalcode != null) &&
                                 (prdDet.SupplierTown != null) )
                            {
                                string zipAndTown = prdDet.SupplierPostalcode + " " +
                                                    prdDet.SupplierTown;
                                adrLine.sPOSTALANDTONW = zipAndTown;
                            }
                            d_dataList.Add(adrLine);
                        }

                        // All text modules of a variable go into a single line, with one string
                        // per module.
                        if (prdDet.Textmodules != null &&
                          prdDet.Textmodules.Count != 0)
                        {
                            DataPRDDETAIL txtbausLine = new DataPRDDETAIL(DataPRDDETAIL.Usage.eTextbausteinLine);
                            txtbausLine.sVARNR = sVar;
                            foreach (Textmodule tm in prdDet.Textmodules)
                            {
                                string allTxtbaus = "";
                                // A module with a title becomes "Title: Text" and one without a
                                // title becomes the bare text; for example, title "Care" and text
                                // "Wipe dry" give "Care: Wipe dry".
                                if (!String.IsNullOrEmpty(tm.Title))
                                {
                                    allTxtbaus = tm.Title + ": " + tm.Text;
                                }
                                else
                                {
                                    allTxtbaus = tm.Text;
                                }
                                if (txtbausLine.d_prdTextbausteinList == null)
                                {
                                    txtbausLine.d_prdTextbausteinList = new List<string>();
                                }
                                txtbausLine.d_prdTextbausteinList.Add(allTxtbaus);
                            }
                            d_dataList.Add(txtbausLine);
                        }

                        // FullPictures, InformationsDateien and the five media lists below are
                        // read without a null check, so they must be non-null whenever details
                        // exist.
                        if (prdDet.FullPictures.Count != 0)
                        {
                            bool? showSingleImg = null;
                            bool? showMultiImg  = null;
                            int imgPerLine;

                            bool defShowSingle;
                            bool defShowMulti;
                            // The first two flags turn single and grouped image lines on
                            // independently, so both kinds are produced when both are set; the
                            // third value is the group size. AppendPrint reads the same two flags
                            // again to choose its column layout.
                            d_parPrintBlock.ReadUserOptionsPRDDETAIL(
                                out defShowSingle, out defShowMulti, out imgPerLine);

                            if (defShowSingle) { showSingleImg = true; }
                            if (defShowMulti) { showMultiImg = true; }

                            if (showSingleImg == true)
                            {
                                int prdDetFPictCnt = prdDet.FullPictures.Count;
                                int iImg = 0;
                                int ln = -1;
                                // One line per picture. The row number passed on counts from 0, so
                                // three pictures give iMULTIIMAGELINE values 0, 1 and 2.
                                foreach (PictureData full in prdDet.FullPictures)
                                {
                                    iImg++;
                                    ln++;
                                    DataPRDDETAIL singleImgLine = new DataPRDDETAIL(DataPRDDETAIL.Usage.eSingleImageLine);
                                    singleImgLine.sVARNR = sVar;
                                    FillPRDDETAILFromPictureData(
                                        singleImgLine, full,
                                        ln // jeweils eine Zeile pro Nr.
                                     );
                                    d_dataList.Add(singleImgLine);
                                }
                            }
                            if (showMultiImg == true)
                            {
                                List<PictureData> picList = new List<PictureData>();
                                List<List<PictureData>> picListList = new List<List<PictureData>>();

                                // Pictures are split into groups of imgPerLine; five pictures with
                                // imgPerLine 2 give groups of 2, 2 and 1. With imgPerLine 0 or
                                // less, the first picture pushes the still empty list, so an empty
                                // group comes first and every picture then gets its own group.
                                foreach (PictureData full in prdDet.FullPictures)
                                {
                                    if (picList.Count < imgPerLine)
                                    {
                                        picList.Add(full);
                                    }
                                    else
                                    {
                                        picListList.Add(picList);
                                        picList = new List<PictureData>();
                                        picList.Add(full);
                                    }
                                }
                                // Keeps the last group, which holds between one and imgPerLine
                                // pictures.
                                if (picList.Count != 0)
                                {
                                    picListList.Add(picList);
                                }


                                // iPic keeps counting across all groups, and each fill call
                                // overwrites iMULTIIMAGELINE. A line therefore ends with the
                                // running number of its last picture, so groups of 2, 2 and 1 give
                                // 2, 4 and 5.
                                int iPic = 0;
                                int lineIdx1 = -1;
                                foreach (List<PictureData> picLn1 in picListList)
                                {
                                    lineIdx1++;
                                    DataPRDDETAIL multiImgLine = new DataPRDDETAIL(DataPRDDETAIL.Usage.eMultiImageLine);
                                    multiImgLine.sVARNR = sVar;

                                    // jeweils eine Zeile pro Nr.
                                    foreach (PictureData full1 in picLn1)
                                    {
                                        iPic++;
                                        FillPRDDETAILFromPictureData(
                                            multiImgLine, full1,
                                            iPic // jeweils eine Zeile pro Nr.
                                         );
                                    }
                                    d_dataList.Add(multiImgLine);
                                }
                            }
                        }

                        // One file-name line per information file, in list order.
                        if (prdDet.InformationsDateien.Count != 0)
                        {
                            for (int mf = 0; mf < prdDet.InformationsDateien.Count; mf++)
                            {
                                KontextdatenInformationsdatei medFile = prdDet.InformationsDateien[mf];

                                DataPRDDETAIL fileNameLine = new DataPRDDETAIL(DataPRDDETAIL.Usage.eFileNameLine);
                                fileNameLine.sVARNR     = sVar;
                                fileNameLine.sFILENAME  = medFile.FileName;
                                d_dataList.Add(fileNameLine);
                            }
                        }

                        // Each of the five media lists becomes file-name-and-type lines, always in
                        // the order InfoAddDescriptionList, InfoAddCADList, InfoAddMLVList,
                        // InfoAddMoreList, InfoAddCertList.
                        if (prdDet.InfoAddDescriptionList.Count != 0)
                        {
                            ConvertMediaInfoListToPrdDetail(sVar,
                                prdDet.InfoAddDescriptionList,
                                d_dataList );
                        }
                        if (prdDet.InfoAddCADList.Count != 0)
                        {
                            ConvertMediaInfoListToPrdDetail(sVar,
                                prdDet.InfoAddCADList,
                                d_dataList );
                        }

                        if (prdDet.InfoAddMLVList.Count != 0)
                        {
                            ConvertMediaInfoListToPrdDetail(sVar,
                                prdDet.InfoAddMLVList,
                                d_dataList );
                        }

                        if (prdDet.InfoAddMoreList.Count != 0)
                        {
                            ConvertMediaInfoListToPrdDetail(sVar,
                                prdDet.InfoAddMoreList,
                                d_dataList );
                        }
                        if (prdDet.InfoAddCertList.Count != 0)
                        {
                            ConvertMediaInfoListToPrdDetail(sVar,
                                prdDet.InfoAddCertList,
                                d_dataList );
                        }
                        // This line carries only the variable number; AppendPrint prints a fixed
                        // phrase for it.
                        if (prdDet.OderGleichwertigesProdukt)
                        {
                            DataPRDDETAIL ogp = new DataPRDDETAIL(DataPRDDETAIL.Usage.eOderGleichwertigesProduktLine);
                            ogp.sVARNR = sVar;
                            d_dataList.Add(ogp);
                        }
                    }

                }

            }

        }

        /// <summary>
        /// fügt infoAddList in PRDDetail-Med-Liste
        /// </summary>
        private void ConvertMediaInfoListToPrdDetail(string varnr,
            List<Mediainfo> infoAddList, List<DataPRDDETAIL> dataList)
        {
            // Appends one eFileNameAndTypeLine per Mediainfo to d_dataList, carrying its Name and
            // MimeType. An empty list adds nothing.
            if (infoAddList.Count != 0)
            {
                for (int m = 0; m < infoAddList.Count; m++)
                {
                    Mediainfo medInfo = infoAddList[m];

                    DataPRDDETAIL fileNTypeLine = new DataPRDDETAIL(DataPRDDETAIL.Usage.eFileNameAndTypeLine);
                    fileNTypeLine.sVARNR = varnr ;
                    fileNTypeLine.sFILENAME = medInfo.Name ;
                    fileNTypeLine.sMIMETYPE = medInfo.MimeType;
                    d_dataList.Add(fileNTypeLine);
                }
            }
        }

        /// <summary>
        /// Füllt Attribute eines DataPRDDETAIL aus einer PictureData
        /// </summary>
        private static void FillPRDDETAILFromPictureData(DataPRDDETAIL pdImg, PictureData picData, int iLn)
        {
            // The row number is written on every call, so when several pictures fill one line, the
            // last call's value remains.
            pdImg.iMULTIIMAGELINE = iLn;
            // Each picture gets its own image object holding the picture bytes.
            DataPOSDATImage img = new DataPOSDATImage(DataPOSDATImage.Usage.ePosDataImage);
            img.DataBytes = picData.PictureBytes;

            // A single-image line keeps only this image, numbered 0; another call on the same line
            // would replace it.
            if (pdImg.e_usage == DataPRDDETAIL.Usage.eSingleImageLine)
            {
                pdImg.d_posDataImage = img;
                img.PicNr = 0;
                img.SPicNr = "0";
            }

            if (pdImg.e_usage == DataPRDDETAIL.Usage.eMultiImageLine)
            {
                // The first grouped image gets 0 because the list is new. Each later one gets the
                // current list count plus one, so three images are numbered 0, 2 and 3.
                // AppendPrint passes these numbers to InsertImageShape.
                int idxím = -1;
                if (pdImg.d_posDataImageList == null)
                {
                    pdImg.d_posDataImageList = new List<DataPOSDATImage>();
                    idxím = -1;
                }
                else
                {
                    idxím = pdImg.d_posDataImageList.Count;
                }
                idxím++;
                img.PicNr   = idxím;
                img.SPicNr  = idxím.ToString();
                pdImg.d_posDataImageList.Add(img);
            }
        }

        /// <summary>
        /// Third call. It adds an empty spacer paragraph and the table to the body, then fills the
        /// cells of row i from data line i. The line type and the layout flags decide which cell of
        /// the row receives content; the distance cell gets content only in row 0, and other cells
        /// stay empty.
        /// </summary>
        public void AppendPrint(Body lastSecBody, Document aDoc, DocumentBuilder aDocBld)
        {

            Paragraph p1 = new Paragraph(aDoc);

            double fnsPrintF = d_parPrintBlock.d_fontSize;
            // The spacer height is a fifth of the parent font size, so 10 pt gives 2 pt.
            double distTopBottom = fnsPrintF * 0.2;

            ATools.FormatAsDistanceHolderEmptyParagraph(ref p1, distTopBottom, false);
            lastSecBody.ChildNodes.Add(p1);

            lastSecBody.ChildNodes.Add(d_tabPRDDETAIL);


            // ctrCtRind is reset at the first line and incremented once per line, so it always
            // equals iLine. A list with more lines than the table has rows would index past the
            // last row.
            int ctrCtRind = -1;
            for (int iLine = 0; iLine < d_dataList.Count; iLine++)
            {
                DataPRDDETAIL line  = d_dataList[iLine];
                if (iLine == 0)
                {
                    ctrCtRind = -1;
                }
                ctrCtRind++;
                CellCollection clRw = d_tabPRDDETAIL.Rows[ctrCtRind].Cells;

                int cellCountR  = clRw.Count;
                int cellCountLd = cellCountR;
                // A row with exactly three cells uses the layouts that include a variable-number
                // column (Opt1, Opt3). Any other cell count uses the layouts without that column
                // (Opt2, Opt4).
                bool isLine1    = cellCountLd == 3;

                for (int ilf = 0; ilf < cellCountLd; ilf++)
                {

                    // Every run in this cell uses the ePOSDATALine print context. plainCtxt and
                    // miscCtxt stay eNotSet when no layout block matches the cell.
                    ConfiguredPrintBlock.PrintContext pContext = ConfiguredPrintBlock.PrintContext.ePOSDATALine;
                    ConfiguredPrintBlock.CellContext plainCtxt = ConfiguredPrintBlock.CellContext.eNotSet;
                    ConfiguredPrintBlock.CellContext miscCtxt  = ConfiguredPrintBlock.CellContext.eNotSet;

                    Cell c1 = clRw[ilf];

                    bool useSmaller, useFullRange;
                    int imgPerLine = 1;
                    // Read again for every cell. The first flag selects the small-range layouts
                    // and the second the full-range layouts, and both may be true.
                    d_parPrintBlock.ReadUserOptionsPRDDETAIL(
                        out useSmaller, out useFullRange, out imgPerLine);

                    bool dolf_dist  = false;
                    bool dolf_varnr = false;
                    bool dolf_adr   = false;
                    bool dolf_txBausSngl = false;
                    bool dolf_imgSngl = false;
                    bool dolf_imgMulti = false;
                    bool dolf_fileName = false;
                    bool dolf_fileNameType = false;
                    bool dolf_ogp = false;

                    // Default image box size in points. The layout blocks below replace it for
                    // image lines.
                    double dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.d_mmDfltSingleImgHFix);
                    double dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.d_mmDfltSingleImgWFix);
                    double dCellW = -1.00d;
                    // The cell width is the width limit used by the height-mode scaling in
                    // PostProcessImageShape.
                    dCellW = c1.CellFormat.Width;
                    // Fallunterscheidung wichtig!!!

                    if (ilf == DevisPosCellWs.DevisPrdDetailCellWs.d_icDist00)
                    {
                        // The distance column is marked in every row, but it is only printed in
                        // row 0.
                        dolf_dist = true;
                    }

                    // Small-range layout with the number column. The number cell gets the variable
                    // number, and the text-or-image cell gets content by line type, with image
                    // sizes from the Opt1 settings.
                    if (useSmaller)
                    {
                        if (isLine1)
                        {
                            // VARNR
                            if (ilf == DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_icVARNR)
                            {
                                dolf_varnr = true;
                                plainCtxt = ConfiguredPrintBlock.CellContext.eText;
                            }
                            // TxtOrImg
                            if (ilf == DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_icTextOrImage)
                            {
                                if (line.e_usage == DataPRDDETAIL.Usage.eAdressLine)
                                {
                                    dolf_adr = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailAddress;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eTextbausteinLine)
                                {
                                    dolf_txBausSngl = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailTextbaustein;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eSingleImageLine)
                                {
                                    dolf_imgSngl = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailSingleImage;
                                    dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_mmSingleImgHFix);
                                    dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_mmSingleImgWFix);
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eMultiImageLine)
                                {
                                    dolf_imgMulti = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailMultiImage;
                                    dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_mmMultiImgHFix);
                                    dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt1_SmallRangeWithVarNr.d_mmMultiImgWFix);
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eFileNameLine)
                                {
                                    dolf_fileName = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileName;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eFileNameAndTypeLine)
                                {
                                    dolf_fileNameType = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeFile;
                                    miscCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeType;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eOderGleichwertigesProduktLine)
                                {
                                    dolf_ogp = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailOderGlwProd;
                                }
                            }
                        }
                    }

                    // Small-range layout without the number column. Only the text-or-image cell is
                    // filled, with image sizes from the Opt2 settings.
                    if ( (useSmaller) && (!isLine1) &&
                        (ilf == DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_icTextOrImage))
                    {
                        if (line.e_usage == DataPRDDETAIL.Usage.eAdressLine)
                        {
                            dolf_adr = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailAddress;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eTextbausteinLine)
                        {
                            dolf_txBausSngl = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailTextbaustein;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eSingleImageLine)
                        {
                            dolf_imgSngl = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailSingleImage;
                            dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_mmSingleImgHFix);
                            dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_mmSingleImgWFix);
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eMultiImageLine)
                        {
                            dolf_imgMulti = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailMultiImage;
                            dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_mmMultiImgHFix);
                            dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt2_SmallRange.d_mmMultiImgWFix);
                        }

                        if (line.e_usage == DataPRDDETAIL.Usage.eFileNameLine)
                        {
                            dolf_fileName = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileName;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eFileNameAndTypeLine)
                        {
                            dolf_fileNameType = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeFile;
                            miscCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeType;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eOderGleichwertigesProduktLine)
                        {
                            dolf_ogp = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailOderGlwProd;
                        }
                    }

                    // Full-range layout with the number column, handled like the small-range case
                    // but with Opt3 sizes. This block runs after the small-range blocks, so if
                    // both flags are set and a cell index matches both, these sizes are used; the
                    // booleans still add the content only once.
                    if (useFullRange)
                    {
                        if (isLine1)
                        {
                            // VARNR
                            if (ilf == DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_icVARNR)
                            {
                                dolf_varnr = true;
                                plainCtxt = ConfiguredPrintBlock.CellContext.eText;
                            }
                            // TxtOrImg
                            if (ilf == DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_icTextOrImage)
                            {
                                if (line.e_usage == DataPRDDETAIL.Usage.eAdressLine)
                                {
                                    dolf_adr = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailAddress;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eTextbausteinLine)
                                {
                                    dolf_txBausSngl = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailTextbaustein;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eSingleImageLine)
                                {
                                    dolf_imgSngl = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailSingleImage;
                                    dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_mmSingleImgHFix);
                                    dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_mmSingleImgWFix);
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eMultiImageLine)
                                {
                                    dolf_imgMulti = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailMultiImage;
                                    dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_mmMultiImgHFix);
                                    dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt3_FullRangeWithVarNr.d_mmMultiImgWFix);
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eFileNameLine)
                                {
                                    dolf_fileName = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileName;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eFileNameAndTypeLine)
                                {
                                    dolf_fileNameType = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeFile;
                                    miscCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeType;
                                }
                                if (line.e_usage == DataPRDDETAIL.Usage.eOderGleichwertigesProduktLine)
                                {
                                    dolf_ogp = true;
                                    plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailOderGlwProd;
                                }
                            }
                        }
                    }

                    // Full-range layout without the number column, with image sizes from the Opt4
                    // settings.
                    if (useFullRange && (!isLine1) &&
                        (ilf == DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_icTextOrImage))
                    {
                        if (line.e_usage == DataPRDDETAIL.Usage.eAdressLine)
                        {
                            dolf_adr = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailAddress;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eTextbausteinLine)
                        {
                            dolf_txBausSngl = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailTextbaustein;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eSingleImageLine)
                        {
                            dolf_imgSngl = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailSingleImage;
                            dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_mmSingleImgHFix);
                            dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_mmSingleImgWFix);
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eMultiImageLine)
                        {
                            dolf_imgMulti = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailMultiImage;
                            dHFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_mmMultiImgHFix);
                            dWFix = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisPrdDetailCellWs.Opt4_FullRange.d_mmMultiImgWFix);
                        }

                        if (line.e_usage == DataPRDDETAIL.Usage.eFileNameLine)
                        {
                            dolf_fileName = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileName;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eFileNameAndTypeLine)
                        {
                            dolf_fileNameType = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeFile;
                            miscCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailFileNameAndTypeType;
                        }
                        if (line.e_usage == DataPRDDETAIL.Usage.eOderGleichwertigesProduktLine)
                        {
                            dolf_ogp = true;
                            plainCtxt = ConfiguredPrintBlock.CellContext.ePrdDetailOderGlwProd;
                        }
                    }


                    // Row 0 gets a placeholder run "P" in the distance cell, formatted with the
                    // context set above.
                    if (dolf_dist && (ctrCtRind == 0))
                    {
                        Paragraph pl_dist = new Paragraph(aDoc);
                        c1.ChildNodes.Add(pl_dist);
                        Run rn_l_dist = new Run(aDoc, "P");
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_l_dist, pContext, plainCtxt);
                        pl_dist.ChildNodes.Add(rn_l_dist);
                    }

                    if (dolf_varnr)
                    {
                        Paragraph p_vark = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_vark);
                        Run rn_varnrk = new Run(aDoc, line.sVARNR);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_varnrk, pContext, plainCtxt);
                        p_vark.ChildNodes.Add(rn_varnrk);
                    }

                    // The address is one paragraph with three runs separated by line breaks:
                    // product name, supplier name, and postcode with town.
                    if (dolf_adr)
                    {
                        Paragraph p_adr = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_adr);
                        Run rn_prd_nam = new Run(aDoc, line.sPRODUCTNAME);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_prd_nam, pContext, plainCtxt);
                        p_adr.ChildNodes.Add( rn_prd_nam );
                        ATools.AddRunNewLineChar(aDoc, p_adr);

                        string supNam = line.sSUPPLIERNAME;
                        // A missing supplier name or place still produces its run and line break,
                        // so the address always has three rows.
                        if (String.IsNullOrEmpty(supNam))
                        {
                            supNam = "";
                        }
                        Run rn_sn = new Run(aDoc, supNam);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_sn, pContext, plainCtxt);
                        p_adr.ChildNodes.Add(rn_sn);
                        ATools.AddRunNewLineChar(aDoc, p_adr);

                        string zipNtown = line.sPOSTALANDTONW;
                        if (String.IsNullOrEmpty(zipNtown))
                        {
                            zipNtown = "";
                        }
                        Run rn_ztw = new Run(aDoc, zipNtown);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_ztw, pContext, plainCtxt);
                        p_adr.ChildNodes.Add(rn_ztw);
                    }

                    if (dolf_txBausSngl)
                    {
                        Paragraph p_txAll = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_txAll);

                        bool first = true;
                        // Text modules are separated by line breaks inside one paragraph, with
                        // none before the first. The list is non-null because conversion only
                        // creates this line type when there is at least one module.
                        foreach (string txbaus in line.d_prdTextbausteinList)
                        {
                            if (!first)
                            {
                                ATools.AddRunNewLineChar(aDoc, p_txAll);
                            }

                            Run rn_txBas = new Run(aDoc, txbaus);
                            d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_txBas, pContext, plainCtxt);
                            p_txAll.ChildNodes.Add(rn_txBas);
                            first = false;
                        }
                    }

                    if (dolf_imgSngl)
                    {
                        Paragraph p_img = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_img);

                        // Without an image object the cell keeps an empty paragraph. The shared
                        // builder is moved into the new paragraph so the inserted shape lands
                        // there.
                        if (line.d_posDataImage != null)
                        {
                            byte[] imgBytes = line.d_posDataImage.DataBytes;
                            p_img.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            DocumentBuilder builder = aDocBld;
                            builder.MoveTo(p_img);

                            InsertImageShape(builder, p_img, c1, imgBytes, false, 0, dHFix, dWFix, dCellW, 1,
                            d_imgShowSpec, d_imgShowSpecFallback );
                        }
                    }

                    if (dolf_imgMulti)
                    {
                        Paragraph p_img = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_img);
                        p_img.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                        DocumentBuilder builder = aDocBld;
                        builder.MoveTo(p_img);

                        // All images of the line go into one paragraph in list order. Each insert
                        // receives the line's image count, for example 3, so the fixed width is
                        // shared among them.
                        if (line.d_posDataImageList != null)
                        {
                            int maxCntImgPerLine = line.d_posDataImageList.Count;
                            foreach (DataPOSDATImage img in line.d_posDataImageList)
                            {
                                byte[] imgBytes = img.DataBytes;
                                int lnr = line.iMULTIIMAGELINE;
                                int iImg = img.PicNr;
                                InsertImageShape(builder, p_img, c1, imgBytes, true, iImg, dHFix, 
                                    dWFix, dCellW, maxCntImgPerLine,
                                    d_imgShowSpec, d_imgShowSpecFallback);
                            }
                        }
 
                    }

                    // File-name lines print only the name, in the plain context.
                    if (dolf_fileName)
                    {
                        Paragraph p_mi1 = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_mi1);
                        Run rn_mi1 = new Run(aDoc, line.sFILENAME);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_mi1, pContext, plainCtxt);
                        p_mi1.ChildNodes.Add(rn_mi1);
                    }


                    if (dolf_fileNameType)
                    {
                        Paragraph p_mic = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_mic);

                        // File name and MIME type are separate runs so each can take its own font
                        // context. The type uses miscCtxt and is preceded by one space.
                        Run rn_mic = new Run(aDoc, line.sFILENAME);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_mic,
                            pContext, plainCtxt);
                        p_mic.ChildNodes.Add(rn_mic);

                        string mimeTypeSpace = " " + line.sMIMETYPE;
                        Run rn_mcTypeMiscCtxt = new Run(aDoc, mimeTypeSpace);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_mcTypeMiscCtxt,
                            pContext, miscCtxt);
                        p_mic.ChildNodes.Add(rn_mcTypeMiscCtxt);
                    }

                    if (dolf_ogp)
                    {
                        Paragraph p_ogo = new Paragraph(aDoc);
                        c1.ChildNodes.Add(p_ogo);

                        // Fixed phrase for the equivalent-product line, printed in the plain
                        // context.
                        string oder = "oder gleichwertiges Produkt";
                        Run rn_ogo = new Run(aDoc, oder);
                        d_parPrintBlock.ApplyFontNameAndSizePRDDETAIL(rn_ogo,
                            pContext, plainCtxt);
                        p_ogo.ChildNodes.Add(rn_ogo);
                    }
                }
            }

        }
        /// <summary>
        /// Inserts an Image into an existing Paragraph in DocumentBuilder-Context
        /// </summary>
        private static void InsertImageShape( DocumentBuilder aDocBld, 
            Paragraph p1, Cell c1, byte[] imgBytes, 
            bool isMultiLine, int iImgNr, 
            double dHFix, double dWFix, double dCellW,
            int maxCntImgPerLine,
            ImgShowSpec  imgShowSpec,
            ImgShowSpec imgShowSpecFallback)
        {
            bool useAbsPosAnchor = false;
            if (isMultiLine)
            {
                useAbsPosAnchor = false;

                if (useAbsPosAnchor)
                {
                    Run anchor = new Run(aDocBld.Document, iImgNr.ToString());
                }
            }

            // The shape is anchored to the character and the paragraph with zero offsets and no
            // text wrapping.
            RelativeHorizontalPosition rHrzPos = RelativeHorizontalPosition.Character;
            RelativeVerticalPosition rVtclPos = RelativeVerticalPosition.Paragraph;

            double wrkH = -1.00d;
            double wrkW = -1.00d;

            WrapType wrapType = WrapType.None;
            Shape itsShape = null;

            // Only the two stretch modes insert a shape. With eKeepOrigSizeIf as the main mode,
            // itsShape stays null, so the main mode must be one of the stretch modes for the size
            // reads below.
            if (imgShowSpec == ImgShowSpec.eStretchToFixHeight)
            {
                wrapType = WrapType.None;
                // The height is fixed at dHFix; the negative width asks Aspose for the image's own
                // scale in that dimension.
                itsShape = aDocBld.InsertImage(imgBytes,
                    rHrzPos, 0.00d, rVtclPos, 0.00d,
                    wrkH, dHFix,
                    wrapType);
            }

            if (imgShowSpec == ImgShowSpec.eStretchToFixWidth)
            {
                wrapType = WrapType.None;
                // The width is fixed at dWFix; the negative height asks Aspose for the image's own
                // scale in that dimension.
                itsShape = aDocBld.InsertImage(imgBytes,
                    rHrzPos, 0.00d, 
                    rVtclPos, 0.00d,
                    dWFix, wrkW,
                    wrapType);
            }

            double cellW   = c1.CellFormat.Width;
            double shapeH  = itsShape.Height;
            double shapeW  = itsShape.Width;
            double ctrlRW  = shapeW / shapeH;

            // For grouped images the fixed width is split evenly, so 120 pt and 3 images give 40
            // pt each. The shape was already inserted at the full width, so only
            // PostProcessImageShape sees the share.
            if (isMultiLine)
            {
                double w4cneFloat = maxCntImgPerLine;
                dWFix = dWFix / w4cneFloat;
            }

            // The final size is set here from the image's own point size and the limits.
            PostProcessImageShape(itsShape, dHFix, dWFix, dCellW,
                imgShowSpec, imgShowSpecFallback );

            double shapeH1 = itsShape.Height;
            double shapeW1 = itsShape.Width;
            double ctrlRW1 = shapeW1 / shapeH1;
        }

        /// <summary>
        /// Just after Shape-Creation
        /// </summary>
        private static void PostProcessImageShape(Shape itsShape, double dHFix, double dWFix, double dCellW, 
            ImgShowSpec showSpec, ImgShowSpec showSpecFallback)
        {
            bool isIline = itsShape.IsInline;
            ImageType imgType = itsShape.ImageData.ImageType;
            double imgHResol = itsShape.ImageData.ImageSize.HorizontalResolution;
            
            // sizeH and sizeW are the image's own size in points. Final sizes are these values
            // times a factor, so the aspect ratio is kept unless only one side is set.
            ImageSize siz = itsShape.ImageData.ImageSize;
            double shapeH = itsShape.Height;
            double shapeW = itsShape.Width;
            double sizeH = siz.HeightPoints;
            double sizeW = siz.WidthPoints;

            // mult1W is the height factor the inserted shape already has relative to the image's
            // own height.
            double mult1W = shapeH / sizeH;
            double mult1H = shapeW / sizeW;

            double scaleFx = 0.00d;
            double scaleFy = 0.00d;
            bool tooHigh = true;
            bool tooWide = true;

            // Height mode. scaleFx fits the fixed height and scaleFy fits the cell width, and the
            // image counts as too high or too wide against those two limits.
            if ((showSpec == ImgShowSpec.eStretchToFixHeight) ||
                ((showSpec == ImgShowSpec.eKeepOrigSizeIf) && (showSpecFallback == ImgShowSpec.eStretchToFixHeight))
                )
            {
                scaleFx = dHFix / sizeH;
                scaleFy = dCellW / sizeW;
                tooHigh = (sizeH > dHFix);
                tooWide= (sizeW > dCellW);
            }

            // Width mode. scaleFx keeps the height factor from insertion and scaleFy fits the
            // fixed width, while too high and too wide are still measured against dHFix and the
            // cell width.
            if ((showSpec == ImgShowSpec.eStretchToFixWidth) ||
                ((showSpec == ImgShowSpec.eKeepOrigSizeIf) && (showSpecFallback == ImgShowSpec.eStretchToFixWidth))
                )
            {
                double newHeight = sizeH * mult1W;
                scaleFx = newHeight / sizeH; // richtig.
                scaleFy = dWFix / sizeW;
                tooHigh = (sizeH > dHFix);
                tooWide = (sizeW > dCellW);
            }

            // The smaller factor is used whenever both sides have to change together.
            double scaleSgv = Math.Min(scaleFx, scaleFy);
            double scaleGrv = Math.Max(scaleFx, scaleFy);

            // Both flags start true. If neither mode block ran, for example eKeepOrigSizeIf with
            // an eKeepOrigSizeIf fallback, the image never counts as fitting and no branch below
            // changes the shape.
            bool sizeOkBoth = !tooHigh && !tooWide;

            // Keep mode restores the image's own size when it fits both limits, for example 80 x
            // 50 pt with a fixed height of 100 and a cell width of 200.
            if (showSpec == ImgShowSpec.eKeepOrigSizeIf)
            {
                if (sizeOkBoth)
                {
                    itsShape.Height = sizeH;
                    itsShape.Width  = sizeW;
                    return;
                }
            }

            // An image that does not fit in keep mode is handled by the fallback mode.
            ImgShowSpec effShowSpec = showSpec;
            if (showSpec == ImgShowSpec.eKeepOrigSizeIf)
            {
                effShowSpec = showSpecFallback;
            }

            // Height-mode cases. An image 80 wide and 50 high with dHFix 100 and cell width 200
            // fits both limits, so scaleFx 2 and scaleFy 2.5 give factor 2 and a size of 160 x 100
            // pt.
            if (effShowSpec == ImgShowSpec.eStretchToFixHeight)
            {
                if (tooHigh)
                {
                    if (tooWide)
                    {
                        itsShape.Height = sizeH * scaleSgv;
                        itsShape.Width  = sizeW * scaleSgv;
                        return;
                    }
                }
                // Too high only: just the width is scaled with the fixed-height factor, and the
                // height stays as inserted.
                if (tooHigh && !tooWide)
                {
                    itsShape.Width = sizeW * scaleFx;
                    return;
                }

                // Too wide only: with positive sizes scaleFx is at least 1 and scaleFy is below 1,
                // so both sides scale by scaleFy to the cell width.
                if (!tooHigh)
                {
                    if (tooWide)
                    {
                        if (scaleFx < scaleFy)
                        {
                            itsShape.Width = sizeW * scaleFx;
                        }
                        else
                        {
                            itsShape.Height = sizeH * scaleFy;
                            itsShape.Width = sizeW * scaleFy;
                        }
                        return;
                    }
                }

                if (!tooHigh && !tooWide)
                {
                    itsShape.Height = sizeH * scaleSgv;
                    itsShape.Width = sizeW * scaleSgv;
                    return;
                }
            }

            // Width-mode cases. An image of 300 x 200 pt with dWFix 150, dHFix 100 and cell width
            // 200 is too wide and too high. With an inserted height factor of 1, the smaller
            // factor is scaleFy 0.5, giving 150 x 100 pt.
            if (effShowSpec == ImgShowSpec.eStretchToFixWidth)
            {
                if (tooHigh)
                {
                    if (tooWide)
                    {
                        itsShape.Width  = sizeW * scaleSgv;
                        itsShape.Height = sizeH * scaleSgv;
                        return;
                    }
                }
                // Too wide only: just the height is set with scaleFy, and the width stays as
                // inserted.
                if (tooWide && !tooHigh)
                {
                    itsShape.Height = sizeH * scaleFy;
                    return;
                }

                // Too high only: both sides use the smaller of the two factors.
                if (!tooWide)
                {
                    if (tooHigh)
                    {
                        if (scaleFy < scaleFx)
                        {
                            itsShape.Width  = sizeW * scaleFy;
                            itsShape.Height = sizeH * scaleFy;
                        }
                        else
                        {
                            itsShape.Width  = sizeW * scaleFx;
                            itsShape.Height = sizeH * scaleFx;
                        }
                        return;
                    }
                }


                // Fits both limits: both sides use the smaller factor, which can also enlarge the
                // image.
                if (!tooWide && !tooHigh)
                {
                    itsShape.Width = sizeW * scaleSgv;
                    itsShape.Height = sizeH * scaleSgv;
                    return;
                }
            }
        }

    #endregion

    #region: lokale Hilfsklassen

    #endregion
    }
}
