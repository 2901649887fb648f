/*
 * Holds the raw print data of one product-detail line. The read-only Usage, fixed at construction,
 * says what kind of line it is, and the public fields carry its texts, its file name and MIME
 * type, and either one image or a list of images.
 */
using System.Collections.Generic;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Print-Rohdaten einer Zeile der Produktdetails (Adresse, Textbausteine, Bilder, Dateien, "oder gleichwertig")
    /// </summary>
    public class DataPRDDETAIL
    {
        public enum Usage
        {
            eAdressLine, eTextbausteinLine, eSingleImageLine, eMultiImageLine,
            eFileNameLine, eFileNameAndTypeLine, eOderGleichwertigesProduktLine
        }

        public readonly Usage e_usage;

        public string sVARNR;
        public string sPRODUCTNAME;
        public string sSUPPLIERNAME;
        public string sPOSTALANDTONW;
        public string sFILENAME;
        public string sMIMETYPE;
        public int iMULTIIMAGELINE;

        public List<string> d_prdTextbausteinList;
        public DataPOSDATImage d_posDataImage;
        public List<DataPOSDATImage> d_posDataImageList;

        /// <summary>
        /// Only the kind is set here; every other field starts null or 0 until the caller fills the
        /// ones its Usage needs.
        /// </summary>
        public DataPRDDETAIL(Usage eUsage)
        {
            e_usage = eUsage;
        }
    }
}
