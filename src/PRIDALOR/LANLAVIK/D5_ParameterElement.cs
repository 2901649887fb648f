/*
 * Gives each parameter element an ident drawn from the project's id generator, and looks elements
 * up by that ident in an untyped list.
 */
using System;
using System.Collections;

namespace PRIDALOR.LANLAVIK
{
	[Serializable()]
	public class D5_ParameterElement
	{
        /// <summary>
        /// Kürzel auf die Parameter
        /// </summary>
        public string ident;

        public D5_ParameterElement(Projekte projekt)
        {
            ident = projekt.GetNextId('A');
        }

        public static D5_ParameterElement GetElement(ArrayList Elemente, string ident)
        {
            for (int i = 0; i < Elemente.Count; i++)
            {
                // Every entry is cast, so a foreign object in the list throws; the first match
                // wins and null means no match.
                if (((D5_ParameterElement)Elemente[i]).ident == ident)
                {
                    return Elemente[i] as D5_ParameterElement;
                }
            }

            return null;
        }
		
	}
}
