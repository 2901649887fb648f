/*
 * Holds an application's name, version and developer, and converts it to and from an SIA451
 * X451Application element. The constructor can fill these from the running WPF resource assembly
 * and a fixed developer organisation that has one postal and one telecom address. ToX451 registers
 * the element and exports the developer through Organisationen.ToX451. FromX451 reuses an element
 * already in projekt.Elemente under the same eleId; otherwise it builds and fills one, and stores
 * it even if reading fails.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Applikationen : D5_ParameterElement
    {
        public string Version;
        public string FullName;
        public string Identifier;
        public Organisationen Developer;

        #region Konstruktoren

        /// <summary>
        /// With bPRIDALOR false every field stays null, and FromX451 fills them afterwards from the
        /// imported element.
        /// </summary>
        public Applikationen(Projekte projekt, bool bPRIDALOR)
            : base(projekt)
        {
            if (bPRIDALOR)
            {
                // Assembly full names have the form Name, Version=..., Culture=..., so index 0 is
                // the simple name and index 1 is the version part, with its leading space and
                // 'Version=' key; FullName joins both without a separator.
                string[] d5info = Application.ResourceAssembly.FullName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                Version = d5info[1];
                FullName = d5info[0] + d5info[1];
                Identifier = d5info[0];

                Developer = new Organisationen(projekt);
                Developer.Name = "Muster Informatik GmbH";
                Developer.PostAdresse = new List<PostAdressen>();
                PostAdressen padr = new PostAdressen(projekt);
                padr.Zeile.Add("Musterweg 1");
                padr.Plz = "0000";
                padr.Ort = "Musterstadt";
                padr.Land = "CH";
                Developer.PostAdresse.Add(padr);
                TelecomAdressen tel = new TelecomAdressen(projekt);
                tel.TelefonNummern.Add("+41000000000");
                Developer.TelecomAdresse.Add(tel);

            }
        }

        #endregion

        #region Conversion


        #region ToX451
        public SIA451.X451Application ToX451(SIA451.X451 x451, char idprefix, LIB.D5_Log log)
        {
            SIA451.X451Application x451app = new SIA451.X451Application();
            try
            {
                x451app.eleId = ident;
                System.Collections.ArrayList list = x451.x451ApplicationList;
                // The lookup result replaces the new element, so an element already listed under
                // this id is filled again rather than duplicated.
                x451app = x451app.GetElementReference(list) as SIA451.X451Application;

                x451app.Version = Version;
                x451app.ApplicationFullName = FullName;
                x451app.ApplicationIdentifier = Identifier;
                x451app.ApplicationDeveloper = Developer.ToX451(x451, idprefix, log);

                x451app.AddToList(x451.x451ApplicationList);

            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Exportieren von X451Application: " + FullName + "\n"+ex.Message);
            }
            return x451app;
        }
        #endregion


        #region FromX451
        public static Applikationen FromX451(SIA451.X451Application xapp, Projekte projekt, SIA451.X451 x451, LIB.D5_Log log)
        {
            // Returning the registered element keeps one object per eleId, so owner histories
            // naming the same application share it.
            Applikationen el = D5_ParameterElement.GetElement(projekt.Elemente, xapp.eleId) as Applikationen;
            if (el != null) { return el; }

            el = new Applikationen(projekt, false);
            try
            {
                el.Version = xapp.Version;
                el.FullName = xapp.ApplicationFullName;
                el.Identifier = xapp.ApplicationIdentifier;
                el.Developer = Organisationen.FromX451(xapp.ApplicationDeveloper, projekt, x451, log);
            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Importieren von X451Application:\n" + ex.Message, xapp.LineInfo);
            }
            // The id and the registration come after the try, so a partly read element is still
            // stored and later lookups by this eleId return it.
            el.ident = xapp.eleId;
            projekt.Elemente.Add(el);


            return el;
        }
        #endregion

        #endregion
    }
}
