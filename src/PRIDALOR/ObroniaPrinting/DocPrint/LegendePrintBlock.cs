using System;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Tables;

namespace PRIDALOR.ObroniaPrinting.DocPrint {
    /// <summary>
    /// Basisklasse für Block-Protokollabschnitte wie Kopf, Fuß etc.
    /// </summary>
    public abstract class LegendePrintBlock : ConfiguredPrintBlock {
        /// <summary>
        /// Baut die Tabelle für die Legende (5 Spalten).
        /// </summary>
        /// <param name="aDoc">Das darzustellende Dokument</param>
        /// <param name="iNumRows">Anzahl der Zeilen</param>
        /// <param name="useBkColors">Hintergrundfarben benutzen</param>
        /// <param name="bkColor1">Die erste Hintergrundfarbe</param>
        /// <param name="bkColor2">Die zweite Hintergrundfarbe</param>
        /// <returns>Die erzeugte Tabelle</returns>
        protected Table BuildTableLegende(Document aDoc, int iNumRows, bool useBkColors, Color bkColor1, Color bkColor2) {
            Table retTable = new Table(aDoc);
            for (int k = 0; k < iNumRows; k++) {
                Row r = new Row(aDoc);
                // Keeps each legend row on one page.
                r.RowFormat.AllowBreakAcrossPages = false;
                retTable.Rows.Add(r);

                // Reset for each row because it sums the widths already placed in this row, so the
                // last cell can be sized to the remainder.
                double actTablePos = 0;
                // Vorspalte + 4 weitere Felder
                for (int i = 0; i <= 4; i++) {
                    // Erzeugen der eigentlichen Zelle
                    Cell c = ATools.AddNewCell(aDoc, r);

                    // Eigentliche Zellbreite bestimmen und setzen
                    double dCellWidth = 0;
                    switch (i) {
                        case 0:
                            // The first column spans the position, text and type widths together.
                            dCellWidth = DevisPosCellWs.d_mmPOS + DevisPosCellWs.d_mmTEXTorMEGL + DevisPosCellWs.d_mmART;
                            break;
                        case 1:
                            dCellWidth = DevisPosCellWs.d_mmMENGE;
                            break;
                        case 2:
                            dCellWidth = DevisPosCellWs.d_mmMEH;
                            break;
                        case 3:
                            dCellWidth = DevisPosCellWs.d_mmPREIS;
                            break;
                        case 4:
                            dCellWidth = DevisPosCellWs.d_mmBETRAG;
                            break;
                    }
                    if (i == 4) {
                        // The last column takes whatever is left of the print width, so every row
                        // spans exactly d_printAreaWPnts however the millimetre widths of the
                        // first four columns convert to points.
                        c.CellFormat.Width = d_printAreaWPnts - actTablePos;
                    }
                    else {
                        c.CellFormat.Width = ConvertUtil.MillimeterToPoint(dCellWidth);
                    }
                    actTablePos += c.CellFormat.Width;

                    c.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                    // Wenn Bereich gefüttert werden soll, so das ausführen
                    if (useBkColors && k != 0) {
                        // Row 0 is never shaded because it is the heading row. From row 1 on, odd
                        // rows get bkColor1 and even rows get bkColor2, so rows 1, 3, 5 share one
                        // colour and rows 2, 4, 6 the other.
                        if (k % 2 == 0) {
                            c.CellFormat.Shading.BackgroundPatternColor = bkColor2;
                        }
                        else {
                            c.CellFormat.Shading.BackgroundPatternColor = bkColor1;
                        }
                    }
                }
            }
            // Definiere das Tabellenpadding
            ATools.SetTablePadding(retTable, 1, 1);
            // Rahmenfarben und Styles definieren
            ATools.DrawTableBorders(retTable, LineStyle.Single, LineStyle.Single, LineStyle.Single, LineStyle.Single, 0.4, Color.Black);

            return retTable;
        }
    }
}
