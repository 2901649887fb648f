/*
 * Holds one address record together with the source it came from. The SPlz and SCity setters keep
 * the read-only SPlzAndCity value in sync, and ToString joins name, street and that value.
 */
namespace PRIDALOR
{
	public class SerialAdEntry
	{
		public enum DataSourceE
		{
			eNotSet,
			eOffertCompareMaster,
			eOffertCompareOffert,
			eOutlook,
			eCsvFile,
			eManualAdded
		}

		private DataSourceE d_eSrc;
		private string d_sName = "";
		private string d_sStreetAndNumber = "";
		private string d_sPlz = "";
		private string d_sCity = "";
		private string d_sPlzAndCity = "";
		private string d_sCountry = "";
		private string d_sTel = "";
		private string d_sEMail = "";

		public string SName { get { return d_sName; } set { d_sName = value; } }
		public string SStreetAndNumber { get { return d_sStreetAndNumber; } set { d_sStreetAndNumber = value; } }
		/// <summary>
		/// Each set recomputes SPlzAndCity from the current postal code and city.
		/// </summary>
		public string SPlz { get { return d_sPlz; } set { d_sPlz = value; CombinePlzAndCity(); } }
		public string SCity { get { return d_sCity; } set { d_sCity = value; CombinePlzAndCity(); } }
		public string SPlzAndCity { get { return d_sPlzAndCity; } }
		public string SCountry { get { return d_sCountry; } set { d_sCountry = value; } }
		public string STel { get { return d_sTel; } set { d_sTel = value; } }
		public string SEMail { get { return d_sEMail; } set { d_sEMail = value; } }
		public DataSourceE EDataSrc { get { return d_eSrc; } set { d_eSrc = value; } }

		public SerialAdEntry(DataSourceE eSrc, string sName, string sStrasseAndNummer, string sPlz, string sCity)
		{
			EDataSrc = eSrc;
			SName = sName;
			SStreetAndNumber = sStrasseAndNummer;
			// SPlz is set before SCity, so the combined value briefly lacks the city. It is
			// correct once SCity is set.
			SPlz = sPlz;
			SCity = sCity;
		}

		public SerialAdEntry(DataSourceE eSrc, string sName, string sStrasseAndNummer, string sPlz, string sCity
			, string sCountry, string sTel, string sEMail)
		{
			EDataSrc = eSrc;
			SName = sName;
			SStreetAndNumber = sStrasseAndNummer;
			SPlz = sPlz;
			SCity = sCity;
			SCountry = sCountry; STel = sTel; SEMail = sEMail;
		}

		/// <summary>
		/// For "12345" and "Berlin" the result is "12345 Berlin". A null or empty postal code gives
		/// just "Berlin" with no leading space.
		/// </summary>
		private void CombinePlzAndCity()
		{
			if(string.IsNullOrEmpty(d_sPlz)) {
				d_sPlzAndCity = string.Format("{0}", d_sCity);
			}
			else {
				d_sPlzAndCity = string.Format("{0} {1}", d_sPlz, d_sCity);
			}
		}

		/// <summary>
		/// For example, "A, Main St 1, 12345 Berlin". Country, phone and e-mail are not included.
		/// </summary>
		public override string ToString()
		{
			string s = string.Format("{0}, {1}, {2}"
				, SName, SStreetAndNumber, SPlzAndCity);

			return s;
		}
	}
}
