/*
 * Plain data holders describe a log printout. D5LogPrintData carries a header line and a list of
 * log entry lines. Each line has a severity role, a label with number, position and key texts, and
 * a list of role-tagged text or number elements. UserPrintOptions holds the user's paper choice,
 * margins in millimetres and print date. InternalConfig turns that paper choice into Aspose.Words
 * paper size and orientation, and supplies fonts, sizes and colors for the layout code.
 * InternalConfig.Init must run before the layout reads d_papSize and d_papOrient, otherwise the A4
 * portrait defaults apply.
 */
#region using ...
using System;
using System.Collections.Generic;
using PRIDALOR.ObroniaPrinting.DocGen;
#endregion

namespace PRIDALOR.ObroniaPrinting.D5_Logging.DocGen
{
    public class PrintDataLabel
    {
        #region Data

        /// <summary>
        /// A new label starts with -1 and empty strings as its unset values.
        /// </summary>
        public int iNo = -1;
        public string sNo = "";

        public string SPosNum = "";
        public string SPosTmgKey = "";
        public string SEntryDesc = "";

        #endregion

        #region ctor()

        public PrintDataLabel()
        {
        }
        #endregion
    }


    public class PrintDataElement
    {
        #region Data

        /// <summary>
        /// Tags what an element stands for in the printout; eNotSet comes first (0), so it is the
        /// default value of ItsRole.
        /// </summary>
        public enum Role
        {
            eNotSet,
            eDocTitle,
            eDocSubLeft1,
            eDocSubLeft2,
            eDataText
        }
        public Role ItsRole;

        /// <summary>
        /// Null means the element carries no number; SData also starts as null, not as an empty
        /// string.
        /// </summary>
        public int? iData = null;
        public string SData;
        #endregion
    }


    public class PrintDataLine
    {
        #region ctor()

        public PrintDataLine()
        {
        }
        #endregion

        #region Data 

        /// <summary>
        /// Severity of a log line; a new line defaults to eNotSet.
        /// </summary>
        public enum Role
        {
            eNotSet,
            eInfo,
            eWarning,
            eError
        }
        public Role ItsRole;

        /// <summary>
        /// Label and element list are created with the line, so a filler can use them without null
        /// checks.
        /// </summary>
        public PrintDataLabel ItsLabel = new PrintDataLabel();

        public List<PrintDataElement> ItsElems = new List<PrintDataElement>();
        #endregion
    }

    public class LogEntryLinesPrintData
    {
        #region Data

        public List<PrintDataLine> DataLines = new List<PrintDataLine>();
        #endregion

        #region ctor()
        public LogEntryLinesPrintData()
        {
        }
        #endregion
    }

    public partial class D5LogPrintData
    {
        #region Data attributes

        /// <summary>
        /// Starts as null, unlike LogEntries, which is created together with the object.
        /// </summary>
        public PrintDataLine DocHeader;

        public LogEntryLinesPrintData LogEntries = new LogEntryLinesPrintData();
        #endregion
    }

    public class UserPrintOptions
    {
        #region Nested Type enums ...

        public enum PaperSizeAndOrient
        {
            e_A4_hoch,
            e_A4_quer
        }
        #endregion

        #region nested enums, data

        /// <summary>
        /// Defaults to e_A4_hoch, the first enum member, which InternalConfig.Init maps to A4
        /// portrait.
        /// </summary>
        public PaperSizeAndOrient d_papSizeOri;

        /// <summary>
        /// Margins are in millimetres, 10 on each side by default, and are passed to the section
        /// page setup.
        /// </summary>
        public double d_margLmm = 10.0;
        public double d_margTmm = 10.0;

        public double d_margRmm = 10.0;
        public double d_margBmm = 10.0;

        /// <summary>
        /// Captured when the options object is created, not when the page is rendered.
        /// </summary>
        public DateTime d_thePrintDate = DateTime.Now;

        #endregion
    }

    public class InternalConfig : PrintConfig
    {
        #region internal statics ... do not touch

        /// <summary>
        /// These are set once in the static constructor, which runs before any instance field
        /// initializer below reads them.
        /// </summary>
        public static readonly string BodyTextFontNameRegular;
        public static readonly double BodyTextFontSizeSmall;
        public static readonly double BodyNumberFontSizeSmall;
        public static readonly double HeaderTextFontSizeSmall;

        public static readonly double FooterTextFontSizeSmall;

        public static readonly System.Drawing.Color ColorBorderDocHeader;
        public static readonly System.Drawing.Color ColorBackgroundDocHeader;

        public static readonly System.Drawing.Color ColorBackgroundBodyTableHeaderRows;

        public static readonly System.Drawing.Color ColorBorderSecHeader;
        public static readonly System.Drawing.Color ColorBorderBodyDataText;

        public static readonly bool ApplyWorkaroundEmptyCellHeight;

        static InternalConfig()
        {
            BodyTextFontNameRegular = D5Constants.Names.sFontNameArial;
            BodyTextFontSizeSmall = 6.0;
            BodyNumberFontSizeSmall = 6.0;
            HeaderTextFontSizeSmall = 8.0;

            FooterTextFontSizeSmall = 8.0;

            ColorBorderDocHeader = System.Drawing.Color.DarkGray;
            ColorBackgroundDocHeader = System.Drawing.Color.LightGray;

            // Opaque gray with 230 on each color channel.
            ColorBackgroundBodyTableHeaderRows = System.Drawing.Color.FromArgb(255, 230, 230, 230);

            ColorBorderSecHeader = System.Drawing.Color.Black;
            ColorBorderBodyDataText = System.Drawing.Color.Black;

            // When true, a run of only whitespace sets its paragraph's line spacing to
            // BodyTextFontSizeSmall (see the LayoutFactory.AddRun overload with flags).
            ApplyWorkaroundEmptyCellHeight = true;
        }
        #endregion

        #region Data


        //papsize
        //papOrient
        public Aspose.Words.PaperSize d_papSize = Aspose.Words.PaperSize.A4; 
        public Aspose.Words.Orientation d_papOrient = Aspose.Words.Orientation.Portrait;

        // fonts

        public string d_BodyFontName = BodyTextFontNameRegular;
        /// <summary>
        /// Body text takes the number size BodyNumberFontSizeSmall, not BodyTextFontSizeSmall; both
        /// are 6.0 with the static defaults.
        /// </summary>
        public double d_BodyFontSize = BodyNumberFontSizeSmall;


        #endregion




        #region ctor()

        public InternalConfig()
        {
            // These header and footer fields are not declared in this class, so they come from the
            // base PrintConfig.
            d_HdFontName = D5Constants.Names.sFontNameTahoma;
            d_HdFontSize = 10.0;

            d_HdFilterDescFontName = D5Constants.Names.sFontNameTahoma;
            d_HdFilterDescFontSize = 8.0;

            d_FtFontName = D5Constants.Names.sFontNameTahoma;
            d_FtFontSize = 8.0;

            d_sFtText1 = "Log - PRIDALOR";
            d_sFtLabelSeite = "Seite";
        }

        /// <summary>
        /// Only the paper choice is copied; margins and print date stay in opts, where the layout
        /// reads them directly. An enum value without a case keeps the current paper settings.
        /// </summary>
        public void Init(UserPrintOptions opts)
        {
            switch (opts.d_papSizeOri)
            {
                case UserPrintOptions.PaperSizeAndOrient.e_A4_hoch:
                    d_papSize = Aspose.Words.PaperSize.A4; 
                    d_papOrient = Aspose.Words.Orientation.Portrait;
                    break;
                case UserPrintOptions.PaperSizeAndOrient.e_A4_quer:
                    d_papSize = Aspose.Words.PaperSize.A4;
                    d_papOrient = Aspose.Words.Orientation.Landscape;
                    break;

                default:
                    break;
            }

        }
        #endregion

    }
}
