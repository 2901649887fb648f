/*
 * An SIA 451 element with a name and an address list that starts out empty.
 */
using System.Collections;

namespace PRIDALOR.SIA451
{
    public class X451Organization : X451Element
    {
        public string Name;
        /// <summary>X451PostalAddress / X451TelecomAddress</summary>
        public ArrayList Addresses = new ArrayList();
    }
}
