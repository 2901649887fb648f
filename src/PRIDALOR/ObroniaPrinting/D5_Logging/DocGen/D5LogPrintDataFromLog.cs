/*
 * Turns a D5_Log into print data. The three title lines become header elements, and each log entry
 * becomes one numbered line. The line's label carries the type text and, for position locations,
 * the position number and key, while the message and any other location text become data elements.
 */
using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;

namespace PRIDALOR.ObroniaPrinting.D5_Logging.DocGen
{
    public partial class D5LogPrintData
    {
        /// <summary>
        /// Druckdaten aus dem Protokoll: Titelzeilen als DocHeader, je Eintrag eine Zeile (Nr, Art, Fehlerstelle, Meldung)
        /// </summary>
        public static D5LogPrintData FromLog(D5_Log log)
        {
            var ret = new D5LogPrintData();
            ret.DocHeader = new PrintDataLine();
            AddElem(ret.DocHeader, PrintDataElement.Role.eDocTitle, log.SPrintDocTitleLine1);
            AddElem(ret.DocHeader, PrintDataElement.Role.eDocSubLeft1, log.SPrintDocTitleLine2);
            AddElem(ret.DocHeader, PrintDataElement.Role.eDocSubLeft2, log.SPrintDocTitleLine3);

            foreach (D5_Log.Entry e in log.Entries)
            {
                var pLn = new PrintDataLine();
                // Numbering follows the line count, so the first entry gets 1 and the third gets
                // 3.
                pLn.ItsLabel.iNo = ret.LogEntries.DataLines.Count + 1;
                pLn.ItsLabel.sNo = pLn.ItsLabel.iNo.ToString();
                // Only the three listed types set a role and a type text. Any other type leaves
                // both as PrintDataLine gives them.
                switch (e.Typ)
                {
                    case D5_Log.eTyp.DEBUG:
                        pLn.ItsRole = PrintDataLine.Role.eInfo;
                        pLn.ItsLabel.SEntryDesc = "Info";
                        break;
                    case D5_Log.eTyp.LOGICERROR:
                        pLn.ItsRole = PrintDataLine.Role.eWarning;
                        pLn.ItsLabel.SEntryDesc = "Warnung";
                        break;
                    case D5_Log.eTyp.Error:
                        pLn.ItsRole = PrintDataLine.Role.eError;
                        pLn.ItsLabel.SEntryDesc = "Fehler";
                        break;
                }
                AddElem(pLn, PrintDataElement.Role.eDataText, e.SMsg);

                var errLoc = e.Location as ErrLocPosition;
                if (errLoc != null)
                {
                    // A missing position number or key becomes an empty string rather than null.
                    pLn.ItsLabel.SPosNum = (errLoc.Posnum == null) ? "" : errLoc.Posnum.ToString(eToStringFormat.ePretty);
                    pLn.ItsLabel.SPosTmgKey = errLoc.KeyMGL ?? "";
                }
                else if (e.Location != null)
                {
                    AddElem(pLn, PrintDataElement.Role.eDataText, e.Location.ToString()); // z.B. Zeilenangabe beim Import
                }
                ret.LogEntries.DataLines.Add(pLn);
            }
            return ret;
        }

        /// <summary>
        /// Null or empty texts add no element, so a missing title line shortens the header list
        /// instead of leaving a blank line.
        /// </summary>
        static void AddElem(PrintDataLine pLn, PrintDataElement.Role eRole, string sData)
        {
            if (!string.IsNullOrEmpty(sData))
                pLn.ItsElems.Add(new PrintDataElement { ItsRole = eRole, SData = sData });
        }
    }
}
