/*
 * An SIA 451 element naming an application, its version and its developer organization.
 */
namespace PRIDALOR.SIA451
{
    public class X451Application : X451Element
    {
        public string ApplicationIdentifier;
        public string ApplicationFullName;
        public string Version;
        public X451Organization ApplicationDeveloper;
    }
}
