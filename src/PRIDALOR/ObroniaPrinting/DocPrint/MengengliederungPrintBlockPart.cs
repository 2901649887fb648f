/*
 * Turns the Teilmengen of a DevisPosition into print rows for a quantity table (MEGL), with
 * optional measurement sub-rows (ASMZ), and writes them into an Aspose.Words table. SetMengenText
 * fills the private d_dataList with DataMEGL entries, each carrying its own list of DataASMZ
 * sub-rows. BuildDocElements then asks the parent print block to build a table from that list, and
 * AppendPrint adds the table to a body and fills its cells row by row. The calls must come in that
 * order: the table is built from the list, and AppendPrint walks the table rows in exactly the
 * order that the list and its sub-lists imply. All number formatting and fonts go through the
 * parent StandardTableWithCRBVarsPrintBlock and the three converter fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALOR.LANLAVIK;
using static PRIDALOR.LIB.DartusToolBox02;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Keeps state across calls: each SetMengenText call appends to the same list, and the shown
    /// code only ever adds to it. So every position passed in before BuildDocElements ends up in
    /// one shared table.
    /// </summary>
    public class MengengliederungPrintBlockPart
    {
        /// <summary>
        /// Prefix for the text on the extra VRG row. Because of this constant the VRG cell text is
        /// never empty, even when sVRG is null.
        /// </summary>
        private const string d_sCrbVRGText = "Vorgezogene Recyclinggebühr (vRG)";

        /// <summary>
        /// Printed on the MWSt row in place of a rate when the Teilmenge's rate compared equal to
        /// zero.
        /// </summary>
        private const string d_sCrbMWStSatzTextNull = "Mehrwertsteuerbefreit";

        /// <summary>
        /// Prefix for a non-zero rate on the MWSt row. The rate string and a percent sign follow
        /// it.
        /// </summary>
        private const string d_sCrbMWStSatzTextReduziert = "reduzierter Mehrwertsteuersatz in Höhe von";

        /// <summary>
        /// Parent print block. It supplies the source level, document type info, print options,
        /// font size, the table builder and every conversion helper; each value this class prints
        /// goes through it.
        /// </summary>
        private readonly StandardTableWithCRBVarsPrintBlock d_parPrintBlock;

        /// <summary>
        /// Created by BuildDocElements and null until then. AppendPrint and every row helper index
        /// into it, so BuildDocElements must run first.
        /// </summary>
        private Table d_tabMEGL = null;

        /// <summary>
        /// Passed to BuildTableMEGL to choose whether column groups 3 and 4 are built. It is
        /// readonly, so only the constructor can switch it off, which it does for levels G and W.
        /// </summary>
        private readonly bool d_printColGroup03and04 = true;

        /// <summary>
        /// One price formatter shared by every price spec built here: data, total, Soll and detail
        /// rows. The constructor sets it to two decimals.
        /// </summary>
        private readonly CRBPriceTypeConverter d_priceTypeConverter = new CRBPriceTypeConverter();

        /// <summary>
        /// One quantity formatter shared by every quantity spec this class builds.
        /// </summary>
        private readonly CRBMengenAngabeConverter d_mengeConverter = new CRBMengenAngabeConverter();

        /// <summary>
        /// One amount formatter shared by every amount spec this class builds.
        /// </summary>
        private readonly CRBBetragAngabeConverter d_betragConverter = new CRBBetragAngabeConverter();

        /// <summary>
        /// Alle Positions MEGL und ASMZ zeilen (MEGL zeilen nur als Überschrift da).
        /// </summary>
        private readonly List<DataMEGL> d_dataList = new List<DataMEGL>();

        /// <summary>
        /// Informiert über die aktuelle Anzahl Zeilen im internen Array der Print-Datenschnittstelle
        /// </summary>
        public int DataListCount
        {
            get
            {
                // Counts top-level entries only. A data or total line counts once, however many
                // extra rows or ASMZ sub-rows it carries, so this is not the number of table rows
                // AppendPrint uses.
                return d_dataList.Count;
            }
        }

        /// <summary>
        /// 2019_10_19, Methode: Kapitelstrings: Nur Mengen, falls Level=G ist. 
        /// </summary>
        /// <param name="parPb"></param>
        public MengengliederungPrintBlockPart(StandardTableWithCRBVarsPrintBlock parPb)
        {
            // Stored first because the level check below reads the source level through this
            // field.
            this.d_parPrintBlock = parPb;

            // At level G or W the table is built without column groups 3 and 4. Every other level
            // keeps the default of true.
            if (d_parPrintBlock.d_srcLevel == LANLAVIK.ePosLevel.G || d_parPrintBlock.d_srcLevel == LANLAVIK.ePosLevel.W)
            {
                d_printColGroup03and04 = false;
            }

            // Applies to every later PriceTypeToPrintNumSpec call that receives this converter,
            // whatever the print context.
            d_priceTypeConverter.DecimalsToPrint = 2;
        }

        public void SetMengenText(DevisPosition dPos)
        {
            // The only public way to add data. Call it once per position; each call appends that
            // position's data lines and total line to the shared list.
            ConvertToPrintMEGL(dPos);
        }

        /// <summary>
        /// 2019_10_19, global-Funktion: Erstellung des Mengenblocks: Hier Name groesstenteils vom Vorgängerentwickler übernommen...: : Mengenblock in dieser Klasse alles rund um MEGL,ASMZ
        /// </summary>
        /// <param name="aDoc"></param>
        public void BuildDocElements(Document aDoc)
        {
            /// siehe MENGENBLOCK
            d_tabMEGL = d_parPrintBlock.BuildTableMEGL(aDoc, this.d_printColGroup03and04, d_dataList);
        }

        /// <summary>
        /// 2019_10_21, global-Funktion: Lokale print-Container mit den Daten (zeilenweise) 
        /// </summary>
        /// <param name="dPos"></param>
        private void ConvertToPrintMEGL(DevisPosition dPos)
        {
            // Rejects an unset document type before anything is added, so a failed call leaves
            // d_dataList unchanged. The message names the enum value through Enum.GetName.
            if (d_parPrintBlock.d_thePrintDokTypeInfo.ItsDokType == DokumentType.notSet)
            {
                string sE = String.Format("MengengliederungsPrintBlockPart: " +
                      "ConvertToPrintMEGL(dPos): " +
                      "Unbekannter Dokument-Typ {0}", Enum.GetName(typeof(DokumentType), d_parPrintBlock.d_thePrintDokTypeInfo.ItsDokType));

                throw new ArgumentException(sE);
            }

            /// siehe MENGENBLOCK
            /// 
            string sInputMengeneinheit = dPos.Mengeneinheit;

            // Data lines and the total line are switched on independently. A position can
            // therefore yield only data lines, only a total line, both, or nothing.
            if (d_parPrintBlock.ShowMEGLDataLines)
            {
                /// Loop ueber die Eingabezeilen, damit eine Print-Datenliste aufgebaut wird
                for (int dlx = 0; dlx < dPos.Teilmengen.CountTeilmengen; dlx++)
                {
                    // Only filtered Teilmengen become rows. The stored index is the loop index
                    // dlx, not a count of added rows, so the indexes can have gaps: with entry 1
                    // unfiltered, the rows carry 0 and 2.
                    ITeilmenge iTmg = dPos.Teilmengen.Liste[dlx];
                    if (iTmg.IsFiltered)
                    {
                        DataMEGL dM = new DataMEGL(DataMEGL.Usage.eDataLine, dlx);
                        // These text fields are copied as they are. KA, OGL and EG go to the first
                        // row; TYP and VAR, and NGL and RGL, later fill the extra rows 2a and 2b.
                        dM.sKA = iTmg.KostenArt;
                        dM.sOGLPSL = iTmg.ObjPos;
                        dM.sEG = iTmg.ElementArt;
                        dM.sErTYP = iTmg.EinrTyp;
                        dM.sVAR = iTmg.VarGr;
                        dM.sNGL = iTmg.Nutzungsgliederung;
                        dM.sRGL = iTmg.Raumgliederung;

                        // A missing relative price stays null. The PREISVB cell of row 2a then
                        // gets no paragraph, because empty texts are skipped there.
                        if (iTmg.PreisRelVB == null)
                        {
                            dM.sPreisVB = null;
                        }
                        else
                        {
                            dM.sPreisVB = iTmg.PreisRelVB.ToString(eToStringFormat.forCatalog);
                        }

                        // A null vRG stays null. A present value is turned into text with its
                        // default ToString.
                        if (iTmg.vRG == null)
                        {
                            dM.sVRG = null;
                        }
                        else
                        {
                            dM.sVRG = iTmg.vRG.Value.ToString();
                        }

                        // The rate is three-valued. A null rate leaves both fields null; a zero
                        // rate sets only the flag; any other rate sets the flag to false and keeps
                        // its text in sMWST. A rate of 0.00 also counts as zero, because decimal
                        // equality ignores scale.
                        if (iTmg.MWStSatz == null)
                        {
                            dM.sMWST = null;
                            dM.MWStSatzIsZero = null;
                        }
                        else
                        {
                            decimal dMwst = iTmg.MWStSatz.Value;
                            if (dMwst == 0.0M)
                            {
                                dM.MWStSatzIsZero = true;
                            }
                            else
                            {
                                dM.MWStSatzIsZero = false;
                                dM.sMWST = dMwst.ToString();
                            }
                        }


                        // The ART cell always prints this original Mengenart, even when the
                        // formatting below uses another one.
                        dM.sMeART = iTmg.MengenArt.ToString();

                        /// siehe MENGENBLOCK
                        string effMeArt = dM.sMeART;
                        // Document types whose caps ignore Mengenarten format quantity and amount
                        // as Mengenart A. For example, a Teilmenge of Mengenart B still shows B in
                        // its ART cell, but its numbers are formatted as A.
                        if (d_parPrintBlock.d_thePrintDokTypeInfo.ItsDokCaps.IgnoresMengenArten == true)
                        {
                            effMeArt = "A";
                        }

                        /// siehe MENGENBLOCK
                        decimal? decMengePrint = d_parPrintBlock.GetDecimalMenge(ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine, iTmg);
                        // The parent picks the quantity for this print context. It may return
                        // null, and the NumSpec helper receives that null as it is.
                        dM.d_psMenge = d_parPrintBlock.MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine, decMengePrint, effMeArt, d_mengeConverter);
                        // Every row of this position, data and total alike, shows the unit of the
                        // position itself.
                        dM.d_sMengenEinheit = sInputMengeneinheit;

                        /// siehe MENGENBLOCK
                        char inPriceType = iTmg.PreisArt;
                        dM.d_sPreisArt = iTmg.PreisArt.ToString();
                        // PreisKV is passed as both the price and the on-site price, with an
                        // offset of 0. Data lines therefore never distinguish the two.
                        decimal dPreis = iTmg.PreisKV;
                        decimal dPreisVorOrt = iTmg.PreisKV;

                        dM.d_psPreisToPrint = d_parPrintBlock.PriceTypeToPrintNumSpec(ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine,
                                                                                      dPreis,
                                                                                      dPreisVorOrt,
                                                                                      0.0M,
                                                                                      inPriceType,
                                                                                      d_priceTypeConverter);



                        /// siehe MENGENBLOCK
                        decimal decBetragPrint = d_parPrintBlock.GetDecimalBetrag(ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine, iTmg);
                        // How the amount is formatted depends on both the Teilmenge's own price
                        // type and the effective Mengenart chosen above.
                        dM.d_psBetrag = d_parPrintBlock.BetragToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine,
                                                                                   decBetragPrint,
                                                                                   inPriceType,
                                                                                   effMeArt,
                                                                                   d_betragConverter);

                        /// siehe MENGENBLOCK
                        AddPrintASMZ(dM, iTmg, 0.0M);

                        /// siehe MENGENBLOCK
                        d_dataList.Add(dM);

                    } // Ende if IsFiltered
                } // Ende der Loop ueber alle MEGL-Teilmengen
            } // Ende ShowMEGLDataLines

            // Needs the option and a non-null Total. Within one call the total line is added after
            // all data lines, so it follows them in the list and in the table.
            if (d_parPrintBlock.ShowMEGLTotalLine && dPos.Total != null)
            {
                // Index -1 marks the total line, because it belongs to no single Teilmenge.
                DataMEGL dM = new DataMEGL(DataMEGL.Usage.eTotalLine, -1);

                /// siehe MENGENBLOCK
                string sAppliedMeART = "";

                // A price appears on the total line only when the parent reports one uniform
                // price. That single value is then passed as price, on-site price and offset
                // alike; otherwise the price spec is left as DataMEGL sets it.
                decimal? inUniformPrice = d_parPrintBlock.GetUniformDecimalPreisIf(ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine, dPos.Total);

                if (inUniformPrice != null)
                {
                    if (inUniformPrice != null)
                    {
                        char inPriceType = dPos.Total.PreisArt;

                        dM.d_psPreisToPrint = d_parPrintBlock.PriceTypeToPrintNumSpec(ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine,
                                                                                      inUniformPrice.Value,
                                                                                      inUniformPrice.Value,
                                                                                      inUniformPrice.Value,
                                                                                      inPriceType,
                                                                                      d_priceTypeConverter);
                    }
                }

                // When no total quantity is returned, the shared Mengenart of the filtered
                // Teilmengen is used, but only if MengenArtInfo accepts it per position. All A
                // gives A if accepted; a mix of A and B gives an empty string. When a quantity is
                // returned, sAppliedMeART stays empty.
                decimal? inUniformMenge = d_parPrintBlock.GetDecimalMenge(ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine, dPos.Total);
                if (inUniformMenge == null)
                {
                    string inMeART = GetUniformMeArtIf(dPos);
                    if (string.IsNullOrEmpty(inMeART) == false)
                    {
                        // The out value is not used; only the boolean result decides.
                        string sMeAOptionIgg;
                        if (MengenArtInfo.Is_Std_W_PerPosition(inMeART, out sMeAOptionIgg))
                        {
                            sAppliedMeART = inMeART;
                        }
                    }
                }

                /// siehe MENGENBLOCK
                dM.d_psTotalMenge = d_parPrintBlock.MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine, inUniformMenge, sAppliedMeART, d_mengeConverter);
                
                // The total line shows the same unit as the data lines of this position.
                dM.d_sMengenEinheit = sInputMengeneinheit;


                /// siehe MENGENBLOCK
                decimal decBetragPrint = d_parPrintBlock.GetDecimalBetrag(ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine, dPos.Total);
                // The character '0' is passed as the price type for the total amount. Data lines
                // pass their Teilmenge's own price type instead.
                dM.d_psTotalBetrag = d_parPrintBlock.BetragToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine,
                                                                               decBetragPrint,
                                                                               '0',
                                                                               sAppliedMeART,
                                                                               d_betragConverter);

                /// siehe MENGENBLOCK (Hinweis: Ausschnitzdruck wurde weitestgend erweitert)
                if (d_parPrintBlock.d_ausmassOpts.DoPrintEtappenTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.ePosition))
                {
                    // The total line gets stage sub-rows only when stage totals are wanted at
                    // position level. AddPrintASMZ then receives the position Total as its
                    // ITeilmenge.
                    AddPrintASMZ(dM, dPos.Total, 0.0M);
                }

                /// siehe MENGENBLOCK
                d_dataList.Add(dM);

            } // Ende ShowMEGLTotalLine
        }



        /// <summary>
        /// 2019_10_21, lokal-Funktion: Ergänzung für MEGL im trgDataL, PrintLine-Container
        /// </summary>
        /// <param name="dPos"></param>
        /// <returns></returns>
        private static string GetUniformMeArtIf(DevisPosition dPos)
        {
            // Collects the distinct Mengenart strings of the filtered Teilmengen and returns one
            // only when exactly one exists. Filtered A, A gives A; A, B gives an empty string; no
            // filtered entries also gives an empty string.
            string sUniformMeArt = "";
            HashSet<string> setAsStrUniqMeArt = new HashSet<string>();

            for (int ix = 0; ix < dPos.Teilmengen.CountTeilmengen; ix++)
            {
                ITeilmenge iTmg = dPos.Teilmengen.Liste[ix];
                if (iTmg.IsFiltered)
                {
                    // A HashSet keeps duplicates out, so the count equals the number of different
                    // Mengenarten.
                    setAsStrUniqMeArt.Add(iTmg.MengenArt.ToString());
                }
            }

            if (setAsStrUniqMeArt.Count == 1)
            {
                sUniformMeArt = setAsStrUniqMeArt.First();
            }
            return sUniformMeArt;
        }

        /// <summary>
        /// 2019_10_21, lokal-Funktion: Generiert die Datenreihen mit den etwaigen Subzeilen (Sonderfall Etappenausmasse) für print
        /// </summary>
        /// <param name="trgDataL"></param>
        private void AddPrintASMZ(DataMEGL trgDataL, ITeilmenge iTmg, decimal preisOFF)
        {
            /// siehe MENGENBLOCK: (Hinweis: Ausschnitzdruck wurde weitestgend erweitert)
            if (d_parPrintBlock.d_ausmassOpts.DoPrintAnyAusmasse())
            {
                // A data line whose Teilmenge has no Ausmasszeilen gets no sub-rows at all, not
                // even the Soll row. A total line goes on even when the count is zero.
                if (trgDataL.e_usage == DataMEGL.Usage.eDataLine && iTmg.Ausmass.CountAusmasszeilen == 0)
                {
                    return;
                }

                /// siehe MENGENBLOCK (Hinweis: Ausschnitzdruck wurde weitestgend erweitert)
                if (d_parPrintBlock.d_ausmassOpts.WantPrintSollAussmass)
                {
                    // The Soll row is added before any stage group. In the table it therefore sits
                    // directly below the extra rows of its parent line.
                    DataASMZ dA = new DataASMZ(DataASMZ.Usage.eSollVorausmass, iTmg.KeyMGL);
                    dA.ParentMEGL = trgDataL;

                    /// siehe MENGENBLOCK
                    decimal? decMengePrint = d_parPrintBlock.GetDecimalMenge(ConfiguredPrintBlock.PrintContext.eASMZDataSoll, iTmg);
                    // ASMZ quantities and amounts are formatted as Mengenart A, whatever the
                    // Mengenart of the Teilmenge.
                    dA.d_psMenge = d_parPrintBlock.MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eASMZDataSoll, decMengePrint, "A", d_mengeConverter);


                    /// siehe MENGENBLOCK
                    if (trgDataL.e_usage != DataMEGL.Usage.eTotalLine)
                    {
                        decimal dPreis = iTmg.PreisKV;
                        decimal dPreisVorOrt = iTmg.PreisKV;
                        dA.d_psPreisToPrint = d_parPrintBlock.PriceTypeToPrintNumSpec(ConfiguredPrintBlock.PrintContext.eASMZDataSoll,
                                                                                      dPreis,
                                                                                      dPreisVorOrt,
                                                                                      preisOFF,
                                                                                      iTmg.PreisArt,
                                                                                      d_priceTypeConverter);
                    }

                    /// siehe MENGENBLOCK
                    decimal decBetragPrint = d_parPrintBlock.GetDecimalBetrag(ConfiguredPrintBlock.PrintContext.eASMZDataSoll, iTmg);
                    dA.d_psBetrag = d_parPrintBlock.BetragToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eASMZDataSoll,
                                                                               decBetragPrint,
                                                                               iTmg.PreisArt,
                                                                               "A",
                                                                               d_betragConverter);

                    // Adds the Soll row to the parent's own sub-list, which AppendPrintAussmasse
                    // walks row by row.
                    trgDataL.d_asmzDataList.Add(dA);



                } // Ende WantPrintSollAussmass


                // Each list is filled once by SortAusmasseToEtapGroupe and then handed to the
                // matching group below.
                List<Ausmasszeile> azEtpGeplantList = new List<Ausmasszeile>();
                List<Ausmasszeile> azEtpBisherList = new List<Ausmasszeile>();
                List<Ausmasszeile> azEtpNeuList = new List<Ausmasszeile>();
                List<Ausmasszeile> azErrorList = new List<Ausmasszeile>();

                // After this call, each stage list holds only the Ausmasszeilen of this Teilmenge
                // whose stage has that status.
                SortAusmasseToEtapGroupe(iTmg, azEtpGeplantList, azEtpBisherList, azEtpNeuList, azErrorList);

                bool wantGeplant = false;
                bool wantBisecher = false;
                bool wantNeu = false;

                // Data lines ask whether any data of a group is printed; total lines ask only
                // whether the group total is printed. eNotSet and eKondLinkDetail set no flag, so
                // they get at most the Soll row.
                switch (trgDataL.e_usage)
                {
                    case DataMEGL.Usage.eDataLine:

                        if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eGeplant))
                        {
                            wantGeplant = true;
                        }
                        if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eBisher))
                        {
                            wantBisecher = true;
                        }
                        if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eNeu))
                        {
                            wantNeu = true;
                        }

                        break;


                    case DataMEGL.Usage.eTotalLine:

                        if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eGeplant))
                        {
                            wantGeplant = true;
                        }
                        if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eBisher))
                        {
                            wantBisecher = true;
                        }
                        if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eNeu))
                        {
                            wantNeu = true;
                        }
                        break;


                    case DataMEGL.Usage.eNotSet:

                        break;

                    case DataMEGL.Usage.eKondLinkDetail:

                        break;
                }

                // Groups are appended in a fixed order: geplant, bisher, neu. Each passes its
                // status so the group total row can be labelled: VonVornherein for eGeplant,
                // Bisher for eBisher, NichtErbracht for eNeu.
                if (wantGeplant == true)
                {
                    AddAusmassDataLines(Abrechnungsstatus.eStatus.VonVornherein,
                                        azEtpGeplantList,
                                        trgDataL,
                                        DataETAP.EtpStatusGroup.eGeplant,
                                        iTmg,
                                        "A",
                                        preisOFF);

                }

                // The bisher group follows the geplant rows. It only gets rows when its flag was
                // set for this kind of line.
                if (wantBisecher == true)
                {
                    AddAusmassDataLines(Abrechnungsstatus.eStatus.Bisher,
                                        azEtpBisherList,
                                        trgDataL,
                                        DataETAP.EtpStatusGroup.eBisher,
                                        iTmg,
                                        "A",
                                        preisOFF); 

                }


                // The neu group comes last, so its rows close the sub-list of this line.
                if (wantNeu == true)
                {
                    AddAusmassDataLines(Abrechnungsstatus.eStatus.NichtErbracht,
                                        azEtpNeuList,
                                        trgDataL,
                                        DataETAP.EtpStatusGroup.eNeu,
                                        iTmg,
                                        "A",
                                        preisOFF);
                }

                try
                {
                    if (azErrorList.Count != 0)
                    {
                        string sE = string.Format("Beim Drucken von Ausmasszeilen wurden {0} ungültige Ausmasszeilen " +
                            "gefunden!", azErrorList.Count);

                        throw new Exception(sE);
                    }
                }
                catch (Exception)
                {
                    // Fehler "unterdrücken": weitermachen mit Druck
                }



            } // Ende DoPrintAnyAusmasse
        } // Ende AddPrintASMZ


        /// <summary>
        /// 2019_10_21, lokal-Funktion: ASMZ-Info sortieren
        /// </summary>
        /// <param name="iTmg"></param>
        /// <param name="azEtpGeplantList"></param>
        /// <param name="azEtpBisherList"></param>
        /// <param name="azEtpNeuList"></param>
        /// <param name="azErrorList"></param>
        private void SortAusmasseToEtapGroupe(ITeilmenge iTmg,
                                              List<Ausmasszeile> azEtpGeplantList,
                                              List<Ausmasszeile> azEtpBisherList,
                                              List<Ausmasszeile> azEtpNeuList,
                                              List<Ausmasszeile> azErrorList)
        {
            // A null Teilmenge or a null stage list ends the method before any entry is sorted,
            // and the lists keep whatever they held.
            if (iTmg == null)
            {
                return;
            }

            if (azEtpGeplantList == null)
            {
                return;
            }

            if (azEtpBisherList == null)
            {
                return;
            }

            if (azEtpNeuList == null)
            {
                return;
            }

            // Each Ausmasszeile of the Teilmenge is routed by the status of its Etappe.
            foreach (Ausmasszeile aAz in iTmg.Ausmass.Liste)
            {
                bool doUsethis = aAz.IsFiltered;
                doUsethis = true;

                if (doUsethis == true)
                {
                    // Entries with no Teilmenge, or whose Teilmenge has another KeyMGL, go to
                    // azErrorList and are never printed. Matching entries whose status is outside
                    // the three groups, such as Keiner, are dropped.
                    if (aAz.Teilmenge != null && iTmg.KeyMGL == aAz.Teilmenge.KeyMGL)
                    {
                        // Matching entries need an Etappe with a Status, since both are read
                        // without a null check.
                        Abrechnungsstatus.eStatus azEtpGrpStatus = aAz.Etappe.Status.Status;

                        switch (azEtpGrpStatus)
                        {
                            case Abrechnungsstatus.eStatus.VonVornherein:
                                azEtpGeplantList.Add(aAz);
                                break;

                            case Abrechnungsstatus.eStatus.Bisher:
                                azEtpBisherList.Add(aAz);
                                break;

                            case Abrechnungsstatus.eStatus.NichtErbracht:
                                azEtpNeuList.Add(aAz);
                                break;

                            default:
                                // Ergänzung im Sinne einfacherere Quellcode-Wartung und CS-Steps-Korretktheit
                                break;
                        }
                    }
                    else
                    {
                        azErrorList.Add(aAz);
                    }
                }
            }
        }


        /// <summary>
        /// 2019_10_21, lokal-Funktion: ASMZ-Zeilen aufbauen (ASMZ Klasse enthält die Print-Rohdaten)
        /// </summary>
        /// <param name="eEtpGrpStatus"></param>
        /// <param name="azEtpList"></param>
        /// <param name="trgDataL"></param>
        /// <param name="eDataEtpGrp"></param>
        private void AddAusmassDataLines(Abrechnungsstatus.eStatus eEtpGrpStatus,
                                         List<Ausmasszeile> azEtpList,
                                         DataMEGL trgDataL,
                                         DataETAP.EtpStatusGroup eDataEtpGrp,
                                         ITeilmenge iTmg,
                                         string sAppliedMeART,
                                         decimal preisOFF)
        {
            // A null list or target returns before anything is added, not even a header or total
            // row.
            if (azEtpList == null)
            {
                return;
            }

            if (trgDataL == null)
            {
                return;
            }


            bool wantHeader = true;

            // Stage blocks under a total line never get a header. For data lines the header option
            // decides; any option value not listed leaves the header on.
            if (trgDataL.e_usage == DataMEGL.Usage.eTotalLine)
            {
                wantHeader = false;
            }
            else
            {
                switch (d_parPrintBlock.d_ausmassOpts.eOmitEtapGroupeHeader)
                {
                    case GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeHeaderE.OmitAlways:
                        wantHeader = false;
                        break;

                    case GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeHeaderE.OmitNever:
                        wantHeader = true;
                        break;

                    // Header only when all three groups print data. For example, with geplant and
                    // neu printing but bisher off, no header is added.
                    case GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeHeaderE.OmitIfPrintsOneGroup:

                        bool wanFullAz = d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eGeplant) &&
                                         d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eBisher) &&
                                         d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eNeu);
                        wantHeader = wanFullAz;
                        break;

                    // Header only when all three groups print data and at least one of them also
                    // prints details.
                    case GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeHeaderE.OmitIfPrintsOneGroupOrTotalsOnly:

                        bool iFlGrpPrints = (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eGeplant) &&
                                             d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eBisher) &&
                                             d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eNeu));

                        bool iFlHasDetails = ((d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eGeplant) &&
                                               d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeDetails(DataETAP.EtpStatusGroup.eGeplant)) ||
                                              (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eBisher) &&
                                               d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeDetails(DataETAP.EtpStatusGroup.eBisher)) ||
                                              (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eNeu) &&
                                               d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeDetails(DataETAP.EtpStatusGroup.eNeu)));

                        wantHeader = iFlGrpPrints && iFlHasDetails;
                        break;

                    // Header unless this group has exactly one entry. An empty group keeps its
                    // header, since 0 is not 1.
                    case GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeHeaderE.OmitIfPrintsSingleDataLine:

                        bool one = (azEtpList.Count == 1);
                        wantHeader = !one;
                        break;

                    // Header only when all three groups print and this group does not hold exactly
                    // one entry. With all three printing, 2 entries get a header and 1 entry does
                    // not; with any group off, no header.
                    case GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeHeaderE.OmitIfPrintsOneGroupOrSingleDataLine:

                        bool one2 = (azEtpList.Count == 1);

                        bool nPrints = !((d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eBisher) == true &&
                                          d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eNeu) == true &&
                                          d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupAnyData(DataETAP.EtpStatusGroup.eGeplant) == true));


                        wantHeader = !(nPrints || one2);
                        break;
                }

            }

            if (wantHeader == true)
            {
                // The header row carries only the group in its DataETAP, from which its label is
                // later built. It gets no ParentMEGL and no numbers.
                DataASMZ dA = new DataASMZ(DataASMZ.Usage.eEtpGroupHeaderLine, iTmg.KeyMGL);

                DataETAP dE = new DataETAP(DataETAP.Usage.ePartOfAsmzEtpGroupLine);
                dE.EtpStatusGrp = eDataEtpGrp;

                dA.EtapData = dE;

                trgDataL.d_asmzDataList.Add(dA);
            }


            // Detail rows are built only under data lines, and only when the options print details
            // for this group. Total lines get at most the group total row.
            switch (trgDataL.e_usage)
            {
                case DataMEGL.Usage.eDataLine:

                    if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeDetails(eDataEtpGrp) == true)
                    {
                        foreach (Ausmasszeile aZ in azEtpList)
                        {
                            // The key comes from the Ausmasszeile's own Teilmenge, which the
                            // sorting step has already matched to iTmg's key.
                            DataASMZ dA = new DataASMZ(DataASMZ.Usage.eDataLine, aZ.Teilmenge.KeyMGL);

                            dA.ParentMEGL = trgDataL;

                            dA.sZeilenNum = aZ.ZeileNr.ToString();

                            // With the mark option and a single entry, the description is prefixed
                            // so that the entry reads as the total: a description X becomes
                            // "(TOTAL=) X". The group total row below is then dropped.
                            if (d_parPrintBlock.d_ausmassOpts.eOmitEtpGroupeDetailTotalLine == GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeDetailTotalLineE.OmitIfPrintsSingleDataLineMarkDataLine &&
                                azEtpList.Count == 1)
                            {
                                dA.sDesc = String.Format("(TOTAL=) {0}", aZ.Beschreibung);
                            }
                            else
                            {
                                dA.sDesc = aZ.Beschreibung;
                            }

                            dA.sFormel = aZ.Formel;

                            // Detail quantity and amount come straight from the Ausmasszeile, not
                            // through GetDecimalMenge or GetDecimalBetrag as on Soll and group
                            // total rows. sAppliedMeART is A in every call shown.
                            dA.d_psMenge = d_parPrintBlock.MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eASMZDataEntryLine,
                                                                                     aZ.Menge,
                                                                                     sAppliedMeART,
                                                                                     d_mengeConverter);

                            // The price of a detail row is the PreisKV of its Teilmenge, so every
                            // detail of one Teilmenge shows the same price.
                            decimal dPreis = aZ.Teilmenge.PreisKV;
                            decimal dPreisVorOrt = aZ.Teilmenge.PreisKV;

                            dA.d_psPreisToPrint = d_parPrintBlock.PriceTypeToPrintNumSpec(ConfiguredPrintBlock.PrintContext.eASMZDataEntryLine,
                                                                                          dPreis,
                                                                                          dPreisVorOrt,
                                                                                          preisOFF,
                                                                                          aZ.Teilmenge.PreisArt,
                                                                                          d_priceTypeConverter);


                            dA.d_psBetrag = d_parPrintBlock.BetragToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eASMZDataEntryLine,
                                                                                       aZ.Betrag,
                                                                                       aZ.Teilmenge.PreisArt,
                                                                                       sAppliedMeART,
                                                                                       d_betragConverter);

                            DataETAP dE = new DataETAP(DataETAP.Usage.ePartOfAsmzDataLine);
                            dE.sEtapNum = aZ.Etappe.EtappeNr;
                            dE.sDesc = aZ.Etappe.Bezeichnung;


                            // The stage status is mapped again for each row. A status outside the
                            // three cases would leave EtpStatusGrp at its DataETAP default, but
                            // the sorting step only passes the three.
                            switch (aZ.Etappe.Status.Status)
                            {
                                case Abrechnungsstatus.eStatus.VonVornherein:
                                    dE.EtpStatusGrp = DataETAP.EtpStatusGroup.eGeplant;
                                    break;

                                case Abrechnungsstatus.eStatus.Bisher:
                                    dE.EtpStatusGrp = DataETAP.EtpStatusGroup.eBisher;
                                    break;

                                case Abrechnungsstatus.eStatus.NichtErbracht:
                                    dE.EtpStatusGrp = DataETAP.EtpStatusGroup.eNeu;
                                    break;
                            }

                            dA.EtapData = dE;

                            trgDataL.d_asmzDataList.Add(dA);
                        }
                    }

                    break;
            }


            // The total row is always built for total lines. For data lines it is skipped when the
            // group total is off, or when either single-entry option meets a one-entry group; &&
            // binds tighter than ||, so each option pairs with the count. With
            // OmitIfPrintsSingleDataLine, 3 entries keep the total and 1 drops it.
            bool doTotal = true;
            if (trgDataL.e_usage == DataMEGL.Usage.eDataLine)
            {
                if (d_parPrintBlock.d_ausmassOpts.DoPrintEtpGroupeTotal(eDataEtpGrp) == false ||
                    d_parPrintBlock.d_ausmassOpts.eOmitEtpGroupeDetailTotalLine == GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeDetailTotalLineE.OmitIfPrintsSingleDataLine && azEtpList.Count == 1 ||
                    d_parPrintBlock.d_ausmassOpts.eOmitEtpGroupeDetailTotalLine == GenDocUserPrintOptions.AusmassPrintOptions.OmitEtpGroupeDetailTotalLineE.OmitIfPrintsSingleDataLineMarkDataLine && azEtpList.Count == 1)
                {
                    doTotal = false;
                }
            }

            if (doTotal == true)
            {
                // The cast requires iTmg to be a Teilmenge at runtime. Any other ITeilmenge
                // implementation throws InvalidCastException here.
                DataASMZ dETm = BuildAusmassTotalData(eEtpGrpStatus, (Teilmenge)iTmg);
                trgDataL.d_asmzDataList.Add(dETm);
            }

        }



        /// <summary>
        /// 2019_10_21, lokal-Funktion: Spezifisches Handling für etwaige Zwischen/Enden-Summen beim ASMZ-Daten-Druck
        /// </summary>
        /// <param name="eStatus"></param>
        /// <param name="tm"></param>
        /// <returns></returns>
        private DataASMZ BuildAusmassTotalData(Abrechnungsstatus.eStatus eStatus, Teilmenge tm)
        {
            // Stays null for Keiner. For each of the three stage statuses it becomes a group total
            // row with an empty key, no price and the group's label.
            DataASMZ dETm = null;

            if (eStatus != Abrechnungsstatus.eStatus.Keiner)
            {
                // The DataETAP only carries the group and its label text, which
                // AppendPrintAussmasse joins with the total description.
                DataETAP dE = new DataETAP(DataETAP.Usage.ePartOfAsmzEtpGroupLine);

                /// siehe MENGENBLOCK
                ConfiguredPrintBlock.PrintContext inPrintContext = ConfiguredPrintBlock.PrintContext.eNotSet;
                
                // Each case fixes the row usage, the print context and the label together. These
                // three must stay paired, or AppendPrintAussmasse picks the wrong columns or
                // fonts.
                switch (eStatus)
                {
                    case Abrechnungsstatus.eStatus.VonVornherein:


                        dETm = new DataASMZ(DataASMZ.Usage.eEtpGroupTotalGeplantLine, "");
                        inPrintContext = ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalGeplant;
                        dE.EtpStatusGrp = DataETAP.EtpStatusGroup.eGeplant;
                        dE.sDesc = DataETAP.SLabelGeplant;

                        break;


                    case Abrechnungsstatus.eStatus.Bisher:

                        dETm = new DataASMZ(DataASMZ.Usage.eEtpGroupTotalBisherLine, "");
                        inPrintContext = ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalBisher;
                        dE.EtpStatusGrp = DataETAP.EtpStatusGroup.eBisher;
                        dE.sDesc = DataETAP.SLabelBisher;

                        break;


                    case Abrechnungsstatus.eStatus.NichtErbracht:

                        dETm = new DataASMZ(DataASMZ.Usage.eEtpGroupTotalNeuLine, "");
                        inPrintContext = ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalNeu;
                        dE.EtpStatusGrp = DataETAP.EtpStatusGroup.eNeu;
                        dE.sDesc = DataETAP.SLabelNeu;

                        break;
                }

                dETm.EtapData = dE;

                // The print context is the only input that differs between the three groups,
                // because tm is the same for all of them. Mengenart A is fixed again.
                decimal? decMengePrintEtpGrp = d_parPrintBlock.GetDecimalMenge(inPrintContext, tm);
                dETm.d_psMenge = d_parPrintBlock.MengeToPrintNumSpec_IfA18(inPrintContext,
                                                                           decMengePrintEtpGrp,
                                                                           "A",
                                                                           d_mengeConverter);


                // The amount uses the Teilmenge's own price type, with the same context as the
                // quantity above.
                decimal decBetragPrintEtpGrp = d_parPrintBlock.GetDecimalBetrag(inPrintContext, tm);
                dETm.d_psBetrag = d_parPrintBlock.BetragToPrintNumSpec_IfA18(inPrintContext,
                                                                             decBetragPrintEtpGrp,
                                                                             tm.PreisArt,
                                                                             "A",
                                                                             d_betragConverter);

            }

            return dETm;
        }










        #region Print

        /// <summary>
        /// 2019_10_20, cursor-action-level print-entry-point: der Doc-Print wird erstellt (Hinweis: 1. Sammel-Druck-Methode in der der eigtl. Druck-Dokument erstellt wird)
        /// </summary>
        /// <param name="lastSecBody"></param>
        /// <param name="aDoc"></param>
        /// <param name="aDocBld"></param>
        public void AppendPrint(Body lastSecBody, Document aDoc, DocumentBuilder aDocBld)
        {
            /// siehe MENGENBLOCK
            Paragraph pAbst;
            // Empty spacing paragraph placed above the table. Its height is 0.2 times the block
            // font size, so 10 pt gives 2 pt.
            pAbst = new Paragraph(aDoc);
            double dFS = d_parPrintBlock.d_fontSize;
            double dFsA = dFS * 0.2;
            ATools.FormatAsDistanceHolderEmptyParagraph(ref pAbst, dFsA, false);
            lastSecBody.ChildNodes.Add(pAbst);

            // Appends the table built by BuildDocElements, which must not be null here. Its cells
            // are filled afterwards through the same node.
            lastSecBody.ChildNodes.Add(d_tabMEGL);
            // The cursor starts at -1 so the first increment lands on row 0. Each list entry then
            // uses its main row, its extra rows and its ASMZ rows; an entry with row 2a, a VRG row
            // and two ASMZ rows uses rows 0 to 4, and the next entry starts at row 5.
            int iCurRow_MEGL = -1; // -1 ist bedeutend, d.h. Initialisierung



            for (int mItem = 0; mItem < d_dataList.Count; mItem++)
            {
                /// siehe MENGENBLOCK
                DataMEGL dM = d_dataList[mItem];

                if (mItem == 0)
                {
                    iCurRow_MEGL = -1;
                }

                iCurRow_MEGL++;


                /// siehe MENGENBLOCK
                Aspose.Words.Tables.CellCollection ccM1 = d_tabMEGL.Rows[iCurRow_MEGL].Cells;
                // The column count is read from the row itself, so the loop follows whether groups
                // 3 and 4 were built.
                int icMEGLcolsCount = ccM1.Count;
                int icNumColsModul = icMEGLcolsCount;


                /// siehe MENGENBLOCK
                int icMeglOff2 = DevisPosCellWs.DevisPosMengengliederungCellWs.d_icLine1OffsetGrp3;

                /// siehe MENGENBLOCK
                for (int iZ = 0; iZ < icNumColsModul; iZ++)
                {
                    PrintGenericTextSpec psGenText = null;
                    PrintNumberSpec psNumText = null;

                    // Left null for text cells. Only price and amount cells set it, and the MEGL
                    // font helper receives it.
                    System.Nullable<bool> isOmitSym = null;

                    // Replaced below for data and total lines. Any other usage keeps the data-line
                    // context with eNotSet, and its cells stay empty.
                    ConfiguredPrintBlock.PrintContext inPrintCtx = ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine;
                    ConfiguredPrintBlock.CellContext inCellCtx = ConfiguredPrintBlock.CellContext.eNotSet;


                    Aspose.Words.Tables.Cell c1;
                    c1 = ccM1[iZ];

                    /// siehe MENGENBLOCK
                    if (dM.e_usage == DataMEGL.Usage.eDataLine)
                    {
                        // KA, OGL and EA sit at fixed indexes. ART, MENGE, MEH, PREIS and BETRAG
                        // are offsets from icMeglOff2, the start of group 3.
                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine;
                        inCellCtx = ConfiguredPrintBlock.CellContext.eText;

                        if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icKA)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.sKA;
                        }

                        if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icOGL)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.sOGLPSL;
                        }

                        /// siehe MENGENBLOCK
                        if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icEA)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.sEG;
                        }

                        /// siehe MENGENBLOCK
                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icART)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.sMeART;
                        }


                        // Number cells get their own cell context, which the ASMZ font path uses.
                        // MEGL fonts only use isOmitSym.
                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icMENGE)
                        {
                            psNumText = dM.d_psMenge;
                            inCellCtx = ConfiguredPrintBlock.CellContext.eNumMenge;
                        }

                        /// siehe MENGENBLOCK
                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icMEH)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.d_sMengenEinheit;
                        }

                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icPREIS)
                        {
                            psNumText = dM.d_psPreisToPrint;

                            // isOmitSym becomes true when the price spec's main part is eUnknown.
                            // A null spec leaves it null.
                            if (dM.d_psPreisToPrint != null)
                            {
                                isOmitSym = dM.d_psPreisToPrint.d_eMainT == PrintNumberSpec.PrintTypeMainPart.eUnknown;
                            }

                            inCellCtx = ConfiguredPrintBlock.CellContext.eNumPreis;
                        }


                        /// siehe MENGENBLOCK
                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icBETRAG)
                        {
                            psNumText = dM.d_psBetrag;
                            if (dM.d_psBetrag != null)
                            {
                                isOmitSym = dM.d_psBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.eUnknown;
                            }

                            inCellCtx = ConfiguredPrintBlock.CellContext.eNumBetrag;
                        }
                    }


                    /// siehe MENGENBLOCK
                    if (dM.e_usage == DataMEGL.Usage.eTotalLine)
                    {
                        // Total lines reuse the KA column for the total label and print the total
                        // quantity and amount specs. Their price cell sets no isOmitSym, unlike
                        // data lines.
                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine;
                        inCellCtx = ConfiguredPrintBlock.CellContext.eText;

                        if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icKA)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.d_sTotalLabel;
                        }

                        /// siehe MENGENBLOCK
                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icART)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.sMeART;
                        }


                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icMENGE)
                        {
                            psNumText = dM.d_psTotalMenge;
                            inCellCtx = ConfiguredPrintBlock.CellContext.eNumMenge;
                        }


                        /// siehe MENGENBLOCK
                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icMEH)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dM.d_sMengenEinheit;
                        }


                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icPREIS)
                        {
                            psNumText = dM.d_psPreisToPrint;
                            inCellCtx = ConfiguredPrintBlock.CellContext.eNumPreis;
                        }


                        /// siehe MENGENBLOCK
                        if (iZ == icMeglOff2 + DevisPosCellWs.d_icBETRAG)
                        {
                            psNumText = dM.d_psTotalBetrag;
                            if (dM.d_psTotalBetrag != null)
                            {
                                isOmitSym = dM.d_psTotalBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.eUnknown;
                            }

                            inCellCtx = ConfiguredPrintBlock.CellContext.eNumBetrag;
                        }
                    }

                    // Every cell of the row is passed in, even those with nothing to print, so
                    // each one receives at least an empty paragraph.
                    AppendPrintCellContent(aDoc, c1, psGenText, psNumText, inPrintCtx, inCellCtx, ParagraphAlignment.Left, isOmitSym);

                } // Ende der Loop ueber die Zellen


                /// siehe MENGENBLOCK
                if (dM.HasGruppe02a() == true)
                {
                    // Extra rows follow the main row in a fixed order: 2a, 2b, VRG, MWSt. Each
                    // advances the cursor only when present, and BuildTableMEGL must have created
                    // its rows in the same order for the indexes to match.
                    iCurRow_MEGL = iCurRow_MEGL + 1;
                    AppendPrintGruppe2a(aDoc, iCurRow_MEGL, dM);
                }

                if (dM.HasGruppe02b() == true)
                {
                    iCurRow_MEGL = iCurRow_MEGL + 1;
                    AppendPrintGruppe2b(aDoc, iCurRow_MEGL, dM);
                }

                if (dM.HasVRG() == true)
                {
                    iCurRow_MEGL = iCurRow_MEGL + 1;
                    AppendPrintVRG(aDoc, iCurRow_MEGL, dM);
                }

                if (dM.HasMWStSatz() == true)
                {
                    iCurRow_MEGL = iCurRow_MEGL + 1;
                    AppendPrintMWStSatz(aDoc, iCurRow_MEGL, dM);
                }


                // Passed by ref so the cursor ends on the last ASMZ row. The next entry's
                // increment then lands on its own main row.
                AppendPrintAussmasse(aDoc, ref iCurRow_MEGL, dM);

            }



        }



        /// <summary>
        /// print das ASMZ, d.h. Etappenweise-Ausmasse
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="iCurRow"></param>
        /// <param name="curDataMEGL"></param>
        private void AppendPrintAussmasse(Document aDoc, ref int iCurRow, DataMEGL curDataMEGL)
        {
            // One table row per DataASMZ, in list order: Soll first, then each group's header,
            // details and total.
            for (int aznx = 0; aznx < curDataMEGL.d_asmzDataList.Count; aznx++)
            {
                DataASMZ dAz = curDataMEGL.d_asmzDataList[aznx];

                iCurRow = iCurRow + 1;

                // With -1 the cell loop would not run at all for a usage left out of the switch.
                int icASMZcolsCount = -1;

                /// siehe MENGENBLOCK
                ConfiguredPrintBlock.PrintContext inPrintCtx = ConfiguredPrintBlock.PrintContext.eNotSet;
                ConfiguredPrintBlock.CellContext inCellCtx = ConfiguredPrintBlock.CellContext.eText;

                // Index -1 never matches a column. A usage that leaves one unset prints no number
                // there: header rows show only the label, and group totals show no price.
                int jux_Menge = -1;
                int jux_Preis = -1;
                int jux_Betrag = -1;

                /// siehe MENGENBLOCK
                switch (dAz.e_usage)
                {
                    case DataASMZ.Usage.eSollVorausmass:

                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eASMZDataSoll;
                        // Soll, header and group total rows use the Type1 layout. Detail rows use
                        // the Data layout with its own column count and indexes.
                        icASMZcolsCount = AusmasszeilenType1CellWs.d_numCells;

                        jux_Menge = AusmasszeilenType1CellWs.d_icMENGE;
                        jux_Preis = AusmasszeilenType1CellWs.d_icPREIS;
                        jux_Betrag = AusmasszeilenType1CellWs.d_icBETRAG;
                        break;

                    case DataASMZ.Usage.eEtpGroupHeaderLine:

                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupHeader;
                        icASMZcolsCount = AusmasszeilenType1CellWs.d_numCells;
                        break;

                    case DataASMZ.Usage.eDataLine:

                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eASMZDataEntryLine;
                        icASMZcolsCount = AusmasszeilenDataCellWs.d_numCells;

                        jux_Menge = AusmasszeilenDataCellWs.d_icMENGE;
                        jux_Preis = AusmasszeilenDataCellWs.d_icPREIS;
                        jux_Betrag = AusmasszeilenDataCellWs.d_icBETRAG;
                        break;

                    case DataASMZ.Usage.eEtpGroupTotalGeplantLine:

                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalGeplant;
                        icASMZcolsCount = AusmasszeilenType1CellWs.d_numCells;

                        jux_Menge = AusmasszeilenType1CellWs.d_icMENGE;
                        jux_Betrag = AusmasszeilenType1CellWs.d_icBETRAG;
                        break;

                    case DataASMZ.Usage.eEtpGroupTotalBisherLine:

                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalBisher;
                        icASMZcolsCount = AusmasszeilenType1CellWs.d_numCells;

                        jux_Menge = AusmasszeilenType1CellWs.d_icMENGE;
                        jux_Betrag = AusmasszeilenType1CellWs.d_icBETRAG;
                        break;

                    case DataASMZ.Usage.eEtpGroupTotalNeuLine:

                        inPrintCtx = ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalNeu;
                        icASMZcolsCount = AusmasszeilenType1CellWs.d_numCells;

                        jux_Menge = AusmasszeilenType1CellWs.d_icMENGE;
                        jux_Betrag = AusmasszeilenType1CellWs.d_icBETRAG;
                        break;
                }

                // Reads the row at the shared cursor. It must exist, since BuildTableMEGL made one
                // row per DataASMZ.
                Aspose.Words.Tables.CellCollection ccM1 = d_tabMEGL.Rows[iCurRow].Cells;


                /// siehe MENGENBLOCK
                for (int iZ = 0; iZ < icASMZcolsCount; iZ++)
                {
                    PrintGenericTextSpec psGenText = null;
                    PrintNumberSpec psNumText = null;

                    Aspose.Words.Tables.Cell c1; ;
                    c1 = ccM1[iZ];

                    /// siehe MENGENBLOCK
                    if (dAz.e_usage == DataASMZ.Usage.eSollVorausmass)
                    {
                        if (iZ == AusmasszeilenType1CellWs.d_icLABEL)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = DataASMZ.SLabelSoll;
                        }
                    }

                    /// siehe MENGENBLOCK
                    if (dAz.e_usage == DataASMZ.Usage.eEtpGroupHeaderLine)
                    {
                        if (iZ == AusmasszeilenType1CellWs.d_icLABEL)
                        {
                            psGenText = new PrintGenericTextSpec();
                            // The label is built from sEtpLabel in lower case, so a label Neu
                            // prints as "Etappen neu:".
                            psGenText.d_sT = String.Format("Etappen {0}:", dAz.EtapData.sEtpLabel.ToLower());
                        }
                    }

                    /// siehe MENGENBLOCK
                    if (dAz.e_usage == DataASMZ.Usage.eDataLine)
                    {
                        if (iZ == AusmasszeilenDataCellWs.d_icETAPPE)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dAz.EtapData.sEtapNum;
                        }

                        if (iZ == AusmasszeilenDataCellWs.d_icZEILE)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dAz.sZeilenNum;
                        }

                        if (iZ == AusmasszeilenDataCellWs.d_icDESC)
                        {
                            psGenText = new PrintGenericTextSpec();
                            psGenText.d_sT = dAz.sDesc;
                        }

                        if (iZ == AusmasszeilenDataCellWs.d_icFORMEL)
                        {
                            psGenText = new PrintGenericTextSpec();
                            // The formula may span several lines, split on the block's configured
                            // formula break string. The extra lines are written in
                            // AppendPrintCellContent.
                            psGenText.SetAsMultiLineIf(dAz.sFormel,
                                                       d_parPrintBlock.d_sAusmassFormelLineBreak);
                        }
                    }

                    if (dAz.e_usage == DataASMZ.Usage.eEtpGroupTotalGeplantLine ||
                        dAz.e_usage == DataASMZ.Usage.eEtpGroupTotalBisherLine ||
                        dAz.e_usage == DataASMZ.Usage.eEtpGroupTotalNeuLine)
                    {
                        if (iZ == AusmasszeilenType1CellWs.d_icLABEL )
                        {
                            psGenText = new PrintGenericTextSpec();
                            // Joins the shared total description and the group label with two
                            // spaces.
                            psGenText.d_sT = String.Format("{0}  {1}", DataASMZ.STotalDesc, dAz.EtapData.sDesc);
                        }
                    }

                    // Number columns are checked after the text columns. If an index coincided,
                    // the number spec would take over the cell.
                    if (iZ == jux_Menge)
                    {
                        psNumText = dAz.d_psMenge;
                        inCellCtx = ConfiguredPrintBlock.CellContext.eNumMenge;
                    }

                    if (iZ == jux_Preis)
                    {
                        psNumText = dAz.d_psPreisToPrint;

                        inCellCtx = ConfiguredPrintBlock.CellContext.eNumPreis;
                    }

                    if (iZ == jux_Betrag)
                    {
                        psNumText = dAz.d_psBetrag;

                        inCellCtx = ConfiguredPrintBlock.CellContext.eNumBetrag;
                    }

                    // isOmitSym is always null for ASMZ cells, since only the MEGL font helper
                    // uses it.
                    AppendPrintCellContent(aDoc, c1, psGenText, psNumText, inPrintCtx, inCellCtx, ParagraphAlignment.Left, null);
                }
            }
        }



        /// <summary>
        /// 2019_10_21, lokal Methode für etwaige Anhangsinformationen (hier vom Spczustand2 im MEGL-1-CC-Hauptstrukt. plz check it)
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="iCurRow"></param>
        /// <param name="curData"></param>
        private void AppendPrintGruppe2a(Document aDoc, int iCurRow, DataMEGL curData)
        {
            // Writes only the TYP, VAR and PREISVB cells of the row reserved for group 2a. A cell
            // gets a paragraph only when its text is non-empty, so every other cell of this row
            // stays untouched.
            Aspose.Words.Tables.CellCollection ccHlper = d_tabMEGL.Rows[iCurRow].Cells;

            /// siehe MENGENBLOCK
            for (int iZ = 0; iZ < ccHlper.Count; iZ++)
            {
                PrintGenericTextSpec psGenText = null;

                if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icTYP_a)
                {
                    psGenText = new PrintGenericTextSpec();
                    psGenText.d_sT = curData.sErTYP;
                }

                if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icVAR_a)
                {
                    psGenText = new PrintGenericTextSpec();
                    psGenText.d_sT = curData.sVAR;
                }

                if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icPREISVB_a)
                {
                    psGenText = new PrintGenericTextSpec();
                    psGenText.d_sT = curData.sPreisVB;
                }

                if (psGenText != null && psGenText.IsNullOrEmpty() == false)
                {
                    Aspose.Words.Tables.Cell conCell = ccHlper[iZ];

                    Paragraph paragraph = new Paragraph(aDoc);
                    conCell.ChildNodes.Add(paragraph);

                    Aspose.Words.Run run1 = new Aspose.Words.Run(aDoc, psGenText.d_sT);

                    // Uses the MEGL font with false as the omit flag, as for an ordinary text
                    // cell.
                    d_parPrintBlock.ApplyFontNameAndSizeMEGL(run1, false);

                    paragraph.ChildNodes.Add(run1);
                }
            }
        }


        /// <summary>
        /// 2019_10_21, lokal Methode für etwaige Anhangsinformationen (hier vom Spczustand3 im MEGL-1-CC-Hauptstrukt. plz check it)
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="iCurRow"></param>
        /// <param name="curData"></param>
        private void AppendPrintGruppe2b(Document aDoc, int iCurRow, DataMEGL curData)
        {
            // Same pattern as row 2a, for the NGL and RGL cells of the row reserved for group 2b.
            Aspose.Words.Tables.CellCollection ccHlper = d_tabMEGL.Rows[iCurRow].Cells;

            /// siehe MENGENBLOCK
            for (int iZ = 0; iZ < ccHlper.Count; iZ++)
            {
                PrintGenericTextSpec psGenText = null;

                if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icNGL_b)
                {
                    psGenText = new PrintGenericTextSpec();
                    psGenText.d_sT = curData.sNGL;
                }

                if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icRGL_b)
                {
                    psGenText = new PrintGenericTextSpec();
                    psGenText.d_sT = curData.sRGL;
                }



                if (psGenText != null && psGenText.IsNullOrEmpty() == false)
                {
                    Aspose.Words.Tables.Cell conCell = ccHlper[iZ];

                    Paragraph paragraph = new Paragraph(aDoc);
                    conCell.ChildNodes.Add(paragraph);

                    Aspose.Words.Run run1 = new Aspose.Words.Run(aDoc, psGenText.d_sT);

                    d_parPrintBlock.ApplyFontNameAndSizeMEGL(run1, false);

                    paragraph.ChildNodes.Add(run1);
                }
            }
        }


        /// <summary>
        /// 2019_10_21, lokal Methode für etwaige Anhangsinformationen (hier vom Spczustand4 im MEGL-1-CC-Hauptstrukt. plz check it)
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="iCurRow"></param>
        /// <param name="curData"></param>
        private void AppendPrintVRG(Document aDoc, int iCurRow, DataMEGL curData)
        {
            Aspose.Words.Tables.CellCollection ccHlper = d_tabMEGL.Rows[iCurRow].Cells;

            /// siehe MENGENBLOCK
            for (int iZ = 0; iZ < ccHlper.Count; iZ++)
            {
                PrintGenericTextSpec psGenText = null;

                if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icVRG_c)
                {
                    psGenText = new PrintGenericTextSpec();
                    // The text always starts with the vRG label, so the cell is filled even when
                    // sVRG is null. A value V prints as "Vorgezogene Recyclinggebühr (vRG): V".
                    psGenText.d_sT = String.Format("{0}: {1}", d_sCrbVRGText, curData.sVRG);
                }

                if (psGenText != null && psGenText.IsNullOrEmpty() == false)
                {
                    Aspose.Words.Tables.Cell conCell = ccHlper[iZ];

                    Paragraph paragraph = new Paragraph(aDoc);
                    conCell.ChildNodes.Add(paragraph);

                    Aspose.Words.Run run1 = new Aspose.Words.Run(aDoc, psGenText.d_sT);

                    d_parPrintBlock.ApplyFontNameAndSizeMEGL(run1, false);

                    paragraph.ChildNodes.Add(run1);
                }
            }
        }


        /// <summary>
        /// 2019_10_21, lokal Methode für etwaige Anhangsinformationen (hier vom Spczustand5 im MEGL-1-CC-Hauptstrukt. plz check it)
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="iCurRow"></param>
        /// <param name="curData"></param>
        private void AppendPrintMWStSatz(Document aDoc, int iCurRow, DataMEGL curData)
        {
            Aspose.Words.Tables.CellCollection ccHlper = d_tabMEGL.Rows[iCurRow].Cells;

            /// siehe MENGENBLOCK
            for (int iZ = 0; iZ < ccHlper.Count; iZ++)
            {
                PrintGenericTextSpec psGenText = null;

                if (iZ == DevisPosCellWs.DevisPosMengengliederungCellWs.d_icMWST_d)
                {
                    psGenText = new PrintGenericTextSpec();

                    // Reading .Value needs the flag to be set. True prints the exemption text;
                    // false prints the reduced-rate text, so sMWST "2.5" gives "reduzierter
                    // Mehrwertsteuersatz in Höhe von: 2.5 %".
                    if (curData.MWStSatzIsZero.Value)
                    {
                        psGenText.d_sT = d_sCrbMWStSatzTextNull;
                    }
                    else
                    {
                        psGenText.d_sT = String.Format("{0}: {1} %", d_sCrbMWStSatzTextReduziert, curData.sMWST);
                    }
                }

                if (psGenText != null && psGenText.IsNullOrEmpty() == false)
                {
                    Aspose.Words.Tables.Cell conCell = ccHlper[iZ];

                    Paragraph paragraph = new Paragraph(aDoc);
                    conCell.ChildNodes.Add(paragraph);

                    Aspose.Words.Run run1 = new Aspose.Words.Run(aDoc, psGenText.d_sT);

                    d_parPrintBlock.ApplyFontNameAndSizeMEGL(run1, false);

                    paragraph.ChildNodes.Add(run1);
                }
            }
        }


        /// <summary>
        /// 2019_10_21, lokal Methode für etwaige Anhangsinformationen (hier vom Spczustand6 im MEGL-1-CC-Hauptstrukt. plz check it)
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="c1"></param>
        /// <param name="psGenText"></param>
        /// <param name="psNumText"></param>
        /// <param name="paraAli"></param>
        private void AppendPrintCellContent(Document aDoc, Aspose.Words.Tables.Cell c1, PrintGenericTextSpec psGenText, PrintNumberSpec psNumText, ConfiguredPrintBlock.PrintContext ePrintCtx, ConfiguredPrintBlock.CellContext eCellCtx, ParagraphAlignment paraAli, System.Nullable<bool> isOmitSym)
        {
            /// siehe MENGENBLOCK
            Paragraph paragraph = new Paragraph(aDoc);
            // Always adds one paragraph to the cell, even when nothing is printed. Every visited
            // cell thereby gets the alignment chosen below.
            c1.ChildNodes.Add(paragraph);

            // The listed ASMZ contexts get the paragraph-level break font; every other context
            // skips this step.
            switch (ePrintCtx)
            {
                case ConfiguredPrintBlock.PrintContext.eASMZDataEntryLine:

                case ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalBisher:

                case ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalNeu:

                case ConfiguredPrintBlock.PrintContext.eASMZDataSoll:

                case ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupHeader:

                    ConfiguredPrintBlock.ApplyBreakFontNameAndSizeASMZ(ePrintCtx, paragraph);

                    break;


                default:
                    // Ergänzung im Sinne einfacherere Quellcode-Wartung und CS-Steps-Korretktheit
                    break;
            }

            paragraph.ParagraphFormat.Alignment = paraAli;

            // Prints when the number spec has a set main type or the text is non-empty. When both
            // are present, the string from BuildSumString replaces the text; that helper also
            // receives the paragraph and cell.
            if (psNumText != null && psNumText.d_eMainT != PrintNumberSpec.PrintTypeMainPart.eNotSet ||
                psGenText != null && string.IsNullOrEmpty(psGenText.d_sT) == false)
            {
                /// siehe MENGENBLOCK
                string sMain = "";
                if (psGenText != null)
                {
                    sMain = psGenText.d_sT;
                }
                if (psNumText != null)
                {
                    sMain = d_parPrintBlock.BuildSumString(paragraph, c1, ePrintCtx, psNumText);
                }


                AddRun(aDoc, c1, paragraph, sMain, ePrintCtx, eCellCtx, isOmitSym);

                // A newline follows the main run, then each list entry, with a newline between
                // entries but not after the last. Three entries give: main, break, first, break,
                // second, break, third. A null entry adds no run but keeps its break.
                if (psGenText != null && psGenText.HasAddLines == true)
                {
                    ATools.AddRunNewLineChar(aDoc, paragraph);

                    int iCount = psGenText.d_sTList.Count;
                    int iMasterIx = iCount - 1;
                    int ix = -1;

                    foreach (String sT in psGenText.d_sTList)
                    {
                        ix++;

                        if (sT != null)
                        {
                            AddRun(aDoc, c1, paragraph, sT, ePrintCtx, eCellCtx, isOmitSym);
                        }

                        bool iDNL = (ix != iMasterIx);
                        if (iDNL == true)
                        {
                            ATools.AddRunNewLineChar(aDoc, paragraph);
                        }
                    }
                }
            }

        }



        /// <summary>
        /// 2019_10_21, lokal Methode die den run einer Zeile (merkt sich hierbei selbst das run-start-format inst. ") ddzuo und 2*zuordnet). Analog auch bei MengentextPrintBlockPart.cs
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="c1"></param>
        /// <param name="p1"></param>
        /// <param name="sT"></param>
        /// <param name="isOmitSym"></param>
        /// <returns></returns>
        private Aspose.Words.Run AddRun(Document aDoc, Aspose.Words.Tables.Cell c1, Paragraph p1, String sT, ConfiguredPrintBlock.PrintContext ePrintCtx, ConfiguredPrintBlock.CellContext eCellCtx, System.Nullable<bool> isOmitSym)
        {
            // Creates the run, styles it for the given contexts, appends it to the paragraph and
            // returns it to the caller.
            Aspose.Words.Run r1 = new Aspose.Words.Run(aDoc, sT);

            ApplyFont(ePrintCtx, eCellCtx, isOmitSym, r1);

            p1.ChildNodes.Add(r1);
            return r1;
        }



        /// <summary>
        /// 2019_10_21, lokal Methode Inserv: (Anw: Tn-ex) Das jeweilige Druck-Context und -Cell-Context dürfen nicht beide auf auseinander auf 'eNotSet' sein; sonst erfolgt hier kein Ansatz.
        /// </summary>
        /// <param name="ePrintCtx"></param>
        /// <param name="eCellCtx"></param>
        /// <param name="isOmitSym"></param>
        /// <param name="aInl"></param>
        private void ApplyFont(ConfiguredPrintBlock.PrintContext ePrintCtx, ConfiguredPrintBlock.CellContext eCellCtx, System.Nullable<bool> isOmitSym, Inline aInl)
        {
            // MEGL contexts use the MEGL helper with isOmitSym. The six ASMZ contexts use the ASMZ
            // helper with the cell context. Any other context, such as eNotSet, gets no font from
            // this method.
            if (ePrintCtx == ConfiguredPrintBlock.PrintContext.eMEGLDataEntryLine ||
                ePrintCtx == ConfiguredPrintBlock.PrintContext.eMEGLDataTotalLine)
            {
                d_parPrintBlock.ApplyFontNameAndSizeMEGL(aInl, isOmitSym);
            }

            if (ePrintCtx == ConfiguredPrintBlock.PrintContext.eASMZDataEntryLine ||
                ePrintCtx == ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalGeplant ||
                ePrintCtx == ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalBisher ||
                ePrintCtx == ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupTotalNeu ||
                ePrintCtx == ConfiguredPrintBlock.PrintContext.eASMZDataSoll ||
                ePrintCtx == ConfiguredPrintBlock.PrintContext.eASMZDataEtpGroupHeader)
            {
                d_parPrintBlock.ApplyFontNameAndSizeASMZ(aInl, ePrintCtx, eCellCtx);
            }
        }








        #endregion

    }
}
