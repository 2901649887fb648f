using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Fields;

namespace PRIDALOR.ObroniaPrinting
{
    // A mail merge field is a word field like {MERGEFIELD MYFIELD} inside the document doc
    // The data to be merged are supplied by a mail merge data source (MMDS) like dataText:
    // MAIL_MERGE\n CUSTOMER_NAME, ROOM_NUMBER, BOOKING_REFERENCE, ROOM_PRICE, BREAKFAST, CITY_TAX, TOTAL_PRICE,\n DO_NOT_REPLY
    // The document doc and MMDS are connected, if names in the word fields like {MERGEFIELD MYFIELD} --> MYFIELD 
    // correspond to names in the header MAIL_MERGE row.

    // The SerialLetterD5MMObjDict holds the D5MM...source objects of a mail merge solution, keyed by name,
    // and carries a fixed label set at construction.

    public class SerialLetterD5MMObjDict : Dictionary<string, D5MMSrcObjBase>
    {
        /// <summary>
        /// The label is assigned once in the constructor and is read-only after that.
        /// </summary>
        public string SLabel { get => d_sLabel; }

        private readonly string d_sLabel = "";

        public SerialLetterD5MMObjDict(string sLabel)
        {
            d_sLabel = sLabel;
        }
    }

    public abstract class D5MMSrcObjBase // The public mail merge data m.m. source object abstract base class
    {
        /// <summary>
        /// Implementations merge record iRecordIdx of data field sDataFldName into document field
        /// sDocFldName. A null manualNumPages means no manual page count was supplied.
        /// </summary>
        public abstract void DoMailMerge(DocumentBuilder aDocBld, string sDocFldName, string sDataFldName, int iRecordIdx, Paragraph p0,
            Font mergeFldFont, List<Field> numPagesFldList, int? manualNumPages);

        public string SDataName { get => d_sDataName; }
        public string SDocName { get => d_sDocName; }

        private readonly string d_sDataName = "";
        private readonly string d_sDocName = "";

        /// <summary>
        /// The document field name always equals the data field name, because nothing shown assigns
        /// it separately.
        /// </summary>
        protected D5MMSrcObjBase(string sDataName)
        {
            d_sDataName = sDataName;
            // The doc field name is initialized with the data name
            d_sDocName = sDataName; 
        }
        //*******************
        // Methods here
        protected void ApplyMergeFldFont(Run r1, Font mergeFldFont, bool isLineBreak)
        {
            // The run takes the merge field font only when the shared flag is set and a font is
            // supplied. Otherwise it keeps its own formatting.
            if (d_applyMergeFldFont && (mergeFldFont != null))
            {
                r1.Font.Name = mergeFldFont.Name;
                r1.Font.Size = mergeFldFont.Size;
                r1.Font.Bold = mergeFldFont.Bold;
                r1.Font.Italic = mergeFldFont.Italic;
                r1.Font.Underline = mergeFldFont.Underline;
                r1.Font.Color = mergeFldFont.Color;
            }
        }

        /// <summary>
        /// This flag is static, so it applies to every source object at once.
        /// </summary>
        private static bool d_applyMergeFldFont = true;
    }
}
