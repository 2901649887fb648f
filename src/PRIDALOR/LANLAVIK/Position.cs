/*
 * Models positions in three layers: Position holds the number and texts, KatalogPosition adds hint
 * text, unit, drawing and context data, and DevisPosition adds Teilmengen and totals tied to an
 * NPKDevis. A DevisPosition passes itself to its Teilmengen, and Teilmengen passes that link on to
 * each Teilmenge added to it. That is how the filter of the Devis reaches down to single
 * Teilmengen. Kontextdaten keeps files, product details and ECO marks in dictionaries keyed by
 * variable number, and its lookups return null or "" for unknown numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    public interface IPosition
    {
        IPositionsnummer Posnum { get; }
    }

    /// <summary>Gemeinsame Basis der Katalog- und Devispositionen.</summary>
    [Serializable()]
    public class Position
    {
        public IPositionsnummer Posnum { get; set; }
        public IPositionstext Postext { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned, unlike Postext.
        /// </summary>
        public IPositionstext Suchtiteltext { get; set; }

        public Position(IPositionsnummer posnum)
        {
            Posnum = posnum;
            // Starts as an empty text, so CountTextzeilen can be read without a null check.
            Postext = new Positionstext();
        }

        /// <summary>true: die Position ist im aktiven Filter enthalten.</summary>
        public virtual bool IsFiltered { get { return true; } }

        public override string ToString()
        {
            // Yields "" without a number; for a Positionsnummer, ePretty falls to the default
            // branch of its ToString, e.g. "KKK 312.450".
            return Posnum == null ? "" : Posnum.ToString(eToStringFormat.ePretty);
        }
    }

    /// <summary>
    /// KatalogPosition implements IPosition; the base Position declares the matching Posnum
    /// property but not the interface.
    /// </summary>
    [Serializable()]
    public class KatalogPosition : Position, IPosition
    {
        public IPositionstext Hinweistext { get; set; }
        public global::PRIDALORLib1.PRIDALOR.CRBProdServer.Drawing Blickfangzeichnung { get; set; }
        public string Mengeneinheit { get; set; }
        public IPositionsnummer UntilPosnum { get; set; }
        public Kontextdaten Kontextdaten { get; set; }

        public KatalogPosition(IPositionsnummer posnum) : base(posnum)
        {
            // Hint text and unit start empty, not null; Blickfangzeichnung, UntilPosnum and
            // Kontextdaten stay null until set.
            Hinweistext = new Positionstext();
            Mengeneinheit = "";
        }
    }

    [Serializable()]
    public class DevisPosition : KatalogPosition
    {
        /// <summary>
        /// Excluded from serialization, so after deserializing Devis is null until set again, and
        /// IsFiltered then returns true.
        /// </summary>
        [NonSerialized]
        private NPKDevis d_devis;
        internal NPKDevis Devis { get { return d_devis; } set { d_devis = value; } }

        public Teilmengen Teilmengen { get; private set; }
        public ITeilmenge Total { get; internal set; }
        public ITeilmengen Totale { get; internal set; }
        public bool HasTotal { get { return Total != null; } }
        /// <summary>
        /// False both when no Totale are set and when the set is empty.
        /// </summary>
        public bool HasTotale { get { return Totale != null && Totale.CountTeilmengen > 0; } }
        public Jahr Ausgabejahr { get; set; }

        public DevisPosition(IPositionsnummer posnum) : base(posnum)
        {
            // Passing this lets Teilmengen.Add link each added Teilmenge back to this position,
            // which Teilmenge.IsFiltered uses to reach the filter of the Devis.
            Teilmengen = new Teilmengen(this);
        }

        /// <summary>
        /// Kapitelfilter, dann Teilmengenfilter: eine Position mit Teilmengen ist enthalten, wenn eine ihrer
        /// Teilmengen es ist; eine Gliederungsposition, wenn eine ihrer untergeordneten Positionen es ist.
        /// </summary>
        public override bool IsFiltered
        {
            get
            {
                // Without a Devis no filter can apply, so the position counts as included.
                if (d_devis == null)
                    return true;
                TeilmengenUNDKapitelFilter kap = d_devis.Filter.TmgAndChapFilter;
                // The chapter filter applies only when present and active; failing it excludes the
                // position whatever its Teilmengen are.
                if (kap != null && kap.IsActive && !kap.Passt(Posnum))
                    return false;
                // A position with its own Teilmengen is included as soon as one of them passes the
                // Teilmengen filter.
                if (Teilmengen.CountTeilmengen > 0)
                    return Teilmengen.Liste.Any(t => t.IsFiltered);
                // A position without its own Teilmengen is judged by those subordinate positions
                // that have Teilmengen; each of them runs this same check, chapter filter
                // included.
                List<DevisPosition> blaetter = d_devis.Positionen.Untergeordnete(this).Where(p => p.Teilmengen.CountTeilmengen > 0).ToList();
                // With no such subordinates the position stays included, e.g. a heading with no
                // quantified positions under it.
                return blaetter.Count == 0 || blaetter.Any(p => p.IsFiltered);
            }
        }
    }

    #region Kontextdaten

    [Serializable()]
    public class PictureData
    {
        public byte[] PictureBytes { get; set; }
    }

    [Serializable()]
    public class Mediainfo
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public string MimeType { get; set; }
    }

    [Serializable()]
    public class KontextdatenInformationsdatei
    {
        public string FileName { get; set; }
    }

    [Serializable()]
    public class Textmodule
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    /// <summary>Dateien (Bilder, Dokumente) zu einer Variable einer Position.</summary>
    [Serializable()]
    public class PosDateien
    {
        /// <summary>
        /// The lists are created once; the private setters keep callers from replacing them, only
        /// their contents change.
        /// </summary>
        public List<PictureData> PosPictures { get; private set; }
        public List<Mediainfo> PosDocuments { get; private set; }
        public PosDateien()
        {
            PosPictures = new List<PictureData>();
            PosDocuments = new List<Mediainfo>();
        }
    }

    /// <summary>Produktdetail zu einer Variable einer Position.</summary>
    [Serializable()]
    public class PrdDetail
    {
        public string Name { get; set; }
        public string SupplierName { get; set; }
        public string SupplierPostalcode { get; set; }
        public string SupplierTown { get; set; }
        public bool OderGleichwertigesProdukt { get; set; }
        public List<PictureData> FullPictures { get; private set; }
        public List<Textmodule> Textmodules { get; private set; }
        public List<KontextdatenInformationsdatei> InformationsDateien { get; private set; }
        public List<Mediainfo> InfoAddCADList { get; private set; }
        public List<Mediainfo> InfoAddCertList { get; private set; }
        public List<Mediainfo> InfoAddDescriptionList { get; private set; }
        public List<Mediainfo> InfoAddMLVList { get; private set; }
        public List<Mediainfo> InfoAddMoreList { get; private set; }

        public PrdDetail()
        {
            FullPictures = new List<PictureData>();
            Textmodules = new List<Textmodule>();
            InformationsDateien = new List<KontextdatenInformationsdatei>();
            InfoAddCADList = new List<Mediainfo>();
            InfoAddCertList = new List<Mediainfo>();
            InfoAddDescriptionList = new List<Mediainfo>();
            InfoAddMLVList = new List<Mediainfo>();
            InfoAddMoreList = new List<Mediainfo>();
        }
    }

    /// <summary>Kontextdaten einer Position, je Variablennummer: Dateien, Produktdetail, ECO-Kennzeichnung.</summary>
    [Serializable()]
    public class Kontextdaten
    {
        /// <summary>
        /// Keyed by variable number, like PrdDetails and EcoKennzeichnungen; the sorted dictionary
        /// keeps the ECO marks in key order for getEcoDevisKennzeichnungenZuPosition.
        /// </summary>
        public Dictionary<string, PosDateien> PosDateien { get; private set; }
        public Dictionary<string, PrdDetail> PrdDetails { get; private set; }
        public SortedDictionary<string, string> EcoKennzeichnungen { get; private set; }

        public Kontextdaten()
        {
            PosDateien = new Dictionary<string, PosDateien>();
            PrdDetails = new Dictionary<string, PrdDetail>();
            EcoKennzeichnungen = new SortedDictionary<string, string>();
        }

        public PosDateien getPosDateienZuVariable(string varNr)
        {
            PosDateien pd;
            // An unknown variable number yields null; a null key makes the dictionary throw
            // ArgumentNullException.
            return PosDateien.TryGetValue(varNr, out pd) ? pd : null;
        }

        public PrdDetail getPRDDetailZuVariable(string varNr)
        {
            PrdDetail pd;
            return PrdDetails.TryGetValue(varNr, out pd) ? pd : null;
        }

        public string getEcoKennzeichnungZuVariable(string varNr)
        {
            string s;
            // Returns "" rather than null for an unknown variable number.
            return EcoKennzeichnungen.TryGetValue(varNr, out s) ? s : "";
        }

        /// <summary>Die Variablennummern mit ECO-Kennzeichnung, durch Komma getrennt ("" wenn keine).</summary>
        public string getEcoDevisKennzeichnungenZuPosition()
        {
            // Keys come out in sorted order and entries with an empty mark are skipped, e.g.
            // {"01":"x","02":"","03":"y"} gives "01,03".
            return string.Join(",", EcoKennzeichnungen.Where(e => !string.IsNullOrEmpty(e.Value)).Select(e => e.Key));
        }
    }

    #endregion
}
