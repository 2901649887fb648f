/*
 * Supplies widths and tab-stop positions, in millimetres, for the label column of a comparison
 * table and its sub-columns. InitForFontSize picks the base widths for a font size, and the other
 * methods derive their results from those values. Until InitForFontSize has set them, the width
 * fields hold -1, so derived results are negative. Two tab stops are computed once and then cached
 * in instance fields.
 */
using System.Collections.Generic;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{
    public class MainTableCellWsBase
    {
        /// <summary>
        /// Header and footer contexts get the base width plus the shared delta. The table body and
        /// legend contexts get the base width alone. Any other context returns 0. Example: after
        /// InitForFontSize(10, …) a footer gets 122 + 1.5 = 123.5 and a body row gets 122.
        /// </summary>
        public double ColLabelMM(BaseLayoutFactory.eElemContext eCtx)
        {
            double result = 0;

            switch (eCtx)
            {
            case BaseLayoutFactory.eElemContext.eSecHeaderPartDOC:
            case BaseLayoutFactory.eElemContext.eSecHeaderPartSEC:
            case BaseLayoutFactory.eElemContext.eSecFooter:
                result = d_colLabelMM + d_colLabelWorkaroundDeltaMM;
                break;
            case BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD:
            case BaseLayoutFactory.eElemContext.eBodyMainTablePosHEAD:
            case BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD:
            case BaseLayoutFactory.eElemContext.eBodyMainTableUserCommentHEAD:

            case BaseLayoutFactory.eElemContext.eBodyMainTableAddress:
            case BaseLayoutFactory.eElemContext.eBodyMainTablePos:
            case BaseLayoutFactory.eElemContext.eBodyMainTableKond:
            case BaseLayoutFactory.eElemContext.eBodyMainTableUserComment:

            case BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText:
            case BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker:

                result = d_colLabelMM;
                break;

            }

            return result;
        }

        public double SubColLabelPosNumMM(BaseLayoutFactory.eElemContext eCtx)
        {
           	return d_subColLabelPosNumMM;
        }

        /// <summary>
        /// Computed on every call as 3/17 of the position-number width, with no caching. For a 42
        /// mm width that is about 7.41 mm; for 21 mm, about 3.71 mm.
        /// </summary>
        public double SubColLabelPosNumLeftTabStop01MM(BaseLayoutFactory.eElemContext eCtx)
        {
            double colL = SubColLabelPosNumMM(eCtx);

	        double result = (3.0/17.0) * colL;
	        return result;
        }

        public double SubColLabelPosNumRightTabStop01MM(BaseLayoutFactory.eElemContext eCtx)
        {
            // A negative field means not yet computed. A result that is itself negative is not
            // kept, so the value is worked out again on the next call. Once positive, the value is
            // returned for any eCtx.
            if(d_subColLabelPosNumTabStop01 < 0)
            {
                double colL = SubColLabelPosNumMM(eCtx);

	            // Example: 7.6/17 × 42 ≈ 18.78 mm, or ≈ 9.39 mm for a 21 mm width.
	            double result = (7.6/17.0) * colL;
	            d_subColLabelPosNumTabStop01 		= result;
	        }
	        return d_subColLabelPosNumTabStop01;
        }

        public double SubColLabelPosNumLeftTabStop02MM(BaseLayoutFactory.eElemContext eCtx)
        {
            if(d_subColLabelPosNumTabStop02 < 0)
            {
                double colL = SubColLabelPosNumMM(eCtx);

	            // Example: 8/17 × 42 ≈ 19.76 mm, which lies just right of the right tab stop 01 at
	            // 7.6/17.
	            double result = (8.0/17.0) * colL;
	            d_subColLabelPosNumTabStop02 	= result;
	        }
	        return d_subColLabelPosNumTabStop02;
	    }

        public double SubColLabelTextMM(BaseLayoutFactory.eElemContext eCtx)
        {
	        // The text sub-column takes whatever the position-number sub-column leaves of the
	        // label column. Example: for font size 10, a body context gives 122 − 42 = 80 mm.
	        // Because ColLabelMM depends on the context, a header gets the extra 1.5 mm here too.
	        double result = ColLabelMM(eCtx) - SubColLabelPosNumMM(eCtx);

	        return result;
        }

        public double SubColLabelKondIdMM(BaseLayoutFactory.eElemContext eCtx)
        {

	        return d_subColLabelKondIDMM;
        }

        public double SubColLabelKondStufeMM(BaseLayoutFactory.eElemContext eCtx)
        {

	        return d_subColLabelKondStufeMM;
        }

        public double SubColLabelKondNameMM(BaseLayoutFactory.eElemContext eCtx)
        {
            // The name sub-column is what remains after the ID and level sub-columns. Example: for
            // font size 10 that is 122 − (16 + 16) = 90 mm, and for font size 6 it is 61 − 16 = 45
            // mm.
            double result = ColLabelMM(eCtx) - (SubColLabelKondIdMM(eCtx) + SubColLabelKondStufeMM(eCtx));

            return result;
        }

        protected double                                             d_colLabelMM = -1;
        /// <summary>
        /// Static, so a change to this value affects every instance at once.
        /// </summary>
        protected static double                                      d_colLabelWorkaroundDeltaMM = 1.5;
     
        
        public static readonly double                                d_subColLabelPosNumLeftTabStop01MM = 4;
        public static readonly double                                d_subColLabelPosNumLeftTabStop02MM = 8;

        protected double                                             d_subColLabelPosNumMM = -1;
        protected double                                             d_subColLabelPosNumTabStop01 = -1;
        private double                                              d_subColLabelPosNumTabStop02 = -1;

        public enum                                                 LabelTextTabStopUsage
                                                                    {
                                                                        DiffResultCode,
                                                                        VarNr,
                                                                        ZNr,
                                                                        Marker,
                                                                        Textzeile, 
                                                                        Ln01KA, 
                                                                        Ln01OGLPSL, 
                                                                        Ln01EA,
                                                                        Ln02Prefix, 
                                                                        Ln02ETYP, 
                                                                        Ln02VARGRP, 
                                                                        Ln02PREISRELVB
                                                                    };

        protected Dictionary<  LabelTextTabStopUsage, double>      d_subColLabelTextTabStopDict = new Dictionary<LabelTextTabStopUsage, double>();
 
        protected double                                            d_subColLabelKondIDMM = -1;
        protected double                                            d_subColLabelKondStufeMM = -1;

        protected virtual void InitForFontSize(double iFontSize, bool fontNarrow)
        {
            // Sizes up to 6 use the narrow set. Sizes above 6 and up to 12 use exactly double
            // those widths. Above 12 nothing is assigned, so the fields keep -1 or whatever an
            // earlier call set. The fontNarrow argument is not read here.
            if (iFontSize <= 6)
            {
                d_colLabelMM = 61;
                d_subColLabelPosNumMM = 21;
                d_subColLabelKondIDMM = 8;
                d_subColLabelKondStufeMM = 8;
            }

            if( iFontSize > 6 && iFontSize <= 12  )
            {
                d_colLabelMM = 122;
                d_subColLabelPosNumMM = 42;
                d_subColLabelKondIDMM = 16;
                d_subColLabelKondStufeMM = 16;
            }
        }
    }
}
