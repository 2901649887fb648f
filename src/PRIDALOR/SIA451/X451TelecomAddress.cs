/*
 * An SIA 451 telecom address; phone, fax and email entries are lists that start out empty, while
 * the pager number and home page are single strings.
 */
using System.Collections;

namespace PRIDALOR.SIA451
{
    public class X451TelecomAddress : X451Element
    {
        /// <summary>X451Label</summary>
        public ArrayList TelephoneNumbers = new ArrayList();
        public ArrayList FacsimileNumbers = new ArrayList();
        public string PagerNumber;
        public ArrayList ElectronicMailAddresses = new ArrayList();
        public string WWWHomePageURL;
    }
}
