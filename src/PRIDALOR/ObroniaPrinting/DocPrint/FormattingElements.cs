/*
 * Fixed line widths and distances in millimetres for the vertical key-element line and the rules
 * above and below totals.
 */
namespace PRIDALOR.ObroniaPrinting.DocPrint
{
	public static class FormattingElements
	{
		public static readonly double MEGL_KeyElemVertLineMM = 0.25;

        public static readonly double MEGL_TotalHorzOverLineMM = 0.3;
        public static readonly double MEGL_TotalHorzOverDistToTextMM = 1.2;
        public static readonly double MEGL_TotalHorzUnderLineMM = 0.75;
	}
}
