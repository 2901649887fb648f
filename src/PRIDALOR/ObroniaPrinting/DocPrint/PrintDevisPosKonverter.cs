/*
 * Turns a catalog position's text lines into a PrintTxPos print model, grouped by variable number.
 * AreAllVariablesClosed counts distinct variable numbers to tell whether a position has only fixed
 * text. The public ToPrintTxPos walks the lines in order and hands each one to the private
 * overload. Both share one ref flag: once a line has a valid third-party begin column, later lines
 * of the same variable get the user marker sign. The caller clears that flag whenever the variable
 * number changes.
 */
using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;
using System;
using System.Collections;
using System.Linq;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    public class PrintDevisPosKonverter
    {
        /// <summary>
        /// Line number of a variable's first text line. Only that line gets the alternate variant
        /// sign, and in the variable path it always opens a master line.
        /// </summary>
        public static readonly int iFirstTextLineNummer = 1;

        /// <summary>
        /// Returns true only when every distinct variable number is closed, which means 0 in a
        /// non-reserve position. Each number is counted once, on its first appearance. Example:
        /// variables 0,0,1,1,2 give 1 closed and 2 open, so the result is false. A null number or
        /// text returns false with both counts 0. A reserve position with text counts every
        /// variable as open, so it always returns false.
        /// </summary>
        public static bool AreAllVariablesClosed(KatalogPosition dPos, out int iClosedVars, out int iOpenVars)
        {
            bool success = false;
            iClosedVars = 0;
            iOpenVars = 0;

            IPositionsnummer ipn = dPos.Posnum;
            Positionstext posT = dPos.Postext as Positionstext;
            if (ipn == null || posT == null)
            {
                return false;
            }

            bool isReservePos = ipn.IsReservefenster();
            bool posHasText = posT.CountTextzeilen >= 1;
            ePosLevel posLv = ipn.Level();
            if (isReservePos && !posHasText)
            {
                //  reserveposition ohne Text
                success = false;
            }
            else
            {
                //  temporary dub. prevention
                ArrayList test_vcnt = new ArrayList();

                //  normal verfahren
                for (int ct = 0; ct < posT.CountTextzeilen; ct++)
                {
                    ITextzeile crbTxZ = posT.GetTextzeile(ct);
                    Textzeile curZ = (crbTxZ as Textzeile);

                    //  varnum from ??; stepwise increment; only once! test_vcnt
                    bool isNextVar = false;
                    int iVar = DartusToolBox02.DartusVarNummerToInt(curZ.VariableNr);
                    if (test_vcnt.Count == 0 )
                    {
                        isNextVar = true;
                    }
                    else
                    {
                        // ArrayList.Contains compares boxed ints by value, so a number seen
                        // earlier is not counted again.
                        isNextVar = (test_vcnt.Contains(iVar)) ? false : true;
                    }
                    if (isNextVar)
                    {
                        test_vcnt.Add(iVar);

                        // Variable 0 is fixed text only in a normal position; in a reserve
                        // position even variable 0 counts as open.
                        if (iVar == 0 && !isReservePos)
                        {
                            iClosedVars++;
                        }
                        else
                        {
                            iOpenVars++;
                        }
                    }

                }
                success = (iOpenVars == 0) ? true : false;
            }
            return success;
        }

        //  one CRB Position exists
        public static PrintTxPos ToPrintTxPos(IPositionsnummer iPosNummer, Positionstext posT, int iMaxPosTextToPrint, bool prependMarkers)
        {
            // Null inputs give null. A reserve position without text gives an empty PrintTxPos
            // with no items.
            if(iPosNummer == null || posT == null)
            {
                return null;
            }

            bool isReservePos = iPosNummer.IsReservefenster();
            bool posHasText = posT.CountTextzeilen >= 1;
            ePosLevel posLv = iPosNummer.Level();
            PrintTxPos edTxPos = new PrintTxPos();

            if ( isReservePos && !posHasText)
            {
                //  reserveposition ohne Text

            }
            else
            {
                bool isSonderpos = posT.IsSpezialposition;

                int iLastVarNum = 0;
                bool addLineContinueUserMarker = false;


                //  maxPosTextToPrint ist im allg. die max Anzahl Zeilen der Variabel 0, oder 'NORMALPOSITION'
                for (int ct = 0; ct < iMaxPosTextToPrint; ct++)
                {
                    // Lines are read by index from 0 to iMaxPosTextToPrint-1, so the caller must
                    // keep that count within CountTextzeilen.
                    ITextzeile crbTxZ = posT.GetTextzeile(ct);
                    Textzeile curZ = (crbTxZ as Textzeile);

                    //  check for new Variable
                    int iVar = DartusToolBox02.DartusVarNummerToInt(curZ.VariableNr);
                    // A new variable number clears the user-marker flag, so a marker never carries
                    // over into the next variable. iLastVarNum starts at 0, so a leading variable
                    // 0 causes no reset; the flag is already false at that point.
                    if (iVar != iLastVarNum)
                    {
                        iLastVarNum = iVar;
                        addLineContinueUserMarker = false;
                    }

                    int iL = DartusToolBox02.DartusLineNummerToInt(curZ.ZeileNr);

                    // The flag goes by ref so the overload can set it for the lines that follow.
                    ToPrintTxPos(isReservePos, prependMarkers, ref addLineContinueUserMarker, iVar,  iFirstTextLineNummer, iL, curZ, ref edTxPos);
                }
            }
            return edTxPos;
        }
        /// <summary>
        /// Adds one text line to edTxPos. In the fixed path the line goes into the variable's
        /// all-fixed item. In the variable path, BeginnEintrag "00" makes the whole line the fixed
        /// text of a new master line. Any other BeginnEintrag is a 1-based column where the
        /// variable part starts. If it does not parse as an integer, no line is added, although the
        /// variable's item has already been created.
        /// </summary>
        static void ToPrintTxPos(bool isReservePos, bool prependMarkers, ref bool addLineContinueUserMarker,
                                    int iVar, int iFirstLineNum, int iL, Textzeile curZ, ref PrintTxPos edTxPos)
        {
            if (iVar == 0 && !isReservePos)
            {
                //  NICHT VARIABEL ...ganzer Positionstext ist 'geschlossen'

                string sPosText = curZ.Text;
                // The alternate sign goes only in front of the first line of an alternate variant.
                if ( prependMarkers && curZ.IsAlternVar && iL == iFirstLineNum)
                {
                    sPosText = sPosText.Insert(0, DartusToolBox02.SPrintingAlternVarSign);
                }

                //  add new fix text position
                //  iL markiert auch die Position innerhalb des gesamten Positionstext Textes ( vgl. Variabel Positionen)
                bool existed = false;
                PrintTxPosItemAllFixText txPt = edTxPos.AddFixPosItemIf(iVar, out existed);
                // This is null when the variable number already belongs to a variable-text item,
                // and the line is then dropped.
                if (txPt != null)
                {
                    txPt.AddLine(iL, curZ.PubCode, sPosText);
                }
            }
            else
            {
                //  VARIABEL ...ganzer Positionstext, oder Teile davon

                bool existed = false;
                PrintTxPosItemWithVarText txPvTxt = edTxPos.AddPosItemWithVarTextIf(iVar, curZ.AlternativGruppe, curZ.IsAlternVar, out existed);
                if (txPvTxt != null)
                {
                    PrintTxPosLineItem txPlt = null;
                    if (curZ.BeginnEintrag == "00")
                    {
                        string sPosText = curZ.Text;
                        txPlt = txPvTxt.AddMasterLine(iL, curZ.PubCode);    //  neue Haupt-Nummerierung

                        if (prependMarkers)
                        {
                            string sSign = "";

                            // The alternate sign takes precedence over the user marker. The user
                            // marker appears only after an earlier line of this variable had a
                            // valid third-party begin.
                            if (curZ.IsAlternVar && iL == iFirstLineNum)
                            {
                                sSign = DartusToolBox02.SPrintingAlternVarSign;
                            }
                            else if (addLineContinueUserMarker)
                            {
                                sSign = DartusToolBox02.SPrintingUserMarkerSign;
                            }
                            if (!string.IsNullOrEmpty(sSign))
                            {
                                sPosText = sPosText.Insert(0, sSign);
                            }
                        }


                        txPlt.AddFixTextPart(sPosText);
                    }
                    else
                    {
                        int iBeginnNr = 0;
                        if (int.TryParse(curZ.BeginnEintrag, out iBeginnNr))
                        {
                            // Begin column 1 means the text opens with the variable part, so no
                            // fixed part is added.
                            bool addFixPart = iBeginnNr > 1;
                            // A master line opens when fixed text precedes the variable part, on
                            // the first text line, or when the item has no variable part yet;
                            // otherwise the line continues as a user line.
                            if (addFixPart)
                            {
                                txPlt = txPvTxt.AddMasterLine(iL, curZ.PubCode);
                            }
                            else if (iL == iFirstLineNum)
                            {
                                txPlt = txPvTxt.AddMasterLine(iL, curZ.PubCode);
                            }
                            else if (!txPvTxt.HasVariableTextPart())
                            {
                                //  neue Haupt-Nummerierung
                                txPlt = txPvTxt.AddMasterLine(iL, curZ.PubCode);
                            }
                            else
                            {
                                txPlt = txPvTxt.AddUserLine(iL, curZ.PubCode);
                            }

                            //  das neue _beginn/ thrdparty ....ab...bitrageprice
                            int thrd_beginnnr = -1;
                            // thrd_beginnnr stays -1 when the third-party begin is null, empty or
                            // not an integer.
                            if (curZ.BeginnEintrag3rdParty != null && curZ.BeginnEintrag3rdParty != "")
                            {
                                int temp = 0;
                                if (int.TryParse(curZ.BeginnEintrag3rdParty, out temp))
                                {
                                    thrd_beginnnr = temp;
                                }
                            }

                            // Example: BeginnEintrag "05" with text "Typ: ABC" gives iBeginnNr 5,
                            // sFix "Typ:" (the first four characters) and sVar " ABC".
                            string sFix = curZ.Text.Substring(0, iBeginnNr - 1);
                            string sVar = curZ.Text.Substring(iBeginnNr - 1);

                            //  anhand sVar wird noch detektiert, ob beginnEintrag3rdParty ist gueltig in Bezug auf die ART - Definition: A-B Z-Zehnerzahl Z-Einerzahl, B-Z.Brutto A.Positionspreis
                            //  irrelevant fuer B014.xxxx
                            //  ist z.B. anders, wenn der Anwender eine Textdatei mit falschem Format eines Herstellers sichtet/einbaut.
                            int var_beginnnr = -1;

                            bool dummy, dummy2;
                            // The third-party begin is kept only if IsUserMarkerValidFor accepts
                            // it for sVar. Otherwise var_beginnnr stays -1 and this line starts no
                            // user marker.
                            if (DartusToolBox02.IsUserMarkerValidFor(thrd_beginnnr, sVar, out dummy, out dummy2))
                            {
                                var_beginnnr = thrd_beginnnr;
                            }

                            //  remember the value - since the 'beginnnr' might change when a sign is prependended
                            int cacheBeginnNr = var_beginnnr;
                            int signLen = 0;

                            if (prependMarkers)
                            {
                                string sSign = "";

                                if (curZ.IsAlternVar && iL == iFirstLineNum)
                                {
                                    sSign = DartusToolBox02.SPrintingAlternVarSign;
                                }
                                else if (var_beginnnr != -1 || addLineContinueUserMarker)
                                {
                                    sSign = DartusToolBox02.SPrintingUserMarkerSign;
                                }
                                if (!string.IsNullOrEmpty(sSign))
                                {
                                    // The sign goes in front of sFix when a fixed part exists,
                                    // otherwise in front of sVar.
                                    if (addFixPart)
                                    {
                                        sFix = sFix.Insert(0, sSign);
                                    }
                                    else
                                    {
                                        sVar = sVar.Insert(0, sSign);
                                        signLen = sSign.Length;
                                    }
                                }
                                // Only a sign in sVar shifts the stored begin, so it still points
                                // at the same character: begin 3 with a one-character sign becomes
                                // 4. A begin of -1 stays -1.
                                if (var_beginnnr != -1 && signLen != 0)
                                {
                                    cacheBeginnNr += signLen;
                                }
                            }

                            // The fixed part is added before the variable part so the line keeps
                            // its text order.
                            if (addFixPart)
                            {
                                txPlt.AddFixTextPart(sFix);
                            }
                            //  text entspricht nicht der Ausnahme-variante
                            txPlt.AddVarTextPart(sVar, cacheBeginnNr);

                            // Later lines of this variable now get the user marker sign until the
                            // caller sees a new variable number.
                            if (var_beginnnr != -1)
                            {
                                addLineContinueUserMarker = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
