using System.Collections;

namespace PRIDALOR.SIA451
{
    /// <summary>
    /// Gemeinsame Basis der SIA 451 Elemente: Id, Zeilenangabe (für Fehlermeldungen), Referenz in der Elementliste
    /// </summary>
    public abstract class X451Element
    {
        public string eleId;
        public string LineInfo;

        /// <summary>
        /// Liefert das Element mit derselben Id aus der Liste, sonst dieses Element
        /// </summary>
        public X451Element GetElementReference(ArrayList list)
        {
            // First entry with an equal eleId wins; a null eleId matches another null eleId.
            foreach (X451Element e in list)
            {
                if (e.eleId == eleId) { return e; }
            }
            return this;
        }

        public void AddToList(ArrayList list)
        {
            // Contains compares objects, not eleId, so a copy with the same Id is still added.
            if (!list.Contains(this)) { list.Add(this); }
        }
    }
}
