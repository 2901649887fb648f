using PRIDALOR;
//<<----------> Extend RM5_CH_ /DevExtend5.cs


namespace PRIDALOR.LANLAVIK
{
	/// <summary>
	/// Values run from 0 to 3, and the comments pair each one with that index in
	/// eSortierkriteriumStr, so keep the order.
	/// </summary>
	public enum eSortierkriterium : int
	{
		keine,      // Reihenfolge (OZ) aus der Leistungsposition		eSortierkriteriumStr[0]	
		individuell,		// entsprechend Ang			eSortierkriteriumStr[1]
		nachRang,		// wie beim Basis			eSortierkriteriumStr[2]
		nachKVundRang	// zuerst KVs, dann auf die gleiche OZnN wie der Basis
	}

	/// <summary>
	/// Also starts at 0 and is paired by index with eBasiskriteriumStr.
	/// </summary>
	public enum eBasiskriterium : int
	{
		individuell,			// entsprechend Ang			eBasiskriteriumStr[0]
		KV,						// Kostenvoranschlag						eBasiskriteriumStr[1]
		billigste,				// 												eBasiskriteriumStr[2]
		teuerste				// 												eBasiskriteriumStr[3]
	};

}
