namespace PRIDALOR.LIB
{
    using System.Collections.Generic;

  /// <summary>
  /// Protokoll einer Berechnung / eines Imports: Einträge in ihrer Reihenfolge (Typ, Meldung, Fehlerstelle)
  /// und die Titelzeilen für den Ausdruck des Protokolls.
  /// </summary>
  public class D5_Log
  {
    public enum eTyp
    {
      DEBUG,
      Error,
      LOGICERROR
    }

    public class Entry
    {
      public eTyp Typ;
      public string SMsg;
      /// <summary>Fehlerstelle: Zeilenangabe (X451 LineInfo) oder ErrLocPosition; null = keine</summary>
      public object Location;
    }

    #region ****************************** Fields **************************************
    /// <summary>
    /// The list reference is readonly, and Clear empties it in place, so anyone holding the list
    /// keeps seeing the current entries.
    /// </summary>
    public readonly List<Entry> Entries = new List<Entry>();

    public string SPrintDocTitleLine1 = "";
    public string SPrintDocTitleLine2 = "";
    public string SPrintDocTitleLine3 = "";
    #endregion
    #region ********************** public and internal Methods ****************************

    public void Add(eTyp typ, string sMsg)
    {
      Add(typ, sMsg, null);
    }

    public void Add(eTyp typ, string sMsg, object location)
    {
      // Entries keep call order. Nothing removes duplicates or rejects a null message.
      Entries.Add(new Entry { Typ = typ, SMsg = sMsg, Location = location });
    }

    public void Clear()
    {
      Entries.Clear();
    }
    #endregion
  }
}
