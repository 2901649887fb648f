/*
 * Keeps a quote comparison as an ordered list of columns: column 0 holds the tender and every
 * later column holds one quote, each wrapped in an OffertvergleichSpalte. Adding, replacing or
 * removing a column, and changing any comparison setting, runs RechnenOffertvergleich. That run
 * nets the columns not yet computed, finds the cheapest and dearest net totals and picks the base
 * column. It then writes percentage differences against the base into each position quantity,
 * ranks the quotes and, for rank-based criteria, assigns display slots. SuspendCalculation and
 * ResumeCalculation bracket a batch of changes so that only one catch-up run happens, and each run
 * marks the document dirty unless it was started through InitialLoadRechnen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    // Offertvergleich

    // Spalte im Vergleichsblatt

    [Serializable()]
    public class OffertvergleichSpalte
    {
        public string Titel { get; set; }
        /// <summary>
        /// -1 means not ranked; otherwise the value is 1 plus the number of comparable columns with
        /// a strictly lower net total, as set by BerechneRang.
        /// </summary>
        public int Rang { get; set; }           // Rang des Anbieters
        /// <summary>
        /// -1 means no display slot; AddOfferte starts it at the column index, and rank-based
        /// sorting overwrites it.
        /// </summary>
        public int SortOrder { get; set; }      // Index mit der Sortierung der Anbieter
        /// <summary>
        /// New quotes get one more than the current maximum, and RemoveOfferte renumbers all
        /// columns 0, 1, 2 ... in their existing order.
        /// </summary>
        public int CustomSortOrder { get; set; }// Index mit individueller Reihenfolge
        public bool IstBasis { get; set; }      // Basis-Spalte
        public bool IstKV { get; set; }         // KV-Spalte
        public PersonOrganisation Anbieter { get; set; }
        public string Bemerkungen { get; set; } // wird auf der Offertseite in das Bemerkungsfeld geschrieben   
        public NPKDevis Offerte { get; set; }

        /// <summary>
        /// Set only for the column that SetAusschreibung creates at index 0.
        /// </summary>
        public bool IstAusschreibung { get; set; }

        /// <summary>
        /// Not serialized, so after loading every column reads false and the next calculation nets
        /// each document again; SetAusschreibung and AddOfferte set it because they have just
        /// netted the document.
        /// </summary>
        [NonSerialized]
        private bool _IstBerechnet;     // Flag: bis Spalte schon gerechnet? dient auch der Feststellung, ob neu eingelesen wurde
        public bool IstBerechnet
        {
            get { return _IstBerechnet; }
            set { _IstBerechnet = value; }
        }

        /// <summary>
        /// Defaults mark the column as unranked, without a slot and not the base; the caller
        /// supplies the document.
        /// </summary>
        public OffertvergleichSpalte()
        {
            Titel = "";
            SortOrder = -1;
            CustomSortOrder = 0;
            Rang = -1;
            IstBasis = false;
            IstKV = false;
            IstAusschreibung = false;
            Offerte = null;
            Bemerkungen = "";
        }

    }

    /// <summary>
    /// "Datenmodell" für die Verwaltung von Offertvergleichs.Tabellen.
    /// Die Eigenschaften sind per Datenbindung an das Steuerelement CeContentControlExt_OffertVergleich gekoppelt.
    /// Änderungen sollten eigentlich automatisch im Ui sichtbar werden - tun sie aber nicht.
    /// </summary>
    /// 
    [Serializable()]
    public class OffertvergleichDataModel : IDokument
    {
        /// <summary>
        /// Explicit interface members are reachable only through an IDokument reference, as
        /// RechnenOffertvergleich uses when it sets the dirty flag.
        /// </summary>
        string IDokument.sLoadedFileName { get { return d_sLoadeFileName; } set { d_sLoadeFileName = value; } }
        string IDokument.sDefaultName { get { return d_sDefaultName; } set { d_sDefaultName = value; } }
        bool IDokument.DocIsDirty { get { return d_isDocDirty; } set { d_isDocDirty = value; } }
        private bool d_isDocDirty = false;
        private string d_sLoadeFileName = "";
        private string d_sDefaultName = "";

        /// <summary>
        /// While calculation is suspended, unforced requests only raise the pending flag;
        /// ResumeCalculation then runs one forced calculation if any request arrived.
        /// </summary>
        private bool bSuspendedCalculation;
        private bool bCalculationPending;

        [NonSerialized]
        private LIB.D5_Log _log;
        /// <summary>
        /// Created on first use because the field is not serialized and is null after
        /// deserialization.
        /// </summary>
        public LIB.D5_Log log
        {
            get
            {
                if (_log == null)
                {
                    _log = new LIB.D5_Log();
                }
                return _log;
            }

        }

        /// <summary>
        /// Percentage value given to the base column; a quote equal to the base gets exactly this
        /// value, e.g. 100.
        /// </summary>
        private decimal _Basiswert;                         // wäre Input für BerechneOffertvergleich
        public decimal Basiswert
        {
            get
            {
                return _Basiswert;
            }
            set
            {
                // Only a real change recalculates, so assigning the current value triggers
                // nothing.
                if (_Basiswert.Equals(value))
                {
                }
                else
                {
                    _Basiswert = value;
                    RechnenOffertvergleich(false, true, true);
                }
            }
        }

        /// <summary>
        /// Chooses how RechnenOffertvergleich picks the base column: the tender, the index in
        /// Basis, the dearest total or the cheapest total.
        /// </summary>
        private eBasiskriterium _Basiskriterium;
        public eBasiskriterium Basiskriterium
        {
            get
            {
                return _Basiskriterium;
            }
            set
            {
                if (_Basiskriterium == value)
                {
                }
                else
                {
                    _Basiskriterium = value;
                    RechnenOffertvergleich(false, true, true);
                }
            }
        }

        /// <summary>
        /// Base column index; it is read as input only when Basiskriterium is individuell, and
        /// RechnenOffertvergleich overwrites the backing field with the index it actually picks.
        /// </summary>
        private int _Basis;                                 // wäre Input für BerechneOffertvergleich
        public int Basis
        {
            get
            {
                return _Basis;
            }
            set
            {
                if (_Basis == value)
                {
                }
                else
                {
                    _Basis = value;
                    RechnenOffertvergleich(false, true, true);
                }
            }
        }

        /// <summary>
        /// Rank-based criteria rewrite every SortOrder; keine and individuell leave SortOrder
        /// untouched.
        /// </summary>
        private eSortierkriterium _Sortierkriterium;        // wäre Input für BerechneOffertvergleich
        public eSortierkriterium Sortierkriterium
        {
            get
            {
                return _Sortierkriterium;
            }
            set
            {
                if (_Sortierkriterium == value)
                {
                }
                else
                {
                    _Sortierkriterium = value;
                    RechnenOffertvergleich(false, true, true);
                }
            }
        }

        /// <summary>
        /// When true, the tender column is ranked and compared alongside the quotes; when false,
        /// its Rang stays -1.
        /// </summary>
        private bool _KVmitRang;                            // wäre Input für BerechneOffertvergleich
        public bool KVmitRang
        {
            get
            {
                return _KVmitRang;
            }
            set
            {
                if (_KVmitRang == value)
                {
                }
                else
                {
                    _KVmitRang = value;
                    RechnenOffertvergleich(false, true, true);
                }
            }
        }

        /// <summary>
        /// Liste der aktuellen Einträge in den Offertvergleichs-Tabellenspalten (Index 0 ist die Ausschreibung)
        /// </summary>
        /// 
        private ObservableCollection<OffertvergleichSpalte> Spalte = new ObservableCollection<OffertvergleichSpalte>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public OffertvergleichDataModel()
        {
            // Spalte is still empty here, so each setter that changes its value runs a calculation
            // that only clears the pending flag and does not mark the document dirty.
            Basiswert = 100;
            Basiskriterium = eBasiskriterium.individuell;
            Basis = 0;
            Sortierkriterium = eSortierkriterium.individuell;
            KVmitRang = false;
        }

        /// <summary>
        /// Ausschreibung auf Index 0 ersetzen oder einsetzen. 
        /// Falls die Ausschreibung KVauswertung[0] eingesetzt wird, muß diese auch Netto gerechnet sein, sonst => error.
        /// </summary>
        /// <param name="dev"> Ausschreibung, die auf Index 0 gesetzt wird </param>
        public int SetAusschreibung(NPKDevis dev)
        {
            OffertvergleichSpalte vs = null;

            // RechnenNetto must succeed before the tender is placed; otherwise nothing changes and
            // -1 is returned.
            if (dev.RechnenNetto())
            {
                NPKDevis ausOld = GetAusschreibung();

                // When column 0 already exists it is reused and only its document is swapped, so
                // the quote columns keep their indices and settings.
                if (ausOld == null)
                {
                    vs = new OffertvergleichSpalte();
                    vs.IstAusschreibung = true;
                    vs.Offerte = dev;
                    Spalte.Add(vs);
                }
                else
                {
                    vs = Spalte[0];
                    vs.Offerte = dev;
                }

                // The document was netted above, so the calculation loop will not net it a second
                // time.
                Spalte[0].IstBerechnet = true;      // die Berechnung erfolgt in SetAupAblauf separat
                RechnenOffertvergleich(false, true, true);

                return 0;
            }
            // sonst
            return -1;
        }

        /// <summary>
        /// Gibt die Ausschreibung zurück, falls vorhanden, ansonsten null
        /// </summary>
        /// <returns></returns>
        public NPKDevis GetAusschreibung()
        {
            // Reads column 0 whatever it holds, giving null when there are no columns or column 0
            // has no document.
            NPKDevis retDev = null;

            if (Spalte.Count > 0)
            {
                OffertvergleichSpalte vs = Spalte[0];
                retDev = vs.Offerte;
            }

            return retDev;
        }

        /// <summary>
        /// Fügt dem Vergleich eine neue Offerte an
        /// </summary>
        /// <param name="ang"></param>
        /// <returns>
        /// Index im Offertvergleich, falls erfolgreich eingefügt,
        /// -1 falls nicht eingefügt
        /// </returns>
        public int AddOfferte(NPKDevis ang, bool bClearLog)
        {
            // -1 is returned when no document is given, when no tender column exists yet, or when
            // netting fails.
            int iRet = -1;

            // Ausschreibung muß im Vergleich vorhanden sein

            if ((ang != null) && (Spalte.Count > 0))
            {
                OffertvergleichSpalte vs = new OffertvergleichSpalte();

                vs.Offerte = ang;
                vs.IstAusschreibung = false;
                vs.IstKV = false;

                // Einspeisen des Anbieternamens

                if (ang.Ausschreibung != null)
                {
                    // The bidder is taken from the document's tender data only when that data
                    // exists; otherwise Anbieter stays null.
                    vs.Anbieter = ang.Ausschreibung.Anbieter;
                }

                if (ang.RechnenNetto())
                {
                    Spalte.Add(vs);

                    // The new column is always appended, so its index equals the old count; e.g. a
                    // tender plus two quotes gives index 3.
                    iRet = Spalte.Count - 1;
                    vs.SortOrder = iRet;

                    // This call comes after Add, so the list holds at least one column and Last
                    // cannot meet an empty sequence; with custom orders 0, 1, 2 the new column
                    // gets 3.
                    int maxCustomSortOrder = FindMaxCustomSortOrder();
                    vs.CustomSortOrder = maxCustomSortOrder + 1;

                    Spalte[iRet].IstBerechnet = true;

                    RechnenOffertvergleich(false, true, bClearLog);
                }
            }


            return iRet;
        }

        /// <summary>
        /// Entfernt die Spalte 'idx'; nicht frei einfügbare Ausschreibung [0] kann nicht entfernt werden.
        /// Alle Spalten müssen neu gerechnet werden.
        /// </summary>
        /// <param name="idx"></param>
        public void RemoveOfferte(int idx)
        {
            // The tender at index 0 can be removed only when it is the last column left; negative
            // indices and indices at or past the end are ignored.
            if ((idx>0)||((idx==0)&&(Spalte.Count==1)))
            {
                if (idx < Spalte.Count)
                {
                    Spalte.RemoveAt(idx);       // entfernt die Offerte

                    if (Spalte.Count > 0)
                    {
                        // Closes the gap that the removal left in the custom order.
                        NormalizeCustomSortOrder();

                        // The base index is rebuilt from the flags because removal shifts later
                        // indices; e.g. with the base at 3, removing column 2 moves it to 2. If
                        // the base itself was removed, column 0 becomes the base. The backing
                        // field is written directly so that the Basis setter does not start a
                        // calculation of its own before the single run below.
                        _Basis = 0;
                        for (int i = 0; i < Spalte.Count; i++)
                        {
                            if (Spalte[i].IstBasis)
                            {
                                _Basis = i;
                            }
                        }
                        Spalte[_Basis].IstBasis = true;

                        RechnenOffertvergleich(false, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Renumbers CustomSortOrder to 0..n-1 in the current custom order; e.g. 0, 2, 5 become 0,
        /// 1, 2. OrderBy sorts all items before yielding the first, so changing the values inside
        /// the loop does not disturb the order, and equal values keep their collection order.
        /// </summary>
        public void NormalizeCustomSortOrder()
        {
            var t = GetCustomSortedSpaltenList();
            if (t != null)
            {
                int idx = 0;
                foreach (OffertvergleichSpalte vs in t)
                {
                    vs.CustomSortOrder = idx;
                    idx++;
                }
            }
            return;
        }

        /// <summary>
        /// Copies the columns into a list and returns a deferred query, which is sorted anew each
        /// time it is enumerated.
        /// </summary>
        private IEnumerable<OffertvergleichSpalte> GetCustomSortedSpaltenList()
        {
            List<OffertvergleichSpalte> slist = new List<OffertvergleichSpalte>();

            for (int i = 0; i < this.Spalte.Count; i++)
            {
                slist.Add(this.Spalte[i]);
            }
            var query = from n in slist orderby n.CustomSortOrder select n;
            return query;
        }

        private int FindMaxCustomSortOrder()
        {
            var t = GetCustomSortedSpaltenList();
            if (t != null)
            {
                // The last element of the ascending order carries the largest CustomSortOrder.
                var maximum = t.Last<OffertvergleichSpalte>();
                return maximum.CustomSortOrder;
            }
            else
            {
                throw new ArgumentException("Offertvergleich - Fehler: Konnte individuell sortierte Liste nicht erzeugen");
            }
        }

        /// <summary>
        /// Gibt die Anzahl der Offerten zurück; Ausschreibung wird nicht mitgezählt
        /// </summary>
        /// <returns></returns>
        public int AnzahlOfferten()
        {
            // Column 0 is the tender, so the quote count is one less than the column count; an
            // empty list or a tender alone gives 0. This number is also the index of the last
            // quote.
            if (Spalte.Count > 1)
            {
                return Spalte.Count - 1;
            }
            // sonst 
            return 0;
        }

        /// <summary>
        /// Gibt das Device des Offertvergleichs zurück, oder null, falls idx aus dem Bereich läuft
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public NPKDevis GetOfferte(int idx)
        {
            NPKDevis retVal = null;
            // Index 0 is the tender and gives null here; GetAusschreibung reads that column.
            if ((idx >= 1) && (Spalte.Count > idx))
            {
                OffertvergleichSpalte vs = Spalte[idx];
                retVal = vs.Offerte;
            }
            return retVal;
        }

        public OffertvergleichSpalte GetOffertvergleichSpalte(int idx)
        {
            OffertvergleichSpalte retVal = null;
            // Includes column 0, unlike GetOfferte; an index at or past the end gives null.
            if (idx < Spalte.Count)
            {
                retVal = Spalte[idx];
            }
            return retVal;
        }

        /// <summary>
        /// Unterbindet die Neuberechnung des Offertvergleiches (ein Einlesevorgang, ein AÜP-Ablaufvorgang)
        /// </summary>
        public void SuspendCalculation()
        {
            // Only sets a flag, so calls do not nest and one ResumeCalculation ends any number of
            // suspends.
            bSuspendedCalculation = true;
        }

        /// <summary>
        /// Stellt die Neuberechnung wieder her und berechnet, falls bei gesperrter Berechnung angefragt
        /// </summary>
        public void ResumeCalculation()
        {
            bSuspendedCalculation = false;
            if (bCalculationPending)
            {
                // One catch-up run replaces all the requests made while calculation was suspended.
                bCalculationPending = false;
                RechnenOffertvergleich(true, true, true);
            }
        }

        /// <summary>
        /// Rechnet den Offertvergleich erzwungen, ohne das Dokument als geändert zu markieren
        /// </summary>
        /// <param name="bClearLog"></param>
        public void InitialLoadRechnen(bool bClearLog)
        {
            // Forced so that it runs even while suspended, and the dirty flag is left alone so
            // that loading a document does not mark it as changed.
            RechnenOffertvergleich(true,false,bClearLog);
        }

        public void NeuRechnen(bool bForced)
        {
            // With bForced false, this only sets the pending flag while calculation is suspended.
            RechnenOffertvergleich(bForced, true, true);
        }

        /// <summary>
        /// Offertvergleich ausgehend von der Liste der verfügbaren Spalten rechnen:
        /// 1. Übernehmen der gewünschten Basis aus den Basiskriterien
        /// </summary>
        private void RechnenOffertvergleich(bool bForced, bool bSetDirty, bool bClearLog)
        {
            // Suspended, unforced requests are only remembered; ResumeCalculation catches up
            // later.
            if (bSuspendedCalculation && !bForced)
            {
                bCalculationPending = true;
                return;
            }

            // With no columns, the run does nothing except clear the pending flag at the end.
            if (Spalte.Count > 0)
            {
                if (bClearLog)
                {
                    log.Clear();
                }

                log.Add(LIB.D5_Log.eTyp.DEBUG, "===Rechnen Offertvergleich gestartet");

                log.SPrintDocTitleLine1 = "Protokoll Rechnen Offertvergleich";

                {
                    // These start values let the first column with a total set both the minimum
                    // and the maximum.
                    decimal minT = decimal.MaxValue;

                    decimal maxT = new decimal(-1, -1, -1, true, 0); // Decimal.MinValue = -79,228,162,514,264,337,593,543,950,335

                    int idxMin = -1;
                    int idxMax = -1;

                    // OffertSpalten rechnen: Ausschreibung und Offerten, soweit nicht bereits berechnet!
                    // max und min bestimmen

                    for (int iSpalte = 0; iSpalte < Spalte.Count; iSpalte++)
                    {
                        NPKDevis curDev = Spalte[iSpalte].Offerte;
                        // Only columns not yet netted are computed, so documents netted on insert
                        // or in an earlier run are not netted again.
                        if (!Spalte[iSpalte].IstBerechnet)
                        {
                            curDev.RechnenNetto();
                            Spalte[iSpalte].IstBerechnet = true;
                        }

                        // Using >= and <= makes later columns win ties; e.g. net totals 100, 90,
                        // 90 give idxMax 0 and idxMin 2. Columns without a net total are skipped.
                        if ((curDev.TotalNettoBetrag >= maxT) && curDev.TotalNettoBetrag.HasValue)
                        {
                            maxT = curDev.TotalNettoBetrag.Value;
                            idxMax = iSpalte;
                        }

                        if ((curDev.TotalNettoBetrag <= minT) && curDev.TotalNettoBetrag.HasValue)
                        {
                            minT = curDev.TotalNettoBetrag.Value;
                            idxMin = iSpalte;
                        }

                        // eine Dokumentenkopfzeile einfügen
                        if (iSpalte == 0)
                        {
                            // The title lines come from the tender's project and tender data; any
                            // exception while reading them, such as a missing reference, gives a
                            // placeholder.
                            try
                            {
                                log.SPrintDocTitleLine2 = "Projekt: " + curDev.Projekt.Name + " " + curDev.Projekt.Bezeichnung;
                            }
                            catch (Exception)
                            {
                                log.SPrintDocTitleLine2 = "Projekt: <unbenannt>";
                            }
                            try
                            {
                                log.SPrintDocTitleLine3 = "Objekt: " + curDev.Ausschreibung.DokumentId + " " + curDev.Ausschreibung.Name;
                            }
                            catch (Exception)
                            {
                                log.SPrintDocTitleLine3 = "Objekt: <unbenannt>";
                            }
                        }
                    }

                    // Differences, ranks and sorting need at least one quote besides the tender.
                    if (Spalte.Count > 1)            // massgebend ist eine Ausschreibung
                    {
                        int idxNeu = -1;

                        // Basis bestimmen

                        if (Basiskriterium == eBasiskriterium.KV)
                        {
                            idxNeu = 0;
                        }
                        else if (this.Basiskriterium == eBasiskriterium.individuell)
                        {
                            idxNeu = Basis;
                        }
                        else if (Basiskriterium == eBasiskriterium.teuerste)
                        {
                            idxNeu = idxMax;
                        }
                        else if (Basiskriterium == eBasiskriterium.billigste)
                        {
                            idxNeu = idxMin;
                        }

                        if (this.Basis != idxNeu)
                        {
                            // The backing field is written directly so that the Basis setter does
                            // not start another calculation from inside this one.
                            _Basis = idxNeu;
                        }

                        // Bool für Aus/KV reparieren
                        for (int i = 0; i < Spalte.Count; i++)
                        {
                            if (i == this.Basis)
                            {
                                Spalte[i].IstBasis = true;
                            }
                            else
                            {
                                Spalte[i].IstBasis = false;
                            }
                        }

                        // ===Berechnen der Prozentsätze

                        BerechneDifferenzen(idxNeu);

                        // ===Rang berechnen

                        for (int i = 0; i < Spalte.Count; i++)
                        {
                            // The tender is ranked only when KVmitRang is set; otherwise it gets
                            // -1 and is also left out of every other column's comparison in
                            // BerechneRang.
                            if ((i > 0) || (KVmitRang))
                            {
                                BerechneRang(i);
                            }
                            else
                            {
                                Spalte[i].Rang = -1;
                            }
                        }

                        // ===Sortieren

                        if ((Sortierkriterium != eSortierkriterium.keine) && (Sortierkriterium != eSortierkriterium.individuell))
                        {
                            // Slot offset for the ranked columns: 0 normally, and 1 when the
                            // tender is pinned to the first slot.
                            int startidx = 0;

                            // Slots are cleared so that every column can be placed anew.
                            for (int i = 0; i < Spalte.Count; i++)
                            {
                                Spalte[i].SortOrder = -1;
                            }

                            // The tender is pinned first for nachKVundRang, and for nachRang when
                            // it carries no rank.
                            if ((Sortierkriterium == eSortierkriterium.nachKVundRang) ||
                               ((Sortierkriterium == eSortierkriterium.nachRang) && (KVmitRang == false)))
                            {
                                Spalte[0].SortOrder = 0;
                                startidx = 1;
                            }

                            // One call is made per possible rank, and each call places at most one
                            // column. E.g. with the tender pinned and quote ranks 2, 1, 2 in
                            // columns 1 to 3, column 2 gets slot 1, column 1 gets slot 2 and
                            // column 3 gets slot 3.
                            for (int rang = 0; rang < Spalte.Count; rang++)
                            {
                                BerechneSortOrder(rang + 1, startidx);
                            }
                        }
                    }
                }
                // InitialLoadRechnen passes false here, so loading does not count as a change.
                if (bSetDirty)
                {
                    (this as IDokument).DocIsDirty = true;
                }

                log.Add(LIB.D5_Log.eTyp.DEBUG, "===Rechnen Offertvergleich beendet");

            }
            // bei einmalig nach Änderung von Sonderparametern Neuberechnung behindert
            bCalculationPending = false;
        }

        /// <summary>
        ///  Gibt den Rang der Offerte im Array Spalten zurück. KV-Auswertung wird auch rangiert (!)
        /// </summary>
        /// <param name="idx">Index der Offerte</param>
        /// <returns></returns>
        private void BerechneRang(int idx)
        {
            decimal basis;

            // The cast throws InvalidOperationException when this column has no net total, and so
            // does Value below for the other columns.
            basis = (decimal)Spalte[idx].Offerte.TotalNettoBetrag;

            // The rank is 1 plus the number of comparable columns with a strictly lower net total,
            // so equal totals share a rank; e.g. quote totals 90, 100, 90 give ranks 1, 3, 1.
            Spalte[idx].Rang = 1;

            for (int i = 0; i < Spalte.Count; i++)
            {
                if (i != idx)
                {
                    if ((i > 0) || (KVmitRang))         // Werte können verglichen werden
                    {
                        if (Spalte[i].Offerte.TotalNettoBetrag.Value < basis)
                        {
                            Spalte[idx].Rang++;         // das heißt: nicht null möglich
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the first column in collection order that has no slot and a rank at or below rang
        /// the slot rang-1+startidx, then stops; a tied column is placed by a later call with a
        /// higher rang.
        /// </summary>
        private void BerechneSortOrder(int rang, int startidx)
        {
            for (int i = 0; i < Spalte.Count; i++)
            {
                if ((Spalte[i].SortOrder < 0) && (Spalte[i].Rang <= rang))
                {
                    Spalte[i].SortOrder = rang - 1 + startidx; // da schon addiert
                    return;
                }
            }
        }

        /// <summary>
        /// Berechnet Differenzen in %
        /// </summary>
        /// <param name="idxBasis"></param>
        private void BerechneDifferenzen(int idxBasis)
        {
            try
            {
                NPKDevis aDevis = null;
                NPKDevis oDevis = null;
                NPKDevis bDevis = null;

                aDevis = this.GetAusschreibung();

                // The base document follows the Basis property. With the tender as base, the loop
                // starts at 1 so the tender is not compared with itself; otherwise it starts at 0,
                // so the tender is also compared with the chosen base quote.
                int iStart;
                if (Basis == 0)
                {
                    bDevis = aDevis;
                    iStart = 1;
                }
                else
                {
                    bDevis = GetOfferte(Basis);
                    iStart = 0;
                }

                // The upper bound AnzahlOfferten equals the last column index, so every quote is
                // visited.
                for (int i = iStart; i <= AnzahlOfferten(); i++)
                {
                    string ModuleName = "";

                    if (i > 0)
                    {
                        oDevis = GetOfferte(i);
                        try
                        {
                            // Any failure while reading the bidder name, such as a missing
                            // reference, falls back to a placeholder label.
                            ModuleName = "Anbieter [" + i.ToString() + "]";
                            ModuleName += ": " + oDevis.Ausschreibung.Anbieter.Organisation.Name.ToString();
                        }
                        catch (Exception)
                        {
                            ModuleName = "Anbieter [" + i.ToString() + "]: <unbenannt>";
                        }
                    }
                    else
                    {
                        oDevis = aDevis;		// Differenz zur Liste sollte sich sonst ergeben; wird hier für die Einträge im Errorlog gebraucht
                        ModuleName = "Ausschreibung/KV";
                    }
                    log.Add(LIB.D5_Log.eTyp.DEBUG, "---Vergleichszahlen berechnen gestartet für " + ModuleName);
                    BerechneDifferenzen(aDevis, oDevis, bDevis);
                    log.Add(LIB.D5_Log.eTyp.DEBUG, "---Vergleichszahlen berechnen beendet");
                }
            }
            catch (Exception Ex)
            {
                // Any failure is rethrown as an ArithmeticException that carries the inner
                // message, which stops the rest of the calculation run.
                throw new ArithmeticException("Fehler in BerechneDifferenzen(int)\n" + Ex.Message);
            }
        }

        /// <summary>
        /// Berechnet Differenzen in %
        /// </summary>
        /// <param name="aDevis"></param>
        /// <param name="oDevis"></param>
        /// <param name="bDevis"></param>
        private void BerechneDifferenzen(NPKDevis aDevis, NPKDevis oDevis, NPKDevis bDevis)
        {
            try
            {
                ePosLevel posLevel;
                DevisPosition np, op, bp;

                // Walks the tender's positions, so the tender defines which positions are
                // compared.
                for (int i = 0; i < aDevis.Positionen.Count; i++)
                {
                    np = aDevis.Positionen.GetPosition(i); // Ausschreibungsposition
                    posLevel = np.Posnum.Level(); // Typ holen

                    // Only these three levels are compared; positions on all other levels are
                    // skipped.
                    if ((posLevel != ePosLevel.ePosLevel_teilPosition) &&
                        (posLevel != ePosLevel.ePosLevel_vorbereitend) &&
                        (posLevel != ePosLevel.ePosLevel_position))
                    {
                        continue;                               // die anderen überspringen
                    }

                    // Counterparts are looked up by position number; a position missing in the
                    // quote or the base is logged and skipped without touching its differences.
                    op = oDevis.Positionen.GetPosition(np.Posnum);
                    bp = bDevis.Positionen.GetPosition(np.Posnum);

                    if (op == null)
                    {
                        log.Add(LIB.D5_Log.eTyp.LOGICERROR, "Position " + Fehlerstelle(np, null) + " fehlt in der Offerte", new ErrLocPosition(np.Posnum));
                        continue;
                    }

                    if (bp == null)
                    {
                        log.Add(LIB.D5_Log.eTyp.LOGICERROR, "Position " + Fehlerstelle(np, null) + " fehlt in der Basis", new ErrLocPosition(np.Posnum));
                        continue;
                    }

                    // Total

                    if (np.Total != null)
                    {
                        // Total, Totale and Teilmengen are each compared quantity by quantity, and
                        // a null collection on the tender side is skipped.
                        BerechneDifferenzen(np, np.Total, op.Total, bp.Total, "Total");
                    }

                    if (np.Totale != null)      // 17.10.2016 neu
                    {
                        BerechneDifferenzen(np, np.Totale, op.Totale, bp.Totale, "Total");
                    }

                    // Teilmenge

                    if (np.Teilmengen != null)
                    {
                        BerechneDifferenzen(np, np.Teilmengen, op.Teilmengen, bp.Teilmengen, "Teilmenge");
                    }
                }

                // Total Brutto

                BerechneDifferenzen(null, aDevis.Total, oDevis.Total, bDevis.Total, "Total Brutto");
                // Document-level totals are passed with a null position.
                BerechneDifferenzen(null, aDevis.Totale, oDevis.Totale, bDevis.Totale, "Total Brutto");   // neu

                Teilmenge aTm = null;
                Teilmenge oTm = null;
                Teilmenge bTm = null;

                // The net totals are wrapped in temporary Teilmenge objects so that the same
                // routine computes the difference and the percentage; the results are then copied
                // back onto the quote and base documents.
                if (oDevis.TotalNettoBetrag == null)
                {
                    log.Add(LIB.D5_Log.eTyp.LOGICERROR, "Total Netto " + " fehlt in der Offerte");
                }
                else
                {
                    if (bDevis.TotalNettoBetrag == null)
                    {
                        log.Add(LIB.D5_Log.eTyp.LOGICERROR, "Total Netto " + " fehlt in der Basis");
                    }
                    else
                    {
                        aTm = new Teilmenge();
                        aTm.Betrag = aDevis.TotalNettoBetrag.Value;
                        oTm = new Teilmenge();
                        oTm.Betrag = oDevis.TotalNettoBetrag.Value;
                        bTm = new Teilmenge();
                        bTm.Betrag = bDevis.TotalNettoBetrag.Value;

                        BerechneDifferenzen(null, aTm, oTm, bTm, "Total Netto");

                        oDevis.TotalNettoDifferenzBetrag = oTm.DifferenzBetrag;
                        oDevis.TotalNettoDifferenzBetragProzent = oTm.DifferenzBetragProzent;

                        bDevis.TotalNettoDifferenzBetrag = bTm.DifferenzBetrag;
                        bDevis.TotalNettoDifferenzBetragProzent = bTm.DifferenzBetragProzent;
                    }
                }

                // Offert mit Ausschreibung vergleichen, sofern die Ausschreibung in der Menge eine Obermenge aller Offertpositionen ist
                // (d.h. wenn Nachträge nur hinten dran gehängt werden: sind dann auch Straffungen statthaft?)

                if (oDevis != aDevis)
                {
                    // Reverse check, skipped when the compared document is the tender itself:
                    // every quote position must exist in the tender, and at position level its
                    // unit must match.
                    for (int i = 0; i < oDevis.Positionen.Count; i++)
                    {
                        np = oDevis.Positionen.GetPosition(i); // Offertposition
                        posLevel = np.Posnum.Level(); // Typ holen

                        op = aDevis.Positionen.GetPosition(np.Posnum);

                        if ((op == null))
                        {
                            log.Add(LIB.D5_Log.eTyp.LOGICERROR, "Position " + Fehlerstelle(np, null) + " ist nicht in der Ausschreibung", new ErrLocPosition(np.Posnum));
                        }
                        else
                        {
                            // etwas schlschte Abfrage; entscheidend soll sein, ob eine Position der LV den gleichen Posnum-Typ hat, wie die in der Offerte - es geht
                            // hier z.B. auch um das Ausweisen von Positionsmengen auf Teilpositionsebene!
                            if (posLevel == ePosLevel.ePosLevel_position) // - nur so einfach lassen!
                            {
                                if (op.Mengeneinheit != np.Mengeneinheit)
                                {
                                    log.Add(LIB.D5_Log.eTyp.LOGICERROR, "Position " + Fehlerstelle(np, null) + " hat andere Mengeneinheit (" + np.Mengeneinheit + ") als in der Ausschreibung (" + op.Mengeneinheit + ") ", new ErrLocPosition(np.Posnum));
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                // Same wrapping as in the caller, so the message chain names each level that
                // failed.
                throw new ArithmeticException("Fehler in 'BerechneDifferenzen(NPKDevis,NPKDevis,NPKDevis)'\n" + Ex.Message);
            }
        }

        private void BerechneDifferenzen(IPosition pos, ITeilmengen pos_Teilmengen, ITeilmengen posA_Teilmengen, ITeilmengen posB_Teilmengen, string msgT)
        {
            try
            {
                {
                    {
                        Teilmenge tm, tmA, tmB;
                        int ta;
                        // For each tender quantity, the counterparts are found with IndexOf in the
                        // quote and base collections; a null collection counts as not found.
                        for (int t = 0; t < pos_Teilmengen.CountTeilmengen; t++)
                        {
                            tm = pos_Teilmengen.GetTeilmenge(t) as Teilmenge;
                            tmA = null;
                            ta = -1;
                            if (posA_Teilmengen != null)
                            {
                                ta = posA_Teilmengen.IndexOf(tm);
                            }
                            if (ta >= 0)
                            {
                                tmA = posA_Teilmengen.GetTeilmenge(ta) as Teilmenge;
                            }

                            tmB = null;
                            ta = -1;
                            if (posB_Teilmengen != null)
                            {
                                ta = posB_Teilmengen.IndexOf(tm);
                            }
                            if (ta >= 0)
                            {
                                tmB = posB_Teilmengen.GetTeilmenge(ta) as Teilmenge;
                            }

                            // A quantity missing in the quote is reported before one missing in
                            // the base, so each quantity produces at most one log entry here.
                            if (tmA == null)
                            {
                                log.Add(LIB.D5_Log.eTyp.LOGICERROR, msgT + " " + Fehlerstelle(pos, tm) + " fehlt in der Offerte", new ErrLocPosition(pos.Posnum, tm.KeyMGL));
                            }
                            else if (tmB == null)
                            {
                                log.Add(LIB.D5_Log.eTyp.LOGICERROR, msgT + " " + Fehlerstelle(pos, tm) + " fehlt in der Basis", new ErrLocPosition(pos.Posnum, tm.KeyMGL));
                            }
                            else
                            {
                                // Only quantities present on all three sides reach the
                                // per-quantity comparison.
                                BerechneDifferenzen(pos, tm, tmA, tmB, msgT);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new ArithmeticException("Fehler in 'BerechneDifferenzen(ITeilmengen)'\n" + Ex.Message);
            }
        }

        private void BerechneDifferenzen(IPosition pos, ITeilmenge tm, ITeilmenge tmAngebot, ITeilmenge tmBasis, string msgT)
        {
            try
            {
                // zurücksetzen
                tmAngebot.DifferenzBetrag = null;
                tmAngebot.DifferenzBetragProzent = null;

                // Base values are reset too, so a quantity that fails a check below keeps no
                // differences from an earlier run.
                tmBasis.DifferenzBetrag = null;
                tmBasis.DifferenzBetragProzent = null;

                if (tmBasis == null)
                {
                    log.Add(LIB.D5_Log.eTyp.LOGICERROR, msgT + " " + Fehlerstelle(pos, tm) + " fehlt in der Basis", new ErrLocPosition(pos.Posnum, tm.KeyMGL));
                }
                else if (tmAngebot == null)
                {
                    log.Add(LIB.D5_Log.eTyp.LOGICERROR, msgT + " " + Fehlerstelle(pos, tm) + " fehlt in der Offerte", new ErrLocPosition(pos.Posnum, tm.KeyMGL));
                }
                else
                {
                    // The checks run in order and only the first failure is logged: quantity kind,
                    // then the quantity itself (not for kinds 'W' and 'C'), then a fixed price for
                    // price kind 'F'. Any failure leaves the differences null.
                    if (tm.MengenArt != tmAngebot.MengenArt)
                    {
                        log.Add(LIB.D5_Log.eTyp.LOGICERROR, msgT + " " + Fehlerstelle(pos, tm) + " haben unterschiedliche Mengenarten", new ErrLocPosition(pos.Posnum, tm.KeyMGL));
                    }
                    else if ((tm.MengenArt != 'W') && (tm.MengenArt != 'C') && (tm.Menge != tmAngebot.Menge)) // MG und AF nicht gegen Anfrageliste prüfen!
                    {
                        log.Add(LIB.D5_Log.eTyp.LOGICERROR, msgT + " " + Fehlerstelle(pos, tm) + " haben unterschiedliche Mengen", new ErrLocPosition(pos.Posnum, tm.KeyMGL));
                    }
                    else if ((tm.PreisArt == 'F') && (tm.PreisKV != tmAngebot.PreisKV))
                    {
                        log.Add(LIB.D5_Log.eTyp.LOGICERROR, msgT + " " + Fehlerstelle(pos, tm) + " hat nicht den Fixpreis des Planers", new ErrLocPosition(pos.Posnum, tm.KeyMGL));
                    }
                    else
                    {
                        decimal? da = null;

                        // For kind 'W', unit prices are compared and no absolute difference is
                        // stored; for other kinds, the difference of the amounts is stored, with 0
                        // on the base.
                        if (tm.MengenArt == 'W') // 29.03.2018
                        {
                            da = tmAngebot.PreisKV - tmBasis.PreisKV;
                        }
                        else
                        {
                            tmAngebot.DifferenzBetrag = tmAngebot.Betrag - tmBasis.Betrag;
                            tmBasis.DifferenzBetrag = 0.00m;
                        }

                        try
                        {
                            if (tm.MengenArt == 'W')
                            {
                                tmAngebot.DifferenzBetragProzent = da / tmBasis.PreisKV;
                            }
                            else
                            {
                                tmAngebot.DifferenzBetragProzent = tmAngebot.DifferenzBetrag / tmBasis.Betrag;
                            }

                            // The percentage is the relative difference times 100 plus Basiswert.
                            // E.g. base 200, quote 230 and Basiswert 100 give 30 / 200 = 0.15,
                            // times 100 is 15, plus 100 is 115. Nullable arithmetic gives null
                            // when an operand is null.
                            tmAngebot.DifferenzBetragProzent *= 100;
                            tmAngebot.DifferenzBetragProzent += Basiswert;
                        }
                        catch (Exception)
                        {
                            // Reached when the division or the scaling throws, e.g. with a base of
                            // 0: an equal value gets Basiswert, a higher one decimal.MaxValue and
                            // a lower one decimal.MinValue.
                            if (tm.MengenArt == 'W')
                            {
                                if (da == 0)
                                {
                                    tmAngebot.DifferenzBetragProzent = Basiswert;
                                }
                                else if (da > 0)
                                {
                                    tmAngebot.DifferenzBetragProzent = Decimal.MaxValue;
                                }
                                else
                                {
                                    tmAngebot.DifferenzBetragProzent = Decimal.MinValue;
                                }
                            }
                            else
                            {
                                if (tmAngebot.DifferenzBetrag == 0)
                                {
                                    tmAngebot.DifferenzBetragProzent = Basiswert;
                                }
                                else if (tmAngebot.DifferenzBetrag > 0)
                                {
                                    tmAngebot.DifferenzBetragProzent = Decimal.MaxValue;
                                }
                                else
                                {
                                    tmAngebot.DifferenzBetragProzent = Decimal.MinValue;
                                }
                            }
                        }

                        // The base always shows Basiswert once all the checks pass.
                        tmBasis.DifferenzBetragProzent = Basiswert;
                    }
                }
            }
            catch (Exception Ex)
            {
                if (pos != null)
                {
                    pos.ToString();
                }

                // Rethrown as an ArithmeticException so the callers add their own level to the
                // message.
                throw new ArithmeticException("Fehler in 'BerechneDifferenzen(ITeilmenge)'\n" + Ex.Message);
            }
        }

        private string Fehlerstelle(IPosition pos, ITeilmenge tm)
        {
            // Builds the location text: the position number, plus its display text when the raw
            // number string is longer than six characters, then the quantity text appended without
            // a separator; when both arguments are null, the result is an empty string.
            string str = "";

            if ((pos != null) && (pos.Posnum != null))
            {
                str += pos.Posnum.ToString(eToStringFormat.ePosnum);

                if (pos.Posnum.Posnum.Length > 6)
                {
                    str += " " + pos.Posnum.ToString(eToStringFormat.ePosbez);
                }
            }
            if (tm != null)
            {
                str += tm.ToString();
            }
            return str;
        }
    }
}
