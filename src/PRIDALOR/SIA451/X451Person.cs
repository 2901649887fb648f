/*
 * An SIA 451 person; its id label, name labels and address list are all created up front, so they
 * start out non-null.
 */
using System.Collections;

namespace PRIDALOR.SIA451
{
    public class X451Person : X451Element
    {
        public X451Label Id = new X451Label();
        public X451Label FamilyName = new X451Label();
        public X451Label GivenName = new X451Label();
        /// <summary>X451PostalAddress / X451TelecomAddress</summary>
        public ArrayList Addresses = new ArrayList();
    }
}
