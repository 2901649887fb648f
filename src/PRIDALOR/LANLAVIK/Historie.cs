/*
 * Records who created and last changed something, with which application and when, and converts
 * that record to and from an X451OwnerHistory element. Export converts the owning user and
 * application first. When the last-modifying side matches, export reuses their X451 objects, so
 * each appears once in the output. Import resolves users through PersonOrganisation.FromX451 and
 * applications through Applikationen.FromX451, and logs each missing reference without stopping.
 */
using System;
using System.Windows;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Historie : D5_ParameterElement
    {
        public DateTime CreationDate;
        public PersonOrganisation OwningUser;
        public Applikationen OwningApplication;
        public string ChangeAction;
        public DateTime LastModifiedDate;
        public PersonOrganisation LastModifyingUser;
        public Applikationen LastModifyingApplication;

        #region Konstruktoren

        /// <summary>
        /// With bPRIDALOR true, both dates are set to the local time at creation, and one new
        /// Applikationen built from the running assembly serves as both owning and last-modifying
        /// application. With false, every field stays at its default for FromX451 to fill.
        /// </summary>
        public Historie(Projekte projekt, bool bPRIDALOR)
            : base(projekt)
        {
            if (bPRIDALOR)
            {
                CreationDate = DateTime.Now;
                ChangeAction = "NOCHANGE";
                OwningApplication = new Applikationen(projekt, true);
                LastModifiedDate = DateTime.Now;
                LastModifyingApplication = OwningApplication;
                // Copies OwningUser's value at this moment; a later assignment to OwningUser does
                // not change LastModifyingUser.
                LastModifyingUser = OwningUser;
            }
        }

        #endregion


        #region Conversion


        #region ToX51
        public SIA451.X451OwnerHistory ToX451(Projekte projekt, SIA451.X451 x451, char idprefix, LIB.D5_Log log)
        {
            SIA451.X451OwnerHistory x451ownerhistory = new SIA451.X451OwnerHistory();
            try
            {
                x451ownerhistory.eleId = ident;
                System.Collections.ArrayList list = x451.x451OwnerHistoryList;
                // An element already listed under this id is reused and its fields are set again.
                x451ownerhistory = x451ownerhistory.GetElementReference(list) as SIA451.X451OwnerHistory;


                x451ownerhistory.ChangeAction = ChangeAction;

                x451ownerhistory.CreationDate = new SIA451.X451TimeStamp();
                x451ownerhistory.CreationDate.DateTime = CreationDate;

                x451ownerhistory.OwningUser = OwningUser.ToX451(x451, idprefix, log);

                x451ownerhistory.OwningApplication = OwningApplication.ToX451(x451, idprefix, log);
                // A DateTime with zero ticks is the default value, so an unset modification date
                // is left out of the export instead of being written as the year 1.
                if (LastModifiedDate.Ticks != 0)
                {
                    x451ownerhistory.LastModifiedDate = new SIA451.X451TimeStamp();
                    x451ownerhistory.LastModifiedDate.DateTime = LastModifiedDate;
                }
                if (LastModifyingUser != null)
                {
                    // This is a reference comparison: only the very same PersonOrganisation object
                    // reuses the exported owning user, and an equal copy is exported separately.
                    if (LastModifyingUser == OwningUser)
                    {
                        x451ownerhistory.LastModifyingUser = x451ownerhistory.OwningUser;
                    }
                    else
                    {
                        x451ownerhistory.LastModifyingUser = LastModifyingUser.ToX451(x451, idprefix, log);
                    }
                }
                if (LastModifyingApplication != null)
                {
                    Applikationen OwningApplicationD5 = new Applikationen(projekt, true);
                    // Applications are matched by FullName, not by reference, so a separate
                    // Applikationen with the same name and version text still maps to the owning
                    // application's X451 element.
                    if (LastModifyingApplication.FullName == OwningApplication.FullName)
                    {
                        x451ownerhistory.LastModifyingApplication = x451ownerhistory.OwningApplication;
                    }
                    else
                    {
                        x451ownerhistory.LastModifyingApplication = LastModifyingApplication.ToX451(x451, idprefix, log);
                    }
                }

                x451ownerhistory.AddToList(x451.x451OwnerHistoryList);

            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Exportieren von X451OwnerHistory: \n"+ex.Message);
            }
            return x451ownerhistory;
        }
        #endregion


        #region FromX451
        public static Historie FromX451(SIA451.X451OwnerHistory xoh, Projekte projekt, SIA451.X451 x451, LIB.D5_Log log)
        {
            // A history already imported under this eleId is returned unchanged.
            Historie el = D5_ParameterElement.GetElement(projekt.Elemente, xoh.eleId) as Historie;
            if (el != null) { return el; }

            el = new Historie(projekt, false);
            try
            {


                el.ChangeAction = xoh.ChangeAction;

                // A missing CreationDate throws here, which skips all owner references below; the
                // catch logs it and the partial element is still registered.
                el.CreationDate = xoh.CreationDate.DateTime;

                // Each of the four references is checked on its own; a missing one is logged with
                // its source line, and its field stays null.
                if (xoh.OwningUser != null)
                {
                    el.OwningUser = PersonOrganisation.FromX451(xoh.OwningUser, projekt, x451, log);
                }
                else
                {
                    log.Add(LIB.D5_Log.eTyp.Error, "'OwningUser' ist nicht definiert in X451OwnerHistory", xoh.LineInfo);
                }

                if (xoh.OwningApplication != null)
                {
                    el.OwningApplication = Applikationen.FromX451(xoh.OwningApplication, projekt, x451, log);
                }
                else
                {
                    log.Add(LIB.D5_Log.eTyp.Error, "'OwningApplication' ist nicht definiert in X451OwnerHistory", xoh.LineInfo);
                }

                if (xoh.LastModifyingUser != null)
                {
                    el.LastModifyingUser = PersonOrganisation.FromX451(xoh.LastModifyingUser, projekt, x451, log);
                }
                else
                {
                    log.Add(LIB.D5_Log.eTyp.Error, "'LastModifyingUser' ist nicht definiert in X451OwnerHistory", xoh.LineInfo);
                }

                if (xoh.LastModifyingApplication != null)
                {
                    el.LastModifyingApplication = Applikationen.FromX451(xoh.LastModifyingApplication, projekt, x451, log);
                }
                else
                {
                    log.Add(LIB.D5_Log.eTyp.Error, "'LastModifyingApplication' ist nicht definiert in X451OwnerHistory", xoh.LineInfo);
                }
            }
            catch (Exception ex)
            {
                log.Add(LIB.D5_Log.eTyp.Error, "Fehler beim Importieren von X451OwnerHistory:\n"+ex.Message, xoh.LineInfo);
            }
            el.ident = xoh.eleId;
            projekt.Elemente.Add(el);


            return el;
        }

        #endregion

        #endregion

    }
}
