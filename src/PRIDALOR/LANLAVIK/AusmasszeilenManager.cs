/*
 * Keeps a registry of Ausmasszeile objects keyed by ZeileNr and of Etappe objects keyed by
 * EtappeNr, both taken from an NPKDevis or passed in directly. The methods that change things
 * reset Resultat and Fehlermeldung, check their input, and report failure through those two
 * properties instead of throwing, so callers must read Resultat after each call, where 0 means
 * success. The line methods update the owning Teilmenge's Ausmass before the central list, then
 * raise a change event that also goes to the devis. A lazily created CalcVM holds every line's
 * formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PRIDALOR.LANLAVIK;

using PRIDALORLib11;


namespace PRIDALOR.LANLAVIK
{
	public class AusmasszeilenManager
	{
		/// <summary>
		/// Event data for stage changes: the action taken and the stage concerned.
		/// </summary>
		public class EvArgEtappenChg : EventArgs
		{
			public enum EAction { eUndefined, eAdded, eRemoved, eUpdated };
			public EAction TheAct;
			public Etappe EtpObj;
			public EvArgEtappenChg( EAction eAct, Etappe etpObj ) { TheAct = eAct; EtpObj = etpObj; }
		}
		public event EventHandler<EvArgEtappenChg> EtappenChanged;
		protected virtual void OnEtappenChanged( EvArgEtappenChg e )
		{
			if (EtappenChanged != null) // ist wirklich ein gebindeter Handler vorhanden ?  (Liste der Subscribers != leer) )			{
				EtappenChanged(this, e);
			// The devis is told about every stage change after any subscribers, even when there
			// are none, unless the manager was built without a devis.
			if (d_dev != null)
				d_dev.OnEtappenChanged(this, e);
		}



		/// <summary>
		/// Shared with the devis in the runtime constructor, so changes here are seen there; keyed
		/// by EtappeNr.
		/// </summary>
		private EtappenListe EtappenListe = null;
		public class EvArgAusmasszeilenChg : EventArgs
		{
			public enum EAction{ eUndefined, eAdded, eRemovedOne, eRemovedMany, eUpdated };
			public EAction TheAct;
			public Ausmasszeile AsmZeileObj;
			public AusmasszeilenListe AsmZeilenListe;
			/// <summary>
			/// For eAdded, eUpdated and eRemovedOne the single line is set and the list is null;
			/// for eRemovedMany the line is null and the list holds the removed lines.
			/// </summary>
			public EvArgAusmasszeilenChg( EAction eAct, Ausmasszeile azObj, AusmasszeilenListe azListe ) { TheAct = eAct; AsmZeileObj = azObj; AsmZeilenListe = azListe; }
		}
		public event EventHandler<EvArgAusmasszeilenChg> AusmasszeilenChanged;
		protected virtual void OnAusmasszeilenChanged( EvArgAusmasszeilenChg e )
		{
			if (AusmasszeilenChanged != null)    // ist wirklich ein gebindeter Handler vorhanden ?  (Liste der Subscribers != leer) )			{
				AusmasszeilenChanged( this, e );
			if (d_dev != null)
				d_dev.OnAusmasszeilenChanged( this, e );
		}
		

		/// <summary>
		/// Keyed by ZeileNr and read by position through Values, Keys and IndexOfKey.
		/// </summary>
		private AusmasszeilenListe AusmasszeilenListe = null;
		//--/---

		private CalcVM d_calcVM = null;



		/// <summary>
		/// The first call builds and configures the engine and always fills it with formulas. Later
		/// calls refill it only when updateFormelPool is true, so formulas added or edited since
		/// then stay out until a call passes true.
		/// </summary>
		public CalcVM D5CalcVM(bool updateFormelPool)
		{
			if (d_calcVM == null)
			{
				d_calcVM = new CalcVM();
				d_calcVM.RndDigits = 3;
				d_calcVM.AddFunctionName("sin");
				d_calcVM.AddFunctionName("cos");
				d_calcVM.AddFunctionName("tan");
				d_calcVM.AddFunctionName("cotan");
				d_calcVM.AddFunctionName("fac");
				d_calcVM.AddFunctionName("ceil");
				d_calcVM.AddFunctionName("floor");
				d_calcVM.AddFunctionName("sqrt");
				d_calcVM.AddFunctionName("abs");
				// pi is registered with five decimals only, so results that use it carry that
				// precision.
				d_calcVM.AddConstant("pi", 3.14159);

				FillFormelPool();

			}
			else
			{
				if (updateFormelPool)
					FillFormelPool();
			}


			return d_calcVM;
		}


		/// <summary>
		/// Status code of the last changing call: 0 on success, otherwise a code whose meaning is
		/// specific to each method.
		/// </summary>
		private int _Resultat;
		public int Resultat { get => _Resultat; set => _Resultat = value; }

		private string _Fehlermeldung;
		public string Fehlermeldung { get => _Fehlermeldung; set => _Fehlermeldung = value; }




		//--------------------------------------------

		private NPKDevis d_dev = null;
		// dev darf auch null sein und mit ctor2 aufgerufen werden, wenn Unit-Test dies benötigt !
		public AusmasszeilenManager(NPKDevis dev)	// normaler ctor zur Laufzeit
		{
			// This constructor needs a non-null dev because it reads both lists from it; only the
			// lists themselves are checked for null.
			d_dev = dev;
			this.EtappenListe = dev.EtappenListe;
			this.AusmasszeilenListe = dev.AusmasszeilenListe;
			if (this.EtappenListe == null)
				throw new ArgumentNullException("EtappenListe");
			if (this.AusmasszeilenListe == null)
				throw new ArgumentNullException("AusmasszeilenListe");
		}
		/// <summary>
		/// The lists are used as given, with no null checks.
		/// </summary>
		public AusmasszeilenManager(NPKDevis dev, EtappenListe etappenliste, AusmasszeilenListe ausmasszeilenliste )
		{    // Ctor für unit test
			d_dev = dev;
			this.EtappenListe = etappenliste;
			this.AusmasszeilenListe = ausmasszeilenliste;
		}



		public long GetNextZeileNr()
		{
			return this.AusmasszeilenListe.GetNextZeileNr();
		}

		public bool IsFreeZeileNr(long zeilenr)
		{
			return this.AusmasszeilenListe.IsFreeZeileNr(zeilenr);
		}




		/// <summary>
		/// Codes: 1 means the number is taken, 2 means no stage or an unregistered stage, 3 means
		/// no Teilmenge, and 4 means the Ausmass refused, with its message. The central list and
		/// the event are reached only after the Ausmass has accepted the line.
		/// </summary>
		public void AddAusmasszeile(Ausmasszeile az )
		{
			Resultat = 0;
			Fehlermeldung = "";
			int lgl = 0;
			string err = "";

			// Rejecting a duplicate number first means a line is never added to an Ausmass when
			// the central list cannot take it.
			if (this.AusmasszeilenListe.ContainsKey(az.ZeileNr))
			{
				Fehlermeldung = "Die Nummer der Ausmasszeile ist bereits belegt (duplicate key)";
				Resultat = 1;
				return;
			}
			// assert check the Teilmenge of the Ausmasszeile (to set the RechenresultatM)
			if (az.Etappe == null)
			{
				Fehlermeldung = "Die Ausmasszeile ist keiner Etappe zugeordnet";
				Resultat = 2;
				return;
			}
			// Stage membership is tested by EtappeNr, not by object identity.
			if (!this.EtappenListe.ContainsKey(az.Etappe.EtappeNr))
			{
				Fehlermeldung = "Die Ausmasszeile ist nicht einer gültigen Etappe zugeordnet";
				Resultat = 2;
				return;
			}
			if (az.Teilmenge == null)
			{
				Fehlermeldung = "Die Ausmasszeile ist keiner Teilmenge zugeordnet";
				Resultat = 3;
				return;
			}
			// assert enough to call AddAusmasszeile(...)
			if ( ! az.Teilmenge.Ausmass.AddAusmasszeile(az, az.Teilmenge, out lgl, out err))
			{
				Fehlermeldung = err;
				Resultat = 4;
				return;
			}

			this.AusmasszeilenListe.Add(az.ZeileNr, az);
			OnAusmasszeilenChanged(new EvArgAusmasszeilenChg(EvArgAusmasszeilenChg.EAction.eAdded, az, null));
		}




		/// <summary>
		/// The checks apply to the line's current stage and Teilmenge. The new eta and tm are taken
		/// as given. ZeileNr is never changed, so the central list's key stays valid.
		/// </summary>
		public void ModifyAusmasszeile(Ausmasszeile az, Etappe eta, Teilmenge tm, string beschreibung, string formel, decimal menge )
		{
			Resultat = 0;
			Fehlermeldung = "";
			int lgl = 0;
			string err = "";

			if ( ! this.AusmasszeilenListe.ContainsKey(az.ZeileNr))
			{
				Fehlermeldung = "Die Nummer der Ausmasszeile ist ungültig";
				Resultat = 1;
				return;
			}
			// assert check the Teilmenge of the Ausmasszeile (to set the RechenresultatM)
			if (az.Etappe == null)
			{
				Fehlermeldung = "Die Ausmasszeile ist keiner Etappe zugeordnet";
				Resultat = 2;
				return;
			}
			if (!this.EtappenListe.ContainsKey(az.Etappe.EtappeNr))
			{
				Fehlermeldung = "Die Ausmasszeile ist nicht einer gültigen Etappe zugeordnet";
				Resultat = 2;
				return;
			}
			if (az.Teilmenge == null)
			{
				Fehlermeldung = "Die Ausmasszeile ist keiner Teilmenge zugeordnet";
				Resultat = 3;
				return;
			}
			// Compared by reference: the line moves only when tm is a different Teilmenge object.
			// It is removed from the old Ausmass first, then added to the new one.
			if (az.Teilmenge != tm)
			{   // need to move Ausmasszeile to the other Ausmass
				if (!az.Teilmenge.Ausmass.RemoveAusmasszeile(az, az.Teilmenge, out lgl, out err))
				{
					Fehlermeldung = err;
					Resultat = 4;
					return;
				}
				if (!tm.Ausmass.AddAusmasszeile(az, tm, out lgl, out err))
				{
					Fehlermeldung = err;
					Resultat = 4;
					return;
				}
			}

			// These fields are set only after any move has succeeded. A changed Formel does not
			// reach the CalcVM until D5CalcVM(true) is called.
			az.Etappe = eta;
			az.Beschreibung = beschreibung;
			az.Formel = formel;
			az.Menge = menge;
			OnAusmasszeilenChanged(new EvArgAusmasszeilenChg(EvArgAusmasszeilenChg.EAction.eUpdated, az, null));
		}



		/// <summary>
		/// Codes: 1 means not in the central list, 3 means no Teilmenge, 2 means the Ausmass
		/// reports that the line is not on this Teilmenge, and 4 means any other Ausmass failure.
		/// </summary>
		public void RemoveAusmasszeile(Ausmasszeile az)
		{
			Resultat = 0;
			Fehlermeldung = "";
			int lgl = 0;
			string err = "";

			if ( ! this.AusmasszeilenListe.ContainsKey(az.ZeileNr) )
			{
				Fehlermeldung = "Die Ausmasszeile ist bereits gelöscht (key not found)";
				Resultat = 1;
				return;
			}
			// assert check the Teilmenge of the Ausmasszeile (to set the RechenresultatM)
			if (az.Teilmenge == null)
			{
				Fehlermeldung = "Die Ausmasszeile ist keiner Teilmenge zugeordnet";
				Resultat = 3;
				return;
			}

			// assert enough to call RemoveAusmasszeile(...)
			if (!az.Teilmenge.Ausmass.RemoveAusmasszeile(az, az.Teilmenge, out lgl, out err))
			{
				// lgl 1 from the Ausmass is mapped to code 2 with a fixed message; any other
				// failure passes the Ausmass message through.
				if (lgl == 1)
				{
					Fehlermeldung = "Die Ausmasszeile ist auf dieser Teilmenge nicht vorhanden";
					Resultat = 2;
				}
				else
				{
					Fehlermeldung = err;
					Resultat = 4;
				}
				return;
			}

			this.AusmasszeilenListe.Remove(az.ZeileNr);
			OnAusmasszeilenChanged(new EvArgAusmasszeilenChg(EvArgAusmasszeilenChg.EAction.eRemovedOne, az, null));
		}



		/// <summary>
		/// An empty list returns at once with Resultat 0 and raises no event. On failure, the
		/// Ausmass's own lgl becomes Resultat unchanged, and the central list is left alone.
		/// </summary>
		public void RemoveAusmasszeilen(AusmasszeilenListe liste, Teilmenge tm)
		{
			Resultat = 0;
			Fehlermeldung = "";
			int lgl = 0;
			string err = "";

			if (liste.Count == 0)
				return;  // nothing to do
		 // try to remove all contained et liste
			if ( !tm.Ausmass.RemoveAusmasszeilen(liste, tm, out lgl, out err))
			{
				Fehlermeldung = err;
				Resultat = lgl;
				return;
			}
				  
			// so can remove from my ausmasszeilenListe
			for (int i = 0; i < liste.Count; i++)
			{
				// Loops over the given list, not the central one, so removing from the central
				// list does not shift the loop index.
				this.AusmasszeilenListe.Remove(liste.Values[i].ZeileNr);
			}

			OnAusmasszeilenChanged(new EvArgAusmasszeilenChg(EvArgAusmasszeilenChg.EAction.eRemovedMany, null, liste));
		}


		/// <summary>
		/// Collects the lines from the Teilmenge's own Ausmass, then runs the bulk removal, so all
		/// of its lines go in one call with one event.
		/// </summary>
		public void RemoveAusmasszeilen(Teilmenge tm)
		{
			AusmasszeilenListe azListe = GetAusmasszeilenZu(tm);
			RemoveAusmasszeilen(azListe, tm);
		}



		/// <summary>
		/// IndexOfKey returns a negative value for an unknown number, which becomes null here
		/// instead of an exception.
		/// </summary>
		public Ausmasszeile GetAusmasszeile(long zeilenr)
		{
			int lgl = this.AusmasszeilenListe.IndexOfKey(zeilenr);
			if (lgl < 0)
				return null;
			return this.AusmasszeilenListe.Values[lgl];
		}


		/// <summary>
		/// Scans the central list and matches the stage by reference. The result is a new list, but
		/// it holds the same line objects.
		/// </summary>
		public AusmasszeilenListe GetAusmasszeilenZu( Etappe etappe )
		{
			AusmasszeilenListe azResult = new AusmasszeilenListe();
			Ausmasszeile az;

			for (int i = 0; i < this.AusmasszeilenListe.Count; i++)
			{
				az = this.AusmasszeilenListe.Values[i];
				if (az.Etappe == etappe)
				{
					azResult.Add(az.ZeileNr, az);
				}
			}
			return azResult;
		}


		/// <summary>
		/// Reads the Teilmenge's Ausmass, not the central list, so it returns what the Teilmenge
		/// actually holds. A Teilmenge without lines gives an empty list.
		/// </summary>
		public AusmasszeilenListe GetAusmasszeilenZu(Teilmenge tm)
		{
			AusmasszeilenListe azResult = new AusmasszeilenListe();
			Ausmasszeile az;

			if (tm.HasAusmasszeilen)
			{
				for (int i = 0; i < tm.Ausmass.CountAusmasszeilen; i++)
				{
					az = tm.Ausmass.GetAusmasszeile(i);
					azResult.Add(az.ZeileNr, az);
				}
			}
			return azResult;
		}


		public AusmasszeilenListe GetAusmasszeilenZu(Teilmengen tmListe)
		{
			AusmasszeilenListe azResult = new AusmasszeilenListe();

			Teilmenge tm; 
			Ausmasszeile az;

			for (int i = 0; i < tmListe.CountTeilmengen; i++)
			{
				tm = tmListe.GetTeilmenge(i) as Teilmenge;
				if (tm.HasAusmasszeilen)
				{
					for (int j = 0; j < tm.Ausmass.CountAusmasszeilen; j++)
					{
						az = tm.Ausmass.GetAusmasszeile(j);
						azResult.Add(az.ZeileNr, az);
					}
				}
			}

			return azResult;
		}


		/// <summary>
		/// Compares only the sets of line numbers, not line contents. Example: {1,2,3} against
		/// {1,2,4} has equal counts, but removing 3 from the second list fails, so the result is
		/// false. Removing each match from azListe1 means the lists are equal only if it ends up
		/// empty.
		/// </summary>
		public bool CompareAusmasszeilen(Teilmengen tm0, Teilmengen tm1)
		{
		// 1. get sorted list ( Zeilennr ) for each Teimenge
			AusmasszeilenListe azListe0 = GetAusmasszeilenZu(tm0);  // sorted list
			AusmasszeilenListe azListe1 = GetAusmasszeilenZu(tm1);
			if (azListe0.Count != azListe1.Count)
				return false;
		// 2. remove equal ones
			Ausmasszeile az;
			for ( int i = 0; i < azListe0.Count; i++)
			{
				az = azListe0.Values[i];
				if (!azListe1.Remove(az.ZeileNr))
					return false;
			}
		// 3. check if empty
			if (azListe1.Count > 0)
				return false;		// not empty
			return true;
		}
		 

		/// <summary>
		/// Sets each line's Teilmenge back-reference to the Teilmenge whose Ausmass holds it, and
		/// writes only where the reference differs.
		/// </summary>
		public void LinkAusmasszeilenZu(Teilmenge tm)
		{
			if (tm.HasAusmasszeilen)
			{
				Ausmasszeile az;
				for (int i = 0; i < tm.Ausmass.CountAusmasszeilen; i++)
				{
					az = tm.Ausmass.GetAusmasszeile(i);
					if (az.Teilmenge != tm)
					{
						az.Teilmenge = tm; // 'link'
					}
				}
			}
		}
		/// <summary>
		/// Same linking as for a single Teilmenge, applied to every entry of the list.
		/// </summary>
		public void LinkAusmasszeilenZu(Teilmengen tmListe )
		{
			Teilmenge tm; 
			Ausmasszeile az;

			for (int i = 0; i < tmListe.CountTeilmengen; i++)
			{
				tm = tmListe.GetTeilmenge(i) as Teilmenge;
				if (tm.HasAusmasszeilen)
				{
					for (int j = 0; j < tm.Ausmass.CountAusmasszeilen; j++)
					{
						az = tm.Ausmass.GetAusmasszeile(j);
						if (az.Teilmenge != tm)
						{
							az.Teilmenge = tm; // 'link'
						}
					}
				}
			}
		}

		/// <summary>
		/// Sums the line counts of the position's Teilmengen. A null position, null Teilmengen or
		/// no Teilmengen gives 0.
		/// </summary>
		public long GetAusmasszeilenCount(DevisPosition d5Pos )
		{
			// returns number of Ausmasszeilen in Pos
			long cnt = 0;
			//   sum over all Teilmengen of the Position
			if (d5Pos != null && d5Pos.Teilmengen != null && d5Pos.Teilmengen.CountTeilmengen >=1 )
			{
				foreach(Teilmenge tm in d5Pos.Teilmengen.Liste)
				{
					if (tm.HasAusmasszeilen)
						cnt += tm.Ausmass.CountAusmasszeilen;
				}
			}
			return cnt;
		}







		//<<----------------------->> Etappen
		public bool IsFreeEtappeNr(string etappenr)
		{
			return this.EtappenListe.IsFreeEtappeNr(etappenr);
		}



		/// <summary>
		/// Codes: 1 means the number is taken, and 4 carries the message of an exception from
		/// adding or subscribing. The handler attached to the stage's PropertyChanged passes later
		/// edits of the stage's properties on to the devis, so d_dev must be set here.
		/// </summary>
		public void AddEtappe(Etappe etappe)
		{
			Resultat = 0;
			Fehlermeldung = "";

			if (!this.EtappenListe.IsFreeEtappeNr(etappe.EtappeNr))
			{
				Fehlermeldung = "Diese Etappennummer ist bereits belegt";
				Resultat = 1;
				return;
			}
			try
			{
				this.EtappenListe.Add(etappe.EtappeNr, etappe);
				OnEtappenChanged(new EvArgEtappenChg(EvArgEtappenChg.EAction.eAdded, etappe));

				etappe.PropertyChanged += d_dev.Etappe_PropertyChanged;	// cool ! Etappe-Eigenschaft (sichine+...) geändert bewirkt update Devis ! im Devis Treeview
			}
			catch (Exception exc)
			{
				Fehlermeldung = exc.Message;
				Resultat = 4;
				return;
			}
		}



		/// <summary>
		/// A stage is renumbered only when the number differs. The free-number check (code 1) comes
		/// before ModifyEtappeNr rekeys the list (code 4). Name, date and status are set only after
		/// both checks pass.
		/// </summary>
		public void ModifyEtappe(Etappe etappe, string etappenr, string bezeichnung, DateTime datum, Abrechnungsstatus status)
		{
			Resultat = 0;
			Fehlermeldung = "";

			if ( etappenr != etappe.EtappeNr && !this.EtappenListe.IsFreeEtappeNr(etappenr))
			{
				Fehlermeldung = "Diese Etappennummer ist bereits belegt";
				Resultat = 1;
				return;
			}
			if (etappenr != etappe.EtappeNr && !this.EtappenListe.ModifyEtappeNr(etappe, etappenr))
			{
				Fehlermeldung = "Diese Etappe ist nicht vorhanden oder bereits umnummeriert worden";
				Resultat = 4;
				return;
			}
			etappe.Bezeichnung = bezeichnung;
			etappe.Datum = datum;
			etappe.Status = status;
			OnEtappenChanged( new EvArgEtappenChg(EvArgEtappenChg.EAction.eUpdated, etappe));
		}

		/// <summary>
		/// With mitAusmasszeilen, every line of the stage is removed from its Teilmenge and from
		/// the central list before the stage itself. Without it, a stage that still has lines is
		/// refused with code 2. Position updates and calculation are suspended for the whole step
		/// and resumed in finally, on early returns too. A failure on one line (code 3) leaves the
		/// lines removed before it removed and keeps the stage.
		/// </summary>
		public void RemoveEtappe(Etappe etappe, bool mitAusmasszeilen)
		{
			Resultat = 0;
			Fehlermeldung = "";

			if (!this.EtappenListe.ContainsKey(etappe.EtappeNr))
			{
				Fehlermeldung = "Diese Etappe wurde bereits gelöscht";
				Resultat = 1;
				return;
			}
			// Collected before any removal, so deleting from the central list inside the loop does
			// not disturb the iteration.
			AusmasszeilenListe liste = GetAusmasszeilenZu(etappe);
			d_dev.Positionen.SuspendUpdateCollection();
			d_dev.SuspendCalculation();
			try
			{
				if (mitAusmasszeilen)
				{
					Teilmenge tm;
					Ausmasszeile az;
					int lgl = 0;
					string err = "";

					for (int i = 0; i < liste.Count; i++)
					{
						az = liste.Values[i];
						tm = az.Teilmenge;
						// The Boolean result is ignored; lgl alone decides whether the step
						// failed.
						tm.Ausmass.RemoveAusmasszeile(az, tm, out lgl, out err);
						if (lgl != 0)
						{
							Fehlermeldung = err;
							Resultat = 3;
							return;
						}
						// Keys[i] is the same number as az.ZeileNr, because the collected list is
						// keyed by ZeileNr.
						this.AusmasszeilenListe.Remove(liste.Keys[i]);
					}
				}
				else
				{
					if (liste.Count != 0)
					{
						Fehlermeldung = "Die Etappe kann nicht gelöscht werden, da sie noch Ausmasszeilen enthält";
						Resultat = 2;
						return;
					}
				}
			}
			catch (Exception exc)
			{
				Fehlermeldung = exc.Message;
				Resultat = 4;
				return;
			}
			finally
			{
				d_dev.Positionen.ResumeUpdateCollection();
				d_dev.ResumeCalculation();
			}
			this.EtappenListe.Remove(etappe.EtappeNr);
			OnEtappenChanged(new EvArgEtappenChg(EvArgEtappenChg.EAction.eRemoved, etappe));
		}




		/// <summary>
		/// Returns null for an unknown number instead of throwing.
		/// </summary>
		public Etappe GetEtappe(string etappenr)
		{
			int lgl = this.EtappenListe.IndexOfKey(etappenr);
			if (lgl < 0)
				return null;
			return this.EtappenListe.Values[lgl];
		}



		//<<----------------------->> Unit Test
		public void Testcode1(NPKDevis dev) // obsolet 2017-05-24
		{
			// Builds a second manager on dev and adds stage "01". If the number is taken (code 1),
			// it removes the existing stage with its lines and adds again. It then adds ten lines
			// to the first Teilmenge of the position found after position 0. With MitAusmassZeilen
			// false, the removal at the end is skipped.
			bool MitAusmassZeilen = false;

			AusmasszeilenManager mgr = new AusmasszeilenManager(dev);
			Etappe eta = new Etappe("01");
			eta.Status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.nochNichtAbgerechnet);
			eta.Bezeichnung = "Testetappe 01";
			eta.Datum = DateTime.Today;
			mgr.AddEtappe(eta);
			if (mgr.Resultat != 0)
			{
				if (mgr.Resultat == 1)
				{     // schon vorhanden, remove it 
					Etappe eta1 = GetEtappe(eta.EtappeNr);
					mgr.RemoveEtappe(eta1, true);
					if (mgr.Resultat != 0)
					{
						return;  // can not remove
					}
					mgr.AddEtappe(eta);
					if (mgr.Resultat != 0)
					{
						return;  // can't add second
					}
				}
				else
					return;// can't add

			}

			DevisPosition dp = dev.Positionen.GetPosition(0);
			dp = dev.Positionen.GetNextPosition(dp, ePosLevel.Position, 1, false);  //skip TPs
			if (dp == null)
				return;
			Teilmenge tm = dp.Teilmengen.GetTeilmenge(0) as Teilmenge;
			if (tm == null)
				return;


			for (int i = 0; i < 10; i++)
			{
				Ausmasszeile az = new Ausmasszeile(mgr.GetNextZeileNr());
				az.Teilmenge = tm;
				az.Etappe = eta;
				az.Beschreibung = "Dies ist die Ausmasszeile " + az.ZeileNr.ToString();
				// The formula embeds the line number: for ZeileNr 7 it reads "3.5* 4.3 *7".
				az.Formel = "3.5* 4.3 *" + az.ZeileNr.ToString();
				mgr.AddAusmasszeile(az);
				if (mgr.Resultat != 0)
				{
					return;
				}
			}
			if (MitAusmassZeilen)
			{
				mgr.RemoveAusmasszeilen(tm);
				if (mgr.Resultat != 0)
				{
					return;
				}
			}
		}





		//--------------------------------------------------------------


		private void FillFormelPool()
		{
			// Rebuilds the pool from scratch in central-list order, passing the same clear and
			// check flags for every formula. It relies on d_calcVM already existing and is reached
			// only from D5CalcVM.
			d_calcVM.RemoveAllFormula();

			bool clear = true;
			bool check = true;

			foreach (KeyValuePair<long, Ausmasszeile> p in this.AusmasszeilenListe)
			{
				Ausmasszeile az = p.Value;
				string s = az.Formel;
				d_calcVM.AddFormula(s, clear, check);
			}
		}



	}
}
