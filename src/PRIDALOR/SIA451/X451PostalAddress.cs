/*
 * An SIA 451 postal address; its address lines go into a list that starts out empty, and the other
 * parts are plain strings.
 */
using System.Collections;

namespace PRIDALOR.SIA451
{
    public class X451PostalAddress : X451Element
    {
        public string Description;
        /// <summary>X451Label</summary>
        public ArrayList AddressLines = new ArrayList();
        public string PostalBox;
        public string Town;
        public string PostalCode;
        public string Country;
    }
}
