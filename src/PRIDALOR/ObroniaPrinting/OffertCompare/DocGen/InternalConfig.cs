/*
 * Holds the page, font and colour settings for document generation with Aspose.Words. Fixed
 * defaults live in static readonly fields, and per-run choices live in instance fields. The
 * constructor fills the header and footer settings inherited from PrintConfig. Init then maps a
 * UserPrintOptions object onto paper size, orientation, custom sizes in millimetres and points,
 * the body font and the font sizes. GetEffectivePaperSize reads those fields back as width and
 * height in millimetres, so it reflects the user's choice only after Init; before that it reports
 * the A4 portrait defaults.
 */
using System;

using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    public class InternalConfig : PrintConfig
    {
        /// <summary>
        /// Records how a Custom paper size was set. eNotSet is the field's default value. eInternal
        /// marks the A2 to A0 sizes that Init maps to PaperSize.Custom with fixed dimensions. eUser
        /// marks a size the user entered.
        /// </summary>
        public enum CustomPageSizeKind
        {
            eNotSet = 0,
            eInternal = 1,
            eUser = 2,
        }

        /// <summary>
        /// Selects between the regular and narrow body font names declared below.
        /// </summary>
        public enum FontWidthKind
        {
            eRegular = 0,
            eNarrow = 1,
        }

        public readonly bool d_dbgSaveDocToTemp;

        public static readonly bool ApplyWorkaroundEmptyCellHeight = true;
        public static readonly bool ApplyWorkaroundOutOfMemory = false;
        public static readonly int workaroundMaxPosPerTable = 500;

        /// <summary>
        /// Init picks from the small and large groups. The body text group also sets the header and
        /// footer sizes, while the number group sets only the number size.
        /// </summary>
        public static readonly double BodyTextFontSizeSmall = 6.0;
        public static readonly double BodyNumberFontSizeSmall = 6.0;
        public static readonly double HeaderTextFontSizeSmall = 8.0;
        public static readonly double FooterTextFontSizeSmall = 8.0;
        public static readonly double BodyTextFontSizeLarge = 10.0;
        public static readonly double BodyNumberFontSizeLarge = 10.0;
        public static readonly double HeaderTextFontSizeLarge = 12.0;
        public static readonly double FooterTextFontSizeLarge = 12.0;
        public static readonly double HeaderTextFontSizeMin = 6.0;

        public static readonly string BodyTextFontNameRegular = PRIDALOR.D5Constants.Names.sFontNameArial;
        public static readonly string BodyTextFontNameNarrow = PRIDALOR.D5Constants.Names.sFontNameArialNarrow;

        /// <summary>
        /// ISO 216 sizes in millimetres. Each sheet's width equals the height of the next smaller
        /// sheet, e.g. A3 is 297 wide and A4 is 297 high. The custom-size validation rules use the
        /// A5 values as their minimums.
        /// </summary>
        public static readonly double A0_Hmm = 1189.0;
        public static readonly double A0_Wmm = 841.0;
        public static readonly double A1_Hmm = 841.0;
        public static readonly double A1_Wmm = 594.0;
        public static readonly double A2_Hmm = 594.0;
        public static readonly double A2_Wmm = 420.0;
        public static readonly double A3_Hmm = 420.0;
        public static readonly double A3_Wmm = 297.0;
        public static readonly double A4_Hmm = 297.0;
        public static readonly double A4_Wmm = 210.0;
        public static readonly double A5_Hmm = 210.0;
        public static readonly double A5_Wmm = 148.0;

        public static readonly double MinRequiredPrintAreaWmm = 50.0;
        public static readonly double MinRequiredPrintAreaHmm = 50.0;

        public static readonly double DistCtxAdr2PosMM = 10.0;
        public static readonly double DistCtxPos2KondMM = 10.0;
        public static readonly double DistCtxKond2UserCommentMM = 6.0;

        public static readonly bool showSetupInfoDlg = false;
        public static readonly bool showSetupWarningsDlg = false;

        public static readonly bool TextDiffMgrIgnoreTrailingSpaces = true;

        /// <summary>
        /// System.Drawing colours. FromArgb(255, 230, 230, 230) is an opaque grey slightly lighter
        /// than LightGray (211, 211, 211).
        /// </summary>
        public static readonly System.Drawing.Color ColorBorderDocHeader = System.Drawing.Color.DarkGray;
        public static readonly System.Drawing.Color ColorBackgroundDocHeader = System.Drawing.Color.LightGray;
        public static readonly System.Drawing.Color ColorBackgroundBodyTableHeaderRows = System.Drawing.Color.FromArgb(255, 230, 230, 230);
        public static readonly System.Drawing.Color ColorBorderSecHeader = System.Drawing.Color.Black;
        public static readonly System.Drawing.Color ColorBorderBodyAddressesLabel = System.Drawing.Color.Black;
        public static readonly System.Drawing.Color ColorBorderBodyPositionsLabel = System.Drawing.Color.Black;
        public static readonly System.Drawing.Color ColorBorderBodyKonditionsLabel = System.Drawing.Color.Black;
        public static readonly System.Drawing.Color ColorBorderBodyCommentsLabel = System.Drawing.Color.Black;
        public static readonly System.Drawing.Color ColorBackgroundDataMissing = System.Drawing.Color.LightYellow;
        public static readonly System.Drawing.Color ColorTextDataMissing = System.Drawing.Color.Orange;

        /// <summary>
        /// A4 portrait stays in force until Init replaces it.
        /// </summary>
        public Aspose.Words.PaperSize d_papSize = Aspose.Words.PaperSize.A4;
        public Aspose.Words.Orientation d_papOrient = Aspose.Words.Orientation.Portrait;

        /// <summary>
        /// The custom size fields start as NaN, meaning no custom size. Init and
        /// GetEffectivePaperSize check both millimetre fields for NaN to decide whether a custom
        /// size applies, and Init fills the point fields only when both are set.
        /// </summary>
        public CustomPageSizeKind d_customPaperKind;
        public double d_customPaperHmm = Double.NaN;
        public double d_customPaperWmm = Double.NaN;
        public double d_customPaperHpnts = Double.NaN;
        public double d_customPaperWpnts = Double.NaN;

        /// <summary>
        /// The body font starts with the regular name, and both body sizes start at 0.0 until Init
        /// assigns them.
        /// </summary>
        public FontWidthKind d_BodyFontWidthKind;
        public string d_BodyFontName = BodyTextFontNameRegular;
        public double d_bodyTextFontSize;
        public double d_bodyNumberFontSize;

        /// <summary>
        /// Sets fields inherited from PrintConfig: Tahoma for the header, filter description and
        /// footer, header size 10, footer size 8, and the fixed footer texts. Init later overrides
        /// the header and footer sizes.
        /// </summary>
        public InternalConfig()
        {
            d_HdFontName = PRIDALOR.D5Constants.Names.sFontNameTahoma;
            d_HdFontSize = 10.0;
            d_HdFilterDescFontName = PRIDALOR.D5Constants.Names.sFontNameTahoma;
            d_HdFilterDescFontSize = 8.0;
            d_FtFontName = PRIDALOR.D5Constants.Names.sFontNameTahoma;
            d_FtFontSize = 8.0;
            d_sFtText1 = "Offertvergleich - PRIDALOR";
            d_sFtLabelSeite = "Seite";
        }

        /// <summary>
        /// Maps the user's choices onto Aspose settings. An option value that no case matches
        /// leaves the related fields unchanged; for example, an unmatched size group keeps
        /// d_bodyTextFontSize at 0.0 on a new instance.
        /// </summary>
        public void Init(UserPrintOptions opts)
        {
            // A5, A4 and A3 use Aspose's own PaperSize members and leave the custom fields
            // untouched, so those stay NaN on a fresh instance. A2 to A0 and e_Custom use
            // PaperSize.Custom with explicit millimetre values.
            switch (opts.d_papSizeOri)
            {
                case UserPrintOptions.PaperSizeAndOrient.e_A5_hoch:
                    d_papSize = Aspose.Words.PaperSize.A5;
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A5_quer:
                    d_papSize = Aspose.Words.PaperSize.A5;
                    d_papOrient = Aspose.Words.Orientation.Landscape;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A4_hoch:
                    d_papSize = Aspose.Words.PaperSize.A4;
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A4_quer:
                    d_papSize = Aspose.Words.PaperSize.A4;
                    d_papOrient = Aspose.Words.Orientation.Landscape;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A3_hoch:
                    d_papSize = Aspose.Words.PaperSize.A3;
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A3_quer:
                    d_papSize = Aspose.Words.PaperSize.A3;
                    d_papOrient = Aspose.Words.Orientation.Landscape;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A2_hoch:
                    d_papSize = Aspose.Words.PaperSize.Custom;
                    d_customPaperKind = CustomPageSizeKind.eInternal;
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    d_customPaperHmm = A2_Hmm;
                    d_customPaperWmm = A2_Wmm;
                    break;
                // For landscape, the stored height takes the sheet's short side and the stored
                // width its long side; A2 landscape stores 420 mm high and 594 mm wide.
                case UserPrintOptions.PaperSizeAndOrient.e_A2_quer:
                    d_papSize = Aspose.Words.PaperSize.Custom;
                    d_customPaperKind = CustomPageSizeKind.eInternal;
                    d_papOrient = Aspose.Words.Orientation.Landscape;
                    d_customPaperHmm = A2_Wmm;
                    d_customPaperWmm = A2_Hmm;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A1_hoch:
                    d_papSize = Aspose.Words.PaperSize.Custom;
                    d_customPaperKind = CustomPageSizeKind.eInternal;
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    d_customPaperHmm = A1_Hmm;
                    d_customPaperWmm = A1_Wmm;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A1_quer:
                    d_papSize = Aspose.Words.PaperSize.Custom;
                    d_customPaperKind = CustomPageSizeKind.eInternal;
                    d_papOrient = Aspose.Words.Orientation.Landscape;
                    d_customPaperHmm = A1_Wmm;
                    d_customPaperWmm = A1_Hmm;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A0_hoch:
                    d_papSize = Aspose.Words.PaperSize.Custom;
                    d_customPaperKind = CustomPageSizeKind.eInternal;
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    d_customPaperHmm = A0_Hmm;
                    d_customPaperWmm = A0_Wmm;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A0_quer:
                    d_papSize = Aspose.Words.PaperSize.Custom;
                    d_customPaperKind = CustomPageSizeKind.eInternal;
                    d_papOrient = Aspose.Words.Orientation.Landscape;
                    d_customPaperHmm = A0_Wmm;
                    d_customPaperWmm = A0_Hmm;
                    break;
                // A user-entered size is always marked Portrait, and its millimetre values are
                // copied as given. NaN in either value stops the point conversion below from
                // running.
                case UserPrintOptions.PaperSizeAndOrient.e_Custom:
                    d_papSize = Aspose.Words.PaperSize.Custom;
                    d_customPaperKind = CustomPageSizeKind.eUser;
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    d_customPaperHmm = opts.d_customPaperHmm;
                    d_customPaperWmm = opts.d_customPaperWmm;
                    break;
            }

            // MillimeterToPoint scales by 72/25.4, so 594 mm becomes about 1683.78 pt and 420 mm
            // about 1190.55 pt.
            if (!Double.IsNaN(d_customPaperHmm) && !Double.IsNaN(d_customPaperWmm))
            {
                d_customPaperHpnts = Aspose.Words.ConvertUtil.MillimeterToPoint(d_customPaperHmm);
                d_customPaperWpnts = Aspose.Words.ConvertUtil.MillimeterToPoint(d_customPaperWmm);
            }

            switch (opts.d_FontWidthKind)
            {
                case UserPrintOptions.FontWidthKind.eRegular:
                    d_BodyFontWidthKind = FontWidthKind.eRegular;
                    d_BodyFontName = BodyTextFontNameRegular;
                    break;
                case UserPrintOptions.FontWidthKind.eNarrow:
                    d_BodyFontWidthKind = FontWidthKind.eNarrow;
                    d_BodyFontName = BodyTextFontNameNarrow;
                    break;
            }

            // The body text group also sets the header and footer sizes: eSmall gives 6, 8 and 8,
            // and eLarge gives 10, 12 and 12.
            switch (opts.d_bodyTextFontSizeGrp)
            {
                case UserPrintOptions.FontSizeGrp.eSmall:
                    d_bodyTextFontSize = BodyTextFontSizeSmall;
                    d_HdFontSize = HeaderTextFontSizeSmall;
                    d_FtFontSize = FooterTextFontSizeSmall;
                    break;
                case UserPrintOptions.FontSizeGrp.eLarge:
                    d_bodyTextFontSize = BodyTextFontSizeLarge;
                    d_HdFontSize = HeaderTextFontSizeLarge;
                    d_FtFontSize = FooterTextFontSizeLarge;
                    break;
            }

            // The number size is chosen independently and affects only d_bodyNumberFontSize.
            switch (opts.d_bodyNumberFontSizeGrp)
            {
                case UserPrintOptions.FontSizeGrp.eSmall:
                    d_bodyNumberFontSize = BodyNumberFontSizeSmall;
                    break;
                case UserPrintOptions.FontSizeGrp.eLarge:
                    d_bodyNumberFontSize = BodyNumberFontSizeLarge;
                    break;
            }
        }

        /// <summary>
        /// Returns the page size in millimetres. When both custom fields are set, they come back as
        /// stored for Portrait and swapped for any other orientation. Otherwise A5, A4 and A3 come
        /// from the constants, and any other PaperSize without custom values leaves both outputs as
        /// NaN, which callers must check.
        /// </summary>
        public void GetEffectivePaperSize(out double wMM, out double hMM)
        {
            wMM = Double.NaN;
            hMM = Double.NaN;

            if (!Double.IsNaN(d_customPaperHmm) && !Double.IsNaN(d_customPaperWmm))
            {
                if (d_papOrient == Aspose.Words.Orientation.Portrait)
                {
                    wMM = d_customPaperWmm;
                    hMM = d_customPaperHmm;
                }
                else
                {
                    wMM = d_customPaperHmm;
                    hMM = d_customPaperWmm;
                }
                return;
            }

            // The constants give portrait proportions; for example, A4 returns width 210 and
            // height 297.
            switch (d_papSize)
            {
                case Aspose.Words.PaperSize.A5:
                    wMM = A5_Wmm;
                    hMM = A5_Hmm;
                    break;
                case Aspose.Words.PaperSize.A4:
                    wMM = A4_Wmm;
                    hMM = A4_Hmm;
                    break;
                case Aspose.Words.PaperSize.A3:
                    wMM = A3_Wmm;
                    hMM = A3_Hmm;
                    break;
            }
        }
    }
}
