/*
 * Holds one postal address with its free address lines, and converts it to and from an
 * X451PostalAddress. Export writes only non-empty address lines as X451Label entries, while import
 * copies every label text into Zeile. Both directions deduplicate by id and return an element
 * already known under the same id.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class PostAdressen : D5_ParameterElement
    {
        public string Beschreibung;
        /// <summary>
        /// Free-form address lines in order; these may hold empty strings, which export drops.
        /// </summary>
        public List<string> Zeile;
        public string Postfach;
        public string Ort;
        public string Region;
        public string Plz;
        public string Land;


        #region Konstruktoren

        public PostAdressen(Projekte projekt) : base(projekt)
        {
            Zeile = new List<string>();
        }

        /// <summary>
        /// Copies every field and builds a new Zeile list, so adding lines to the copy does not
        /// affect that.
        /// </summary>
        public PostAdressen(Projekte projekt, PostAdressen that) : base(projekt)
        {
            Beschreibung = that.Beschreibung;
            Postfach = that.Postfach;
            Ort = that.Ort;
            Region = that.Region;
            Plz = that.Plz;
            Land = that.Land;

            Zeile = new List<string>();
            foreach (string e in that.Zeile)
            {
                string zeile = e;
                Zeile.Add(zeile);
            }
        }

        #endregion



        #region Public Funktionen

        /// <summary>
        /// Sets the three text fields to empty strings and adds one empty line, while Plz, Ort and
        /// Region keep their values. Exported as is, such an address has no AddressLines, since
        /// empty lines are skipped.
        /// </summary>
        public void SetDefaults()
        {
            Beschreibung = "";
            Postfach = "";
            Land = "";
            Zeile.Add("");
        }

        #endregion


        #region Conversion


        #region ToX451

        public SIA451.X451PostalAddress ToX451(SIA451.X451 x451, char idprefix, LIB.D5_Log log)
        {
            SIA451.X451PostalAddress x451postaladdress = new SIA451.X451PostalAddress();
            try
            {
                SIA451.X451PostalAddress refel = new SIA451.X451PostalAddress();
                refel.eleId = ident;
                System.Collections.ArrayList list = x451.x451PostalAddressList;
                x451postaladdress = refel.GetElementReference(list) as SIA451.X451PostalAddress;
                // A different element returned by the lookup means this address id has already
                // been exported; that element is returned unchanged.
                if (x451postaladdress != refel) { return x451postaladdress; } //referenzelement wird nicht weiter bearbeitet

                x451postaladdress.Description = Beschreibung;

                for (int i = 0; i < Zeile.Count; i++)
                {
                    // Example: Zeile ["", "A", null, "B"] yields two AddressLines labels, A then
                    // B, in that order.
                    if (!string.IsNullOrEmpty(Zeile[i]))
                    {
                        SIA451.X451Label li = new SIA451.X451Label();
                        li.Label = Zeile[i];
                        x451postaladdress.AddressLines.Add(li);
                    }
                }
                x451postaladdress.PostalBox = Postfach;
                x451postaladdress.PostalCode = Plz;
                x451postaladdress.Town = Ort;
                x451postaladdress.Country = Land;

                x451postaladdress.AddToList(x451.x451PostalAddressList);

            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Exportieren von : X451PostalAddress\n" + ex.Message);
            }
            return x451postaladdress;
        }

        #endregion



        #region FromX451

        public static PostAdressen FromX451(SIA451.X451PostalAddress x451postaladdress, Projekte projekt, SIA451.X451 x451, LIB.D5_Log log)
        {
            PostAdressen el = D5_ParameterElement.GetElement(projekt.Elemente, x451postaladdress.eleId) as PostAdressen;
            if (el != null) { return el; }

            el = new PostAdressen(projekt);
            try
            {
                el.Beschreibung = x451postaladdress.Description;
                for (int i = 0; i < x451postaladdress.AddressLines.Count; i++ )
                {
                    // Each entry is read as an X451Label. An entry of another type gives null
                    // here, the next line throws, and the catch logs it while the remaining fields
                    // stay unset.
                    SIA451.X451Label xl = x451postaladdress.AddressLines[i] as SIA451.X451Label;
                    el.Zeile.Add(xl.Label);
                }
                el.Postfach = x451postaladdress.PostalBox;
                el.Plz = x451postaladdress.PostalCode;
                el.Ort = x451postaladdress.Town;
                el.Land = x451postaladdress.Country;
            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Importieren von X451PostalAddress:\n"+ex.Message, x451postaladdress.LineInfo);
            }
            // Registration happens even after a failed read.
            el.ident = x451postaladdress.eleId;
            projekt.Elemente.Add(el);


            return el;
        }

        #endregion

        #endregion

    }
}
