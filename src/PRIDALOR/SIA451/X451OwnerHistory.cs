/*
 * Records which user and application created and last modified something, together with both
 * timestamps and the change action.
 */
namespace PRIDALOR.SIA451
{
    public class X451OwnerHistory : X451Element
    {
        public string ChangeAction;
        public X451TimeStamp CreationDate;
        public X451TimeStamp LastModifiedDate;
        public X451PersonAndOrganization OwningUser;
        public X451PersonAndOrganization LastModifyingUser;
        public X451Application OwningApplication;
        public X451Application LastModifyingApplication;
    }
}
