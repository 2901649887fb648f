using System.Collections.Generic;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Print-Rohdaten einer Zeile der Positions-Dateien: Einzelbild, Bildzeile oder Dateiname
    /// </summary>
    public class DataPOSDAT
    {
        /// <summary>
        /// BuildPOSDATA_Table gives eSingleImageLine and eFileNameLine one row each;
        /// eMultiImageLine gets one row per started group of MaxImgPerLine images taken from
        /// d_posDataImageList.
        /// </summary>
        public enum Usage { eSingleImageLine, eMultiImageLine, eFileNameLine }

        public readonly Usage e_usage;

        public string sVARNR;
        public string sFILENAME;
        public int iMULTIIMAGELINE;

        public DataPOSDATImage d_posDataImage;
        public List<DataPOSDATImage> d_posDataImageList;

        public DataPOSDAT(Usage eUsage)
        {
            e_usage = eUsage;
        }
    }

    /// <summary>
    /// Ein Bild (Rohdaten) einer Positions-Datei oder eines Produktdetails
    /// </summary>
    public class DataPOSDATImage
    {
        public enum Usage { ePosDataImage }

        public byte[] DataBytes;
        public int PicNr;
        public string SPicNr;

        public DataPOSDATImage(Usage eUsage)
        {
        }
    }
}
