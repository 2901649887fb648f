namespace PRIDALOR.DartusPrinting.DocPrint
{
	public class AppendPrintParams
	{
		#region DocPartDevisPosXLS

		public DocPartsManager aDocPartsMgr;

		#endregion DocPartDevisPosXLS
	}
}
