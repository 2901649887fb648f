/*
 * Decides whether a catalogue position may be printed in double width, based on its level and its
 * position number string. DoubleWidthPrintingAllowed sorts the level into three groups, asks
 * PrintDevisPosKonverter whether all variables are closed, and reads two digit groups from the
 * number via the Extract helpers. Those helpers return -1 or an empty string when the number is
 * too short.
 */
using System.Windows;
using Aspose.Words;

using Aspose.Words.Drawing;

using Form = System.Windows.Forms.Form;
using MessageBox = System.Windows.MessageBox;


using PRIDALOR;
using PRIDALOR.LANLAVIK;

using Aspose.Words.Fields;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
	public class PrintToolBox03
	{
		/// <summary>
		/// Always returns true.
		/// </summary>
		public static bool TestMethode()
		{
			return true;
		}

		#region ninefield tables

		/// <summary>
		/// Allows to print for any Subsubsection.
		/// Logik: Zustand qx x Zustand qy x Bereich GESAMT - AUSSCHLIESSLICH, wenn die Teilleistung als ganzes (keine offenen Variablen) organisiert ist UND Bereich NICHT (0)
		/// </summary>
		public static bool DoubleWidthPrintingAllowed(KatalogPosition dPos, out bool posLvIsGroupABS, out bool posLvIsGroupMAIN, out bool posLvIsGroupSUB, out bool posLvAllowsMEGL, out bool allVarsAreClosed)
		{
			bool res = false;
			posLvIsGroupABS = false;
			posLvIsGroupMAIN = false;
			posLvIsGroupSUB = false;
			posLvAllowsMEGL = false;
			allVarsAreClosed = false;
			if (dPos == null)
				return false;
			ePosLevel localPosLevel = dPos.Posnum.Level();
			// Vorgaben ZVB 2013:
			posLvIsGroupABS = false;
			if ((localPosLevel == ePosLevel.NebenleistungsBlock) ||
				(localPosLevel == ePosLevel.TeilleistungsKapitel) ||
				(localPosLevel == ePosLevel.TeilleistungsBlock) ||
				(localPosLevel == ePosLevel.TeilleistungsSammelKapitel))
			{
				posLvIsGroupABS = true;
			}
			posLvIsGroupMAIN = false;
			if (localPosLevel == ePosLevel.Hauptgruppe)
			{
				posLvIsGroupMAIN = true;
			}
			posLvIsGroupSUB = false;
			if (localPosLevel == ePosLevel.Gruppe || localPosLevel == ePosLevel.Ordnungszahl || localPosLevel == ePosLevel.OrdnungszahlPlusVariable)
			{
				posLvIsGroupSUB = true;
			}

			posLvAllowsMEGL = (posLvIsGroupSUB);

			int dummyForAnzVarDef, dummyForAnzVarCls;
			allVarsAreClosed = PrintDevisPosKonverter.AreAllVariablesClosed(dPos, out dummyForAnzVarDef, out dummyForAnzVarCls);

			// Example: number "123456789" gives middle digit 2 and section 789, so a sub-group
			// level fails; a 7-character number gives section -1, which is below 100 and passes.
			int iDIMG_Mid = ExtractMidChapNumAsInt(dPos.Posnum);
			int iDIMG_Last6 = ExtractAbschnittNum(dPos.Posnum);
			//Logik: Zustand qx x Zustand qy x Bereich GESAMT - AUSSCHLIESSLICH, wenn die Teilleistung als ganzes (keine offenen Variablen) organisiert ist
			// UND Bereich NICHT (0)
			//source: Besprechung 08.01.2014
			res = posLvIsGroupABS
				|| posLvIsGroupMAIN
				|| (posLvIsGroupSUB
					&& allVarsAreClosed == true
					&& (iDIMG_Mid == 0 || (iDIMG_Mid != 0 && iDIMG_Last6 < 100))
					);
			return res;
		}

		/// <summary>
		/// Returns -1 for numbers shorter than six characters; int.Parse throws if the middle
		/// character is not a digit.
		/// </summary>
		public static int ExtractMidChapNumAsInt(IPositionsnummer iPosNum)
		{
			int iRes = -1;
			string sMid = ExtractMidChapNumAsString(iPosNum);
			if (!string.IsNullOrEmpty(sMid))
			{
				iRes = int.Parse(sMid);
			}
			return iRes;
		}

		public static string ExtractMidChapNumAsString(IPositionsnummer iPosNum)
		{
			string sRes = "";
			string sChap = ExtractChapNumAsString(iPosNum);
			if (!string.IsNullOrEmpty(sChap))
			{
				// The middle digit is the second of the first three characters.
				sRes = sChap.Substring(1, 1);	// also used for TK (Teilkapitel)!!!!
			}
			return sRes;
		}

		public static string ExtractChapNumAsString(IPositionsnummer iPosNum)
		{
			string sRes = "";
			if (iPosNum != null && !string.IsNullOrEmpty(iPosNum.Posnum))
			{
				if (iPosNum.Posnum.Length >= 6)
				{
					sRes = iPosNum.Posnum.Substring(0, 3);
				}
			}
			return sRes;
		}

		/// <summary>
		/// Characters 7 to 9 are parsed as an integer; numbers shorter than nine characters give
		/// -1, and non-digits make int.Parse throw.
		/// </summary>
		public static int ExtractAbschnittNum(IPositionsnummer iPosNum)
		{
			int iRes = -1;
			if (iPosNum != null && !string.IsNullOrEmpty(iPosNum.Posnum))
			{
				if (iPosNum.Posnum.Length >= 9)
				{
					string sAbschnitt = iPosNum.Posnum.Substring(6, 3);
					iRes = int.Parse(sAbschnitt);
				}
			}
			return iRes;
		}

		#endregion ninefield tables

	}
}
