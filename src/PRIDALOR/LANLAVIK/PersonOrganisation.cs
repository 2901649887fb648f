/*
 * Pairs a person with an organisation and converts the pair to and from an
 * X451PersonAndOrganization. Both ends are optional on the object, but a missing end is reported
 * as an error during export or import, and conversion continues with the other end. The person and
 * organisation go through Personen and Organisationen, which deduplicate by id, so a pair
 * referring to an already known person shares that object.
 */
using System;
using System.Windows;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class PersonOrganisation : D5_ParameterElement
    {
        public Personen Person = null;
        public Organisationen Organisation = null;

        #region Konstruktoren

        /// <summary>
        /// Both ends start as null and are set by the caller or by FromX451.
        /// </summary>
        public PersonOrganisation(Projekte projekt)
            : base(projekt)
        {
            Person = null;
            Organisation = null;
        }

        /// <summary>
        /// Deep copy: each non-null end is cloned into projekt through its copy constructor, and a
        /// null end stays null.
        /// </summary>
        public PersonOrganisation(Projekte projekt, PersonOrganisation that)
            : base(projekt)
        {
            Person = that.Person == null ? null : new Personen(projekt, that.Person);
            Organisation = that.Organisation == null ? null : new Organisationen(projekt, that.Organisation);
        }
        #endregion


        #region Conversion


        #region ToX451

        public SIA451.X451PersonAndOrganization ToX451(SIA451.X451 x451, char idprefix, LIB.D5_Log log)
        {
            SIA451.X451PersonAndOrganization x451personandorganization = new SIA451.X451PersonAndOrganization();
            try
            {
                x451personandorganization.eleId = ident;
                System.Collections.ArrayList list = x451.x451PersonAndOrganizationList;
                // A listed element with the same id is reused, and its ends are overwritten.
                x451personandorganization = x451personandorganization.GetElementReference(list) as SIA451.X451PersonAndOrganization;

                // A missing end is logged without line info, because export has no source element,
                // and the X451 field keeps whatever it held.
                if (Person != null) { x451personandorganization.ThePerson = Person.ToX451(x451, idprefix, log); }
                else { log.Add(LIB.D5_Log.eTyp.Error, "Person ist nicht definiert in PersonOrganisation"); }

                if (Organisation != null) { x451personandorganization.TheOrganization = Organisation.ToX451(x451, idprefix, log); }
                else { log.Add(LIB.D5_Log.eTyp.Error, "Organisation ist nicht definiert in PersonOrganisation"); }

                // Registration comes after both ends are converted, so their elements are listed
                // before this one.
                x451personandorganization.AddToList(x451.x451PersonAndOrganizationList);

            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Exportieren von X451PersonAndOrganization: \n"+ex.Message);
            }
            return x451personandorganization;
        }
        #endregion


        #region FromX451
        public static PersonOrganisation FromX451(SIA451.X451PersonAndOrganization x451personandorganisation, Projekte projekt, SIA451.X451 x451, LIB.D5_Log log)
        {
            // A pair already imported under this eleId is returned as is, which keeps history
            // references to one user shared.
            PersonOrganisation el = D5_ParameterElement.GetElement(projekt.Elemente, x451personandorganisation.eleId) as PersonOrganisation;
            if (el != null) { return el; }

            el = new PersonOrganisation(projekt);
            try
            {
                if (x451personandorganisation.ThePerson != null)
                {
                    el.Person = Personen.FromX451(x451personandorganisation.ThePerson, projekt, x451, log);
                }
                else
                {
                    log.Add(LIB.D5_Log.eTyp.Error, "'ThePerson' ist nicht definiert in X451PersonAndOrganization", x451personandorganisation.LineInfo);
                }
                if (x451personandorganisation.TheOrganization != null)
                {
                    el.Organisation = Organisationen.FromX451(x451personandorganisation.TheOrganization, projekt, x451, log);
                }
                else
                {
                    log.Add(LIB.D5_Log.eTyp.Error, "'TheOrganization' ist nicht definiert in X451PersonAndOrganization", x451personandorganisation.LineInfo);
                }
            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Importieren von X451PersonAndOrganization:\n"+ex.Message, x451personandorganisation.LineInfo);
            }
            // The id and the registration follow the try, so even a pair with missing ends is
            // stored under its eleId.
            el.ident = x451personandorganisation.eleId;
            projekt.Elemente.Add(el);


            return el;
        }

        #endregion

        #endregion

    }
}
