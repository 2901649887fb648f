/*
 * Carries a DocPartsManager reference as a parameter object.
 */
namespace PRIDALOR.ObroniaPrinting.DocPrint
{
	public class AppendPrintParams
	{
		#region DocPartDevisPosXLS

		public DocPartsManager aDocPartsMgr;

		#endregion DocPartDevisPosXLS
	}
}
