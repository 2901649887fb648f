/*
 * Stores a position text as an ordered list of Textzeile lines, each tagged with a variable
 * number. From it, the code derives the distinct variable numbers, a margin hint text and flat
 * string forms. Lines are only appended, so text order is insertion order, and GetTextzeile
 * returns null for an index out of range instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    public interface ITextzeile
    {
        string Text { get; }
        string VariableNr { get; }
    }

    /// <summary>Eine CRB-Textzeile (fixer Text bei Variable "00", sonst Variablentext).</summary>
    [Serializable()]
    public class Textzeile : ITextzeile
    {
        public string Text { get; set; }
        public string VariableNr { get; set; }
        public string ZeileNr { get; set; }
        public string PubCode { get; set; }
        public string AlternativGruppe { get; set; }
        public bool IsAlternVar { get; set; }
        public string BeginnEintrag { get; set; }
        public string BeginnEintrag3rdParty { get; set; }

        public Textzeile(string variableNr, string text)
        {
            VariableNr = variableNr;
            Text = text;
            // The other string fields start as "", while Text and VariableNr keep what the caller
            // passed, which may be null.
            ZeileNr = "";
            PubCode = "";
            AlternativGruppe = "";
            BeginnEintrag = "";
            BeginnEintrag3rdParty = "";
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public interface IPositionstext
    {
        int CountTextzeilen { get; }
        ITextzeile GetTextzeile(int idx);
        List<string> GetVariablen(bool nurVariable);
        bool IsSpezialposition { get; }
        string ToString(eToStringFormat fmt);
    }

    [Serializable()]
    public class Positionstext : IPositionstext
    {
        private List<Textzeile> d_zeilen = new List<Textzeile>();

        public bool IsSpezialposition { get; set; }

        public int CountTextzeilen { get { return d_zeilen.Count; } }

        public ITextzeile GetTextzeile(int idx)
        {
            return (idx >= 0 && idx < d_zeilen.Count) ? d_zeilen[idx] : null;
        }

        public void AddTextzeile(Textzeile tz)
        {
            d_zeilen.Add(tz);
        }

        /// <summary>Variablennummern in Textreihenfolge, je einmal; nurVariable: ohne fixen Text ("00").</summary>
        public List<string> GetVariablen(bool nurVariable)
        {
            List<string> vars = new List<string>();
            foreach (Textzeile tz in d_zeilen)
            {
                if (string.IsNullOrEmpty(tz.VariableNr) || vars.Contains(tz.VariableNr))
                    continue;
                // A number made only of '0' characters, such as "00", counts as fixed text; with
                // nurVariable the example above gives ["01","02"].
                if (nurVariable && tz.VariableNr.Trim('0').Length == 0)
                    continue;
                vars.Add(tz.VariableNr);
            }
            return vars;
        }

        /// <summary>Hinweistext für die Randspalte: die Zeilen untereinander.</summary>
        public string LayoutHinweistext()
        {
            // Lines that are blank after trimming are dropped, so they leave no empty rows.
            return string.Join("\n", d_zeilen.Select(z => (z.Text ?? "").Trim()).Where(s => s.Length > 0));
        }

        public string ToString(eToStringFormat fmt)
        {
            if (fmt == eToStringFormat.eNoTabsToGUI)
                return string.Join(" ", d_zeilen.Select(z => (z.Text ?? "").Replace('\t', ' ').Trim()));
            // Null text counts as an empty line, so the result keeps one row per Textzeile.
            return string.Join("\n", d_zeilen.Select(z => z.Text ?? ""));
        }
    }
}
