/*
 * Holds one public title string, initialised to a fixed text.
 */
namespace PRIDALOR
{
    public class NPKDevisOffert
    {
        public string STitle = "Test Devis Offertvergleich";
        public NPKDevisOffert()
        { }

    }
}
