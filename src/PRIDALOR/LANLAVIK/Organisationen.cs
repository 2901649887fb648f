/*
 * Represents an organisation with a name and lists of postal and telecom addresses, and converts
 * it to and from an X451Organization. Export writes both address kinds into the single Addresses
 * list, postal ones first, through PostAdressen and TelecomAdressen. Import splits that list again
 * by runtime type. Both directions reuse elements by id: export returns an already listed
 * X451Organization untouched, and import returns an element already in projekt.Elemente.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Organisationen : D5_ParameterElement
    {
        public string Name;
        public string Kundennummer;
        public List<PostAdressen> PostAdresse;
        public List<TelecomAdressen> TelecomAdresse;

        #region Konstruktoren

        /// <summary>
        /// Creates empty address lists, so ToX451 and FromX451 can iterate and add without null
        /// checks.
        /// </summary>
        public Organisationen(Projekte projekt)
            : base(projekt)
        {
            PostAdresse = new List<PostAdressen>();
            TelecomAdresse = new List<TelecomAdressen>();
        }

        /// <summary>
        /// Copies into projekt, cloning each address through its own copy constructor, so the copy
        /// shares no address objects with that.
        /// </summary>
        public Organisationen(Projekte projekt, Organisationen that) : base(projekt)
        {
            Name = that.Name;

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

        public SIA451.X451Organization ToX451(SIA451.X451 x451, char idprefix, LIB.D5_Log log)
        {
            SIA451.X451Organization x451organization = new SIA451.X451Organization();
            try
            {
                SIA451.X451Organization refel = new SIA451.X451Organization();
                refel.eleId = ident;
                System.Collections.ArrayList list = x451.x451OrganizationList;
                x451organization = refel.GetElementReference(list) as SIA451.X451Organization;
                // When the lookup yields an element other than refel, an organisation with this id
                // has already been exported and filled. It is returned as is, so nothing is added
                // twice.
                if (x451organization != refel) { return x451organization; } //referenzelement wird nicht weiter bearbeitet


                x451organization.Name = Name;




                for (int i = 0; i < PostAdresse.Count; i++)
                {
                    SIA451.X451PostalAddress x451adr = PostAdresse[i].ToX451(x451, idprefix, log);
                    // Null results from address conversion are skipped rather than stored in
                    // Addresses.
                    if (x451adr != null)
                    {
                        x451organization.Addresses.Add(x451adr);
                    }

                }
                for (int i = 0; i < TelecomAdresse.Count; i++)
                {
                    SIA451.X451TelecomAddress x451adr = TelecomAdresse[i].ToX451(x451, idprefix, log);

                    if (x451adr != null)
                    {
                        x451organization.Addresses.Add(x451adr);
                    }

                }
                // Reached only for a new element, so each organisation id is added to the list
                // once.
                x451organization.AddToList(x451.x451OrganizationList);



            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Exportieren von X451Organization: " + Name + "\n"+ex.Message);
            }
            return x451organization;
        }
        #endregion


        #region FromX451

        public static Organisationen FromX451(SIA451.X451Organization x451organization, Projekte projekt, SIA451.X451 x451, LIB.D5_Log log)
        {
            Organisationen el = D5_ParameterElement.GetElement(projekt.Elemente, x451organization.eleId) as Organisationen;
            if (el != null) { return el; }

            el = new Organisationen(projekt);
            try
            {
                el.Name = x451organization.Name;

                // Each entry is tested against both address types with as; entries matching
                // neither are skipped silently.
                for (int i = 0; i < x451organization.Addresses.Count; i++)
                {
                    SIA451.X451PostalAddress xpadr = x451organization.Addresses[i] as SIA451.X451PostalAddress;
                    SIA451.X451TelecomAddress xtadr = x451organization.Addresses[i] as SIA451.X451TelecomAddress;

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
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Importieren von X451Organization:\n"+ex.Message, x451organization.LineInfo);
            }
            // Registered even after a failed read, so from now on the eleId maps to this possibly
            // partial organisation.
            el.ident = x451organization.eleId;
            projekt.Elemente.Add(el);


            return el;
        }

        #endregion

        #endregion

    }
}
