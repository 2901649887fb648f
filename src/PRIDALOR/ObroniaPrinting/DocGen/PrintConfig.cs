using PRIDALOR.D5Constants;

namespace PRIDALOR.ObroniaPrinting.DocGen
{
    /// <summary>
    /// This class stores global properties for document printing, witch shall be avaible
    /// for all kinds of printed documents.
    /// </summary>
    public class PrintConfig
    {
        /// <summary>
        /// The author of all documents printed by PRIDALOR
        /// </summary>
        public static string d_docAuthorName = "PRIDALOR";

        /// <summary>
        /// The company of all documents printed by PRIDALOR
        /// </summary>
        public static string d_docCompany = "Example Software AG";

        /// <summary>
        /// The name of the application of all documents printed by PRIDALOR
        /// </summary>
        public static string d_docNameOfApplication = "PRIDALOR";

        #region Tabellenüberschrift aka Header

        /// <summary>
        /// Font name for header
        /// </summary>
        public string d_HdFontName = Names.sFontNameTahoma;

        /// <summary>
        /// Font size for header
        /// </summary>
        public double d_HdFontSize = 10;

        /// <summary>
        /// Uses the same Names constant as d_HdFontName, so the header and the filter description
        /// share a font unless one of them is changed.
        /// </summary>
        public string d_HdFilterDescFontName = Names.sFontNameTahoma;

        /// <summary>
        /// Font size for header field value normal
        /// </summary>
        public double d_HdFilterDescFontSize = 6;

        /// <summary>
        /// A per-instance option that starts as true in every new PrintConfig.
        /// </summary>
        public bool d_optPrefixOffertByID = true;
        #endregion

        #region PAGE FOOTER properties

        /// <summary>
        /// Font name for FOOTER
        /// </summary>
        public string d_FtFontName = Names.sFontNameTahoma;

        /// <summary>
        /// Font size FOOTER
        /// </summary>
        public double d_FtFontSize = 8;

        /// <summary>
        /// Get/set static text 1 in page footer
        /// </summary>
        public string d_sFtText1 = "";

        /// <summary>
        /// Get/set "Seite"
        /// </summary>
        public string d_sFtLabelSeite = "";

        #endregion

    }
}
