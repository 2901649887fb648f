/*
 * Holds the elements of one SIA 451 exchange document in one ArrayList per element type. Each list
 * is created empty, so callers can add to it without a null check.
 */
using System.Collections;

namespace PRIDALOR.SIA451
{
    /// <summary>
    /// SIA 451 Austauschdokument: Elementlisten
    /// </summary>
    public class X451
    {
        public ArrayList x451ApplicationList = new ArrayList();
        public ArrayList x451OrganizationList = new ArrayList();
        public ArrayList x451OwnerHistoryList = new ArrayList();
        public ArrayList x451PersonAndOrganizationList = new ArrayList();
        public ArrayList x451PersonList = new ArrayList();
        public ArrayList x451PostalAddressList = new ArrayList();
        public ArrayList x451TelecomAddressList = new ArrayList();
    }
}
