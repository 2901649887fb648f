using Aspose.Words;
using PRIDALOR.D5Constants;
using PRIDALOR.ObroniaPrinting.DocGen;
using System.Drawing;


namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocGen
{
    /// <summary>
    /// This class stores properties, which may only be available for this kind of document
    /// </summary>
    public class InternalConfig : PrintConfig
    {
        public static readonly string BodyTextFontNameRegular = Names.sFontNameArial;

        /// <summary>
        /// Font size for normal body text and most of the numbers
        /// </summary>
        public static readonly double BodyTextFontSizeSmall = 6;

        /// <summary>
        /// Font size for most of the numbers
        /// </summary>
        public static readonly double BodyNumberFontSizeSmall = 6;


        /// <summary>
        /// Font size for header title, values aka Tabellenüberschtift
        /// </summary>
        public static readonly double HeaderTextFontSizeSmall = 8;
        
        /// <summary>
        /// Font size FOOTER
        /// </summary>
        public static readonly double FooterTextFontSizeSmall = 8;

        #region Colors used as default in header
        /// <summary>Color that is used, if no color is explicitly set in database</summary>
        public static readonly Color ColorBorderDocHeader = Color.DarkGray;
        
        /// <summary>Color that is used, if no color is explicitly set in database</summary>
        public static readonly Color ColorBackgroundDocHeader = Color.LightGray;
        #endregion

        #region Colors in the body part of table

        /// <summary>
        /// The main and legend header shades are equal now but are kept separate so either can
        /// change alone.
        /// </summary>
        public static readonly Color ColorBackgroundBodyTableHeaderRows = Color.FromArgb(255, 230, 230, 230);
        public static readonly Color ColorBackgroundBodyTableEtappenLegendeHeaderRows = Color.FromArgb(255, 230, 230, 230);

        /// <summary>Color that goes around a section. Used in header of body of table.</summary>
        public static readonly Color ColorBorderSecHeader = Color.Black;

        /// <summary>Color that goes around a data text. Used in body of table.</summary>        
        public static readonly Color ColorBorderBodyDataText = Color.Black;  

        #endregion

        #region Further helper variables and settings

        /// <summary>
        /// Enable to apply a workaround for cells that have a width but zero height.
        /// </summary>
        public static readonly bool ApplyWorkaroundEmptyCellHeight = true;

        #endregion


        /// <summary>
        /// These are the defaults until Init runs. An unlisted enum value leaves them unchanged,
        /// which on a new instance means A4 portrait.
        /// </summary>
        public PaperSize d_papSize = PaperSize.A4;
        public Orientation d_papOrient = Orientation.Portrait;

        public string d_BodyFontName = BodyTextFontNameRegular;

        /// <summary>
        /// Font size for body
        /// </summary>
        public double d_BodyFontSize = BodyNumberFontSizeSmall;


        /// <summary>
        /// Overrides the base fonts for header, filter description and footer. d_sFtText1 becomes
        /// the footer text and also the fallback document print name.
        /// </summary>
        public InternalConfig()
        {
            // Unsere Schriften benutzen
            d_HdFontName = Names.sFontNameTahoma;
            d_HdFontSize = 10;

            d_HdFilterDescFontName = Names.sFontNameTahoma;
            d_HdFilterDescFontSize = 8;

            d_FtFontName = Names.sFontNameTahoma;
            d_FtFontSize = 8;

            d_sFtText1 = "Massurkunde - PRIDALOR";
            d_sFtLabelSeite = "Seite";
        }

        /// <summary>
        /// Splits the combined size/orientation option into the two values used for the page setup.
        /// </summary>
        public void Init(UserPrintOptions opts)
        {
            switch (opts.d_papSizeOri)
            {
                case UserPrintOptions.PaperSizeAndOrient.e_A4_hoch:
                    d_papSize = PaperSize.A4;
                    d_papOrient = Orientation.Portrait;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A4_quer:
                    d_papSize = PaperSize.A4;
                    d_papOrient = Orientation.Landscape;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A3_hoch:
                    d_papSize = PaperSize.A3;
                    d_papOrient = Orientation.Portrait;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A3_quer:
                    d_papSize = PaperSize.A3;
                    d_papOrient = Orientation.Landscape;
                    break;
            }
        }

    }
}
