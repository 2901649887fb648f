/*
 * Turns the organisation part of a PersonOrganisation into text lines for a generated document.
 * PersOrg2DocLines is the entry point. Depending on the requested extract, it reads the first
 * postal address, the country, or the first telecom entry's phone number or e-mail, and hands the
 * formatting to the private helpers. Postal output is either a block of lines (name, address
 * lines, postcode and city) or one comma-joined line. Every helper treats all five eUsage values
 * alike, so for defined values the usage does not change the output.
 */
using System.Collections.Generic;

namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
    public class PersOrgConverter
    {
        /// <summary>
        /// Each helper in this class tests for all five members, so every member yields the same
        /// text here.
        /// </summary>
        public enum eUsage
        {
            eBauherr,
            eUrheber,
            eAnbieter,
            ePlanung,
            eBauleitung
        }

        /// <summary>
        /// Selects which single piece of organisation data PersOrg2DocLines returns; only ePostal
        /// can produce more than one line.
        /// </summary>
        public enum eExtractFmt
        {
            ePostal,
            eLand,
            eTel1,
            eEMail1
        }

        /// <summary>
        /// Chooses between one comma-joined line and one line per address part.
        /// </summary>
        public enum eLinesFmt
        {
            eSingleLine,
            eMultiLine
        }

        public PersOrgConverter()
        {

        }

        /// <summary>
        /// sLines always receives a new list, even when po is null, so callers get an empty list
        /// rather than null in that case. eLand, eTel1 and eEMail1 each add exactly one line, which
        /// is an empty string when the matching address collection has no entry.
        /// </summary>
        public void PersOrg2DocLines(eUsage eUsg, eExtractFmt eExFmt, eLinesFmt eLnsFmt, PRIDALOR.LANLAVIK.PersonOrganisation po, out List<string> sLines)
        {
            sLines = new List<string>();

            if (po != null)
            {
                if (eUsg == eUsage.eUrheber || eUsg == eUsage.eBauherr || eUsg == eUsage.eAnbieter || eUsg == eUsage.ePlanung || eUsg == eUsage.eBauleitung)
                {
                    if (eExFmt == eExtractFmt.ePostal)
                    {
                        string s1 = "";

                        // Only the organisation's name is taken; no person data of po is read
                        // here.
                        s1 = po.Organisation.Name;

                        List<string> sLinesP = null;
                        // Only the first postal address is formatted and further ones are ignored.
                        // With none, sLinesP stays null and the output holds just the name.
                        if (po.Organisation.PostAdresse.Count >= 1)
                        {
                            LANLAVIK.PostAdressen poa = po.Organisation.PostAdresse[0];
                            PostAdresse2DocLines(eUsg, eLnsFmt, poa, out sLinesP);
                        }

                        // Multi-line layout puts the name line first, then the address lines that
                        // PostAdresse2DocLines produced in the same mode.
                        if (eLnsFmt == eLinesFmt.eMultiLine)
                        {
                            sLines.Add(s1);

                            if (sLinesP != null)
                            {
                                sLines.AddRange(sLinesP);
                            }

                        }

                        // In single-line mode PostAdresse2DocLines returns one combined line, so
                        // only sLinesP[0] is appended. Example: name "N" and address line "Street
                        // 1, 1234 City" give "N, Street 1, 1234 City".
                        if (eLnsFmt == eLinesFmt.eSingleLine)
                        {
                            string s2 = s1;
                            string s3 = "";

                            if (sLinesP != null && sLinesP.Count > 0)
                            {
                                string s4 = sLinesP[0];
                                s3 = string.Format("{0}, {1}", s2, s4);
                            }
                            else
                            {
                                s3 = string.Format("{0}", s2);
                            }



                            sLines.Add(s3);
                        }

                    }

                    if (eExFmt == eExtractFmt.eLand)
                    {
                        string s = "";
                        // The country comes from the first postal address only; with no address an
                        // empty line is still added.
                        if (po.Organisation.PostAdresse.Count >= 1)
                        {
                            LANLAVIK.PostAdressen poa = po.Organisation.PostAdresse[0];
                            s = Land2DocLine(eUsg, poa);
                        }

                        sLines.Add(s);
                    }
                    if (eExFmt == eExtractFmt.eTel1)
                    {
                        string s = "";
                        // Both eTel1 and eEMail1 read only the first telecom entry, taking its
                        // first number or first e-mail address.
                        if (po.Organisation.TelecomAdresse.Count >= 1)
                        {
                            LANLAVIK.TelecomAdressen poa = po.Organisation.TelecomAdresse[0];
                            s = TelefonNum2DocLine(eUsg, poa);
                        }

                        sLines.Add(s);
                    }
                    if (eExFmt == eExtractFmt.eEMail1)
                    {
                        string s = "";
                        if (po.Organisation.TelecomAdresse.Count >= 1)
                        {
                            LANLAVIK.TelecomAdressen poa = po.Organisation.TelecomAdresse[0];
                            s = EMail2DocLine(eUsg, poa);
                        }

                        sLines.Add(s);
                    }

                }
            }

            // The exact text ", , " is what single-line postal output gives when the name, all
            // address lines, the postcode and the city are empty: the address part becomes ", "
            // and the outer format puts "" and ", " in front of it. Such an all-empty result is
            // returned as an empty list instead.
            if (sLines.Count > 0)
            {
                if (sLines[0] == ", , ")
                {
                    sLines.Clear();
                }
            }

        }

        /// <summary>
        /// Returns null only when poa is null. Blank entries of poa.Zeile are dropped first.
        /// Multi-line mode yields the kept lines followed by the postcode/city line. Single-line
        /// mode yields one line: the kept lines joined by spaces, then a comma, then postcode and
        /// city.
        /// </summary>
        private void PostAdresse2DocLines(eUsage eUsg, eLinesFmt eLnsFmt, LANLAVIK.PostAdressen poa, out List<string> sLines)
        {
            sLines = null;

            if (poa != null)
            {
                sLines = new List<string>();

                if (eUsg == eUsage.eUrheber || eUsg == eUsage.eBauherr || eUsg == eUsage.eAnbieter || eUsg == eUsage.ePlanung || eUsg == eUsage.eBauleitung)
                {
                    List<string> sTmp = new List<string>();

                    foreach (string s in poa.Zeile)
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            sTmp.Add(s);
                        }
                    }

                    string sPlzOrt;

                    {
                        string s3 = "";
                        // Without a postcode only the city is used, so no leading space appears;
                        // otherwise the result reads like "1234 City".
                        if (string.IsNullOrEmpty(poa.Plz))
                        {
                            s3 = poa.Ort;
                        }
                        else
                        {
                            s3 = string.Format("{0} {1}", poa.Plz, poa.Ort);
                        }

                        if (eLnsFmt == eLinesFmt.eMultiLine)
                        {
                            // The postcode/city line is appended even when postcode and city are
                            // empty.
                            sLines.AddRange(sTmp);
                            sLines.Add(s3);
                        }

                        {
                            string soRight;
                            {
                                string so = "";
                                int ixS = -1;
                                // ixS starts at 0 for the first line, so a space goes before every
                                // line but the first. Example: lines "c/o A" and "Street 1" with
                                // postcode "1234" and city "City" give "c/o A Street 1, 1234
                                // City".
                                foreach (string s in sTmp)
                                {
                                    ixS++;

                                    if (ixS >= 1)
                                    {
                                        so += " ";
                                    }
                                    so += s;

                                }

                                sPlzOrt = s3;

                                soRight = string.Format("{0}, {1}", so, sPlzOrt);

                                if (eLnsFmt == eLinesFmt.eSingleLine)
                                {
                                    sLines.Add(soRight);

                                }
                            }
                        }

                    }

                }
            }
        }
        /// <summary>
        /// Combines the first phone number and the first e-mail address of a telecom entry,
        /// skipping empty values. Multi-line mode yields zero to two lines. Single-line mode always
        /// yields one line: "phone, mail", just "mail" without a phone, or "" when both are
        /// missing. Returns null when toa is null.
        /// </summary>
        private void TelecomAdresse2DocLines(eUsage eUsg, eLinesFmt eLnsFmt, LANLAVIK.TelecomAdressen toa, out List<string> sLines)
        {
            sLines = null;

            if (toa != null)
            {
                sLines = new List<string>();

                if (eUsg == eUsage.eUrheber || eUsg == eUsage.eBauherr || eUsg == eUsage.eAnbieter || eUsg == eUsage.ePlanung || eUsg == eUsage.eBauleitung)
                {
                    string sTel = "";
                    if (toa.TelefonNummern.Count >= 1)
                    {
                        sTel = toa.TelefonNummern[0];
                    }

                    string sMail = "";
                    if (toa.EMailAdressen.Count >= 1)
                    {
                        sMail = toa.EMailAdressen[0];
                    }

                    if (eLnsFmt == eLinesFmt.eMultiLine)
                    {
                        if (!string.IsNullOrEmpty(sTel))
                        {
                            sLines.Add(sTel);
                        }

                        if (!string.IsNullOrEmpty(sMail))
                        {
                            sLines.Add(sMail);
                        }

                    }

                    if (eLnsFmt == eLinesFmt.eSingleLine)
                    {
                        string s1 = "";

                        if (!string.IsNullOrEmpty(sTel))
                        {
                            s1 = sTel;
                        }

                        if (!string.IsNullOrEmpty(sMail))
                        {
                            if (!string.IsNullOrEmpty(s1))
                            {
                                s1 += ", ";
                            }
                            s1 += sMail;
                        }

                        sLines.Add(s1);
                    }



                }
            }
        }

        /// <summary>
        /// Returns the country of the given postal address, or "" when poa is null.
        /// </summary>
        private string Land2DocLine(eUsage eUsg, LANLAVIK.PostAdressen poa)
        {
            string s = "";

            if (poa != null)
            {
                if (eUsg == eUsage.eUrheber || eUsg == eUsage.eBauherr || eUsg == eUsage.eAnbieter || eUsg == eUsage.ePlanung || eUsg == eUsage.eBauleitung)
                {
                    s = poa.Land;
                }
            }
            return s;
        }

        /// <summary>
        /// Returns the first phone number of the telecom entry, or "" when toa is null or holds no
        /// numbers.
        /// </summary>
        private string TelefonNum2DocLine(eUsage eUsg, PRIDALOR.LANLAVIK.TelecomAdressen toa)
        {
            string s = "";

            if (toa != null)
            {
                if (eUsg == eUsage.eUrheber || eUsg == eUsage.eBauherr || eUsg == eUsage.eAnbieter || eUsg == eUsage.ePlanung || eUsg == eUsage.eBauleitung)
                {
                    if (toa.TelefonNummern.Count >= 1)
                    {
                        s = toa.TelefonNummern[0];
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Same pattern as TelefonNum2DocLine, for the first e-mail address.
        /// </summary>
        private string EMail2DocLine(eUsage eUsg, PRIDALOR.LANLAVIK.TelecomAdressen toa)
        {
            string s = "";

            if (toa != null)
            {
                if (eUsg == eUsage.eUrheber || eUsg == eUsage.eBauherr || eUsg == eUsage.eAnbieter || eUsg == eUsage.ePlanung || eUsg == eUsage.eBauleitung)
                {
                    if (toa.EMailAdressen.Count >= 1)
                    {
                        s = toa.EMailAdressen[0];
                    }
                }
            }
            return s;
        }

    }
}
