/*
 * Holds telephone, fax and e-mail lists plus a pager number and web address, and converts them to
 * and from an X451TelecomAddress. Export turns each non-empty list entry into an X451Label and
 * writes the pager and web address only when they are non-empty. Import copies every label and
 * both single values as found. Elements are shared by id in both directions: export returns an
 * X451 element already listed for this id, and import returns a TelecomAdressen already in
 * projekt.Elemente.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class TelecomAdressen : D5_ParameterElement
    {
        public List<string> TelefonNummern;
        public List<string> FaxNummern;
        public string PagerNummer;
        public List<string> EMailAdressen;
        public string WWW;

        #region Konstruktoren

        /// <summary>
        /// The three lists start empty so that SetDefaults, export and import can add to them
        /// directly; PagerNummer and WWW stay null.
        /// </summary>
        public TelecomAdressen(Projekte projekt)
            : base(projekt)
        {
            TelefonNummern = new List<string>();
            FaxNummern = new List<string>();
            EMailAdressen = new List<string>();
        }


        /// <summary>
        /// Each list is rebuilt entry by entry, so the copy and that never share a list; copying
        /// string references is enough because strings are immutable.
        /// </summary>
        public TelecomAdressen(Projekte projekt, TelecomAdressen that)
            : base(projekt)
        {
            TelefonNummern = new List<string>();
            foreach (string e in that.TelefonNummern)
            {
                string s = e;
                TelefonNummern.Add(s);
            }

            FaxNummern = new List<string>();
            foreach (string e in that.FaxNummern)
            {
                string s = e;
                FaxNummern.Add(s);
            }

            PagerNummer = that.PagerNummer;

            EMailAdressen = new List<string>();
            foreach (string e in that.EMailAdressen)
            {
                string s = e;
                EMailAdressen.Add(s);
            }

            WWW = that.WWW;
        }


        #endregion

        #region Public Funktionen

        /// <summary>
        /// Adds one empty entry to each list. Export drops empty entries, so an untouched default
        /// produces no numbers or mail addresses.
        /// </summary>
        public void SetDefaults()
        {
            TelefonNummern.Add("");
            FaxNummern.Add("");
            EMailAdressen.Add("");
        }

        #endregion

        #region Conversion


        #region ToX451

        public SIA451.X451TelecomAddress ToX451(SIA451.X451 x451, char idprefix, LIB.D5_Log log)
        {
            SIA451.X451TelecomAddress x451telecomaddress = new SIA451.X451TelecomAddress();
            try
            {
                SIA451.X451TelecomAddress refel = new SIA451.X451TelecomAddress();
                refel.eleId = ident;
                System.Collections.ArrayList list = x451.x451TelecomAddressList;
                x451telecomaddress = refel.GetElementReference(list) as SIA451.X451TelecomAddress;
                // A result other than refel means this id has already been exported and filled, so
                // it is returned without adding labels again.
                if (x451telecomaddress != refel) { return x451telecomaddress; } //referenzelement wird nicht weiter bearbeitet


                // Empty and null entries are filtered in every list, and the rest keep their
                // order. Example: TelefonNummern ["", "x", "y"] gives two TelephoneNumbers labels,
                // x then y.
                for (int i = 0; i < TelefonNummern.Count; i++)
                {
                    if (!string.IsNullOrEmpty(TelefonNummern[i]))
                    {
                        SIA451.X451Label li = new SIA451.X451Label();
                        li.Label = TelefonNummern[i];
                        x451telecomaddress.TelephoneNumbers.Add(li);
                    }
                }
                for (int i = 0; i < FaxNummern.Count; i++)
                {
                    if (!string.IsNullOrEmpty(FaxNummern[i]))
                    {
                        SIA451.X451Label li = new SIA451.X451Label();
                        li.Label = FaxNummern[i];
                        x451telecomaddress.FacsimileNumbers.Add(li);
                    }
                }

                // Left unset when empty, so the X451 field keeps its initial value instead of
                // receiving an empty string.
                if (!string.IsNullOrEmpty(PagerNummer)) { x451telecomaddress.PagerNumber = PagerNummer; }

                for (int i = 0; i < EMailAdressen.Count; i++)
                {
                    if (!string.IsNullOrEmpty(EMailAdressen[i]))
                    {
                        SIA451.X451Label li = new SIA451.X451Label();
                        li.Label = EMailAdressen[i];
                        x451telecomaddress.ElectronicMailAddresses.Add(li);
                    }
                }

                if (!string.IsNullOrEmpty(WWW)) { x451telecomaddress.WWWHomePageURL = WWW; }

                x451telecomaddress.AddToList(x451.x451TelecomAddressList);

            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Exportieren von : X451TelecomAddress\n"+ex.Message);
            }
            return x451telecomaddress;
        }

        #endregion


        #region FromX451

        public static TelecomAdressen FromX451(SIA451.X451TelecomAddress x451telecomaddress, Projekte projekt, SIA451.X451 x451, LIB.D5_Log log)
        {
            // A known eleId returns the element already imported.
            TelecomAdressen el = D5_ParameterElement.GetElement(projekt.Elemente, x451telecomaddress.eleId) as TelecomAdressen;
            if (el != null) { return el; }

            el = new TelecomAdressen(projekt);
            try
            {
                // Labels are copied without filtering, so an empty label in the source becomes an
                // empty list entry here. A non-label entry gives null, and the resulting exception
                // ends the import, which the catch logs.
                for (int i = 0; i < x451telecomaddress.TelephoneNumbers.Count; i++)
                {
                    SIA451.X451Label xl = x451telecomaddress.TelephoneNumbers[i] as SIA451.X451Label;
                    el.TelefonNummern.Add(xl.Label);
                }
                for (int i = 0; i < x451telecomaddress.FacsimileNumbers.Count; i++)
                {
                    SIA451.X451Label xl = x451telecomaddress.FacsimileNumbers[i] as SIA451.X451Label;
                    el.FaxNummern.Add(xl.Label);
                }
                el.PagerNummer = x451telecomaddress.PagerNumber;
                for (int i = 0; i < x451telecomaddress.ElectronicMailAddresses.Count; i++)
                {
                    SIA451.X451Label xl = x451telecomaddress.ElectronicMailAddresses[i] as SIA451.X451Label;
                    el.EMailAdressen.Add(xl.Label);
                }
                el.WWW = x451telecomaddress.WWWHomePageURL;

            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Importieren von X451TelecomAddress:\n" + ex.Message, x451telecomaddress.LineInfo);
            }
            // Set and stored after the try, so a partly read telecom address is still registered
            // under its eleId.
            el.ident = x451telecomaddress.eleId;
            projekt.Elemente.Add(el);


            return el;
        }
        #endregion

        #endregion

    }
}
