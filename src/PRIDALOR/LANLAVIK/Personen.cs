/*
 * Represents a person by family name, given name, short label and postal and telecom addresses,
 * and converts it to and from an X451Person. The three names map to the Label of FamilyName,
 * GivenName and Id on the X451 side. On export the addresses go into one mixed Addresses list,
 * postal before telecom, and on import they are separated again by runtime type. Both directions
 * return an existing element for a known id instead of converting again.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Personen : D5_ParameterElement
    {
        public string Name;
        public string Vorname;
        public string Kurzbezeichnung;
        public List<PostAdressen> PostAdresse;
        public List<TelecomAdressen> TelecomAdresse;
        #region Konstruktoren

        /// <summary>
        /// Empty lists allow adding addresses at once and keep the ToX451 loops valid for a person
        /// without addresses.
        /// </summary>
        public Personen(Projekte projekt) : base(projekt)
        {
            PostAdresse = new List<PostAdressen>() ;
            TelecomAdresse = new List<TelecomAdressen>();
        }


        /// <summary>
        /// Copies the name fields and clones each address into projekt through its copy
        /// constructor, so changes to the copy's addresses leave that untouched.
        /// </summary>
        public Personen(Projekte projekt, Personen that) : base(projekt)
        {
            Name = that.Name;
            Vorname = that.Vorname;
            Kurzbezeichnung = that.Kurzbezeichnung;
            PostAdresse = new List<PostAdressen>();
            foreach (PostAdressen e in that.PostAdresse)
            {
                PostAdressen ptmp = new PostAdressen(projekt, e);
                PostAdresse.Add(ptmp);
            }

            TelecomAdresse = new List<TelecomAdressen>();
            foreach (TelecomAdressen e in that.TelecomAdresse)
            {
                TelecomAdressen ptmp = new TelecomAdressen(projekt, e);
                TelecomAdresse.Add(ptmp);
            }
        }

        #endregion



        #region Conversion


        #region ToX451

        public SIA451.X451Person ToX451(SIA451.X451 x451, char idprefix, LIB.D5_Log log)
        {
            SIA451.X451Person x451person = new SIA451.X451Person();
            try
            {
                SIA451.X451Person refel = new SIA451.X451Person();
                refel.eleId = ident;
                System.Collections.ArrayList list = x451.x451PersonList;
                x451person = refel.GetElementReference(list) as SIA451.X451Person;
                // An element other than refel means this id was exported before. It is returned
                // without writing names or addresses again, so its Addresses are not appended
                // twice.
                if (x451person != refel) { return x451person; } //referenzelement wird nicht weiter bearbeitet


                // If FamilyName, GivenName or Id is null on the new element, the exception skips
                // the address loops and AddToList, and the catch logs it with the family name.
                x451person.FamilyName.Label = Name;
                x451person.GivenName.Label = Vorname;
                x451person.Id.Label = Kurzbezeichnung;

                for (int i = 0; i < PostAdresse.Count; i++)
                {
                    SIA451.X451PostalAddress x451adr = PostAdresse[i].ToX451(x451, idprefix, log);
                    if (x451adr != null)
                    {
                        x451person.Addresses.Add(x451adr);
                    }

                }
                for (int i = 0; i < TelecomAdresse.Count; i++)
                {
                    SIA451.X451TelecomAddress x451adr = TelecomAdresse[i].ToX451(x451, idprefix, log);

                    if (x451adr != null)
                    {
                        x451person.Addresses.Add(x451adr);
                    }

                }
                x451person.AddToList(x451.x451PersonList);



            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Exportieren von X451Person: " + Name + "\n"+ex.Message);
            }
            return x451person;
        }
        #endregion


        #region FromX451

        public static Personen FromX451(SIA451.X451Person x451person, Projekte projekt, SIA451.X451 x451, LIB.D5_Log log)
        {
            // Returning the registered person lets several PersonOrganisation pairs that refer to
            // one X451Person id share one Personen.
            Personen el = D5_ParameterElement.GetElement(projekt.Elemente, x451person.eleId) as Personen;
            if (el != null) { return el; }

            el = new Personen(projekt);
            try
            {
                el.Name = x451person.FamilyName.Label;
                el.Vorname = x451person.GivenName.Label;
                el.Kurzbezeichnung = x451person.Id.Label;

                // Each entry is postal, telecom or ignored, and null conversion results are not
                // added.
                for (int i = 0; i < x451person.Addresses.Count; i++)
                {
                    SIA451.X451PostalAddress xpadr = x451person.Addresses[i] as SIA451.X451PostalAddress;
                    SIA451.X451TelecomAddress xtadr = x451person.Addresses[i] as SIA451.X451TelecomAddress;

                    if (xpadr != null)
                    {
                        PostAdressen pad = PostAdressen.FromX451(xpadr, projekt, x451, log);
                        if (pad != null) { el.PostAdresse.Add(pad); }
                    }
                    if (xtadr != null)
                    {
                        TelecomAdressen tad = TelecomAdressen.FromX451(xtadr, projekt, x451, log);
                        if (tad != null) { el.TelecomAdresse.Add(tad); }
                    }

                }
            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Importieren von X451Person:\n"+ex.Message, x451person.LineInfo);
            }
            // Stored even if reading failed part way, so later lookups for this id find this
            // possibly incomplete person.
            el.ident = x451person.eleId;
            projekt.Elemente.Add(el);


            return el;
        }

        #endregion

        #endregion

    }
}
