/*
 * Links one X451Person and one X451Organization into a single element.
 */
namespace PRIDALOR.SIA451
{
    public class X451PersonAndOrganization : X451Element
    {
        public X451Person ThePerson;
        public X451Organization TheOrganization;
    }
}
