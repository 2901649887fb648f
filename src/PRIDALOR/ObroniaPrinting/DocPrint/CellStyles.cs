using System.Linq;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Millimetre offsets for decimal places. Each decimal place adds one step of 4 mm, or 2 mm for
    /// the small font.
    /// </summary>
    public static class CommonCellWs
    {
		// NUMBER_TAB_ORIG = 21.0 -->  40+3+2 RAW
		// ZERO_TAB_ORIG   = 22.0 -->  40+4+2 RAW --> 44 + 4

		// NUMBER_TAB_ORIG = 25.0 -->  25
		// ZERO_TAB_ORIG   = 26.0 -->  26
		public static readonly double d_1decOffsetMM = 4.0;
		/// <summary>
		/// Static readonly initializers run in textual order. Every derived offset must stay below
		/// the value it reads, or it would see 0.0. Here 2 × 4 = 8 mm and 3 × 4 = 12 mm.
		/// </summary>
		public static readonly double d_2decOffsetMM = 2.0*CommonCellWs.d_1decOffsetMM;
		public static readonly double d_3decOffsetMM = 3.0 * CommonCellWs.d_1decOffsetMM;

        //  for printing the 'prefix' byte indication which only exist for 'VAR_00_TEXT'
        private const double d_postfixSignMM = 2.0;
		/// <summary>
		/// 8 mm for two decimals plus 2 mm for the trailing sign gives 10 mm.
		/// </summary>
		public static readonly double d_2decOffsetAndPostfixSignMM = CommonCellWs.d_2decOffsetMM + CommonCellWs.d_postfixSignMM;


		// NUMBER_TAB_ORIG = 21.0 -->  40+3+2 RAW
		// ZERO_TAB_ORIG   = 22.0 -->  40+4+2 RAW --> 44 + 4

		// NUMBER_TAB_ORIG = 25.0 -->  25
		// ZERO_TAB_ORIG   = 26.0 -->  26
		public static readonly double d_1decOffsetSmallFontMM = 2.0;
		/// <summary>
		/// Same pattern at half the step for the small font: 2, 4 and 6 mm.
		/// </summary>
		public static readonly double d_2decOffsetSmallFontMM = 2.0 * CommonCellWs.d_1decOffsetSmallFontMM;
		public static readonly double d_3decOffsetSmallFontMM = 3.0 * CommonCellWs.d_1decOffsetSmallFontMM;
        private const double d_postfixSignSmallFontMM = 2.4; 
        /// <summary>
        /// 4 mm plus a 2.4 mm sign gives 6.4 mm. The sign allowance is not halved like the decimal
        /// step.
        /// </summary>
        public static readonly double d_2decOffsetAndPostfixSignSmallFontMM = CommonCellWs.d_2decOffsetSmallFontMM + CommonCellWs.d_postfixSignSmallFontMM;
    }

    /// <summary>
    /// Widths of the seven position columns, each with its cell index. Indices run 0 to 6 without
    /// gaps, and the widths sum to 21 + 56 + 9 + 29 + 6 + 31 + 34 = 186 mm, the row width the
    /// Ausmass tables reproduce.
    /// </summary>
    public static class DevisPosCellWs
    {
		//  Der Ordnungbegriff --> Kennziffer-Variante, LaPu-Code, und VB/KU --> 'Kenner' genannt

		// TabPos1
		public static readonly double d_mmPOS = 21.0;
		public static readonly int d_icPOS = 0;

		// TabPos2
		public static readonly double d_mmTEXTorMEGL = 56.0;

        public static readonly int d_icTEXTorMEGL = 1;

		// TabPos3
		public static readonly double d_mmART = 9.0;
		public static readonly int d_icART = 2;

		// TabPos4
		public static readonly double d_mmMENGE = 29.0;
		public static readonly int d_icMENGE = 3;

		// TabPos5
		public static readonly double d_mmMEH = 6.0;
		public static readonly int d_icMEH = 4;

		// TabPos6
		public static readonly double d_mmPREIS = 31.0;
		public static readonly int d_icPREIS = 5;
		public static readonly int d_iNumCellsGrp3 = 4;		// das "Preis" Cell in Grp 03

		// TabPos7
		public static readonly double d_mmBETRAG = 34.0;
		public static readonly int d_icBETRAG = 6;
		public static readonly int d_iNumCellsGrp4 = 1;		// das "Betrag" Cell in Grp 04

        /// <summary>
        /// Must change together with any added or removed d_ic index.
        /// </summary>
        public static readonly int d_iNumCells = 7;	// insgesamt


        /// <summary>
        /// Held as int, unlike the surrounding millimetre values. It converts implicitly wherever a
        /// double is expected.
        /// </summary>
        public static readonly int d_mmKatalogTEXTvsRAND_Shift = 30;

        /////   BEI DER RECHTSGRENZENBESTIMMUNG, MUESS BEIM WORD Tabulator auf links gesetzt sein
        /////   UND danach die Breite des TABS addiert werden
        /////
        /////   BEI DER LINKSGRENZENBESTIMMUNG, MUESS BEIM WORD Tabulator auf rechts gesetzt sein
        /////   UND danach die Breite des TABS subtrahiert werden
        ///

        public static readonly double d_cell01DecTabStopPosMM = CommonCellWs.d_1decOffsetMM;
		public static readonly double d_cell04PreTabStopPosMM = 1.0;
		public static readonly double d_cell04PostTabStopPosMM = 1.0;
        public static readonly double d_cell07PreTabStopPosMM = 1.0;
        public static readonly double d_cell07PostTabStopPosMM = 1.0;


		// for overall layout templates dealing with the standard layout tables,
		// there is a need to use a decimal tab as a dummy tab which is located outside
		// the clipping area indicated by the rectangle TableVisibleRightBorderMM
		public static readonly double d_dummyDecTabStopOffsetMM = 2.0;

        //////////////////////////////////////////////////////////////////////////////
        //  Positionstext Dateien

		public static class DevisPosDateienCellWs
		{
			// controls the relative position of the VarNr compared to above PosCells
			// width offset to "d_mmTEXTorMEGL"
			// -3.0 means text starts at -3.0 - d_mmTEXTorMEGL
			private static readonly double d_mmCORRECTION = 0.0;


			// default values of <div> or <span> container with float:right b64png (or e.g. SVG-doubled-triangle for floats)
			// if anything goes wrong then we infer to gettings default sizes
			public static readonly double d_mmDfltSingleImgHFix = 10;
			/// <summary>
			/// Fallback image size: 10 mm high, 14 mm wide.
			/// </summary>
			public static readonly double d_mmDfltSingleImgWFix = 14;

			// vertical lines have been destarted; depruecated!
			// first cell of the group - distance from left to first cell's begin
			public static readonly double d_mmDist00 = DevisPosCellWs.d_mmPOS;
			public static readonly int d_icDist00 = 0;

			// FLOW MIT LAUFENDER NUMMER
			// ===========================

			//  Number:BegrenzungsBereich kommet vor
			public static class Opt1_SmallRangeWithVarNr
			{
				// extra cell containing a VarNr Fraction
				public static readonly double d_mmVARNR = 6;
				public static readonly int d_icVARNR = 1;

				// positions the following cell after some free place after the imgPath
				public static readonly double d_mmImageOrFileName = 64;
				/// <summary>
				/// The line spans 21 + 6 + 64 = 91 mm, the same as Opt2_SmallRange without the
				/// VarNr cell.
				/// </summary>
				public static readonly int d_icImageOrFileName = 2;

				// insgesamt in dieser Gruppe
				public static readonly int d_iNumCellsLine = 3;

				// fixed width and height size 
				public static readonly double d_mmSingleImgHFix = 30;
				/// <summary>
				/// 40 − 6 = 34 mm, so image and VarNr together still make 40 mm.
				/// </summary>
				public static readonly double d_mmSingleImgWFix = 40.0 - d_mmVARNR;

				// fixed width and height size 
				public static readonly double d_mmMultiImgHFix = 30;
				/// <summary>
				/// 56 − 6 − 0 = 50 mm. d_mmCORRECTION is subtracted in this class, so a positive
				/// correction narrows the multi-image cell. DevisPrdDetailCellWs adds it instead,
				/// so there it would widen.
				/// </summary>
				public static readonly double d_mmMultiImgWFix = 56.0 - d_mmVARNR - DevisPosCellWs.DevisPosDateienCellWs.d_mmCORRECTION;
			}

			//  VarNr NICHT in der Textzeile (zwar im Feldschluessel, aber nicht im MerkmalBereich/Begrenzungsbereich) vorhanden
			public static class Opt2_SmallRange
			{
				// positions the following cell after some free place after the imgPath
				public static readonly double d_mmImageOrFileName = 70;
				/// <summary>
				/// Without the VarNr cell the file name moves to index 1: 21 + 70 = 91 mm.
				/// </summary>
				public static readonly int d_icImageOrFileName = 1;

				// insgesamt in dieser Gruppe
				public static readonly int d_iNumCellsLine = 2;

				// fixed width and height size 
				public static readonly double d_mmSingleImgHFix = 30;
				public static readonly double d_mmSingleImgWFix = 40.0;

				// fixed width and height size 
				public static readonly double d_mmMultiImgHFix = 30;
				/// <summary>
				/// 70 − 0 = 70 mm, equal to the file-name cell width.
				/// </summary>
				public static readonly double d_mmMultiImgWFix = 70.0 - DevisPosCellWs.DevisPosDateienCellWs.d_mmCORRECTION;
			}


			// FULL RANGE
			// ===========================

			//  VarNr in der Textzeile (im Feldschluessel und im MerkmalBereich/Begrenzungsbereich) vorhanden
			public static class Opt3_FullRangeWithVarNr
			{
				// extra cell containing a VarNr Fraction
				public static readonly double d_mmVARNR = 6;
				public static readonly int d_icVARNR = 1;

				// positions the following cell after some free place after the imgPath
				public static readonly double d_mmImageOrFileName = 99;
				/// <summary>
				/// The line spans 21 + 6 + 99 = 126 mm, the same as Opt4_FullRange.
				/// </summary>
				public static readonly int d_icImageOrFileName = 2;

				// insgesamt in dieser Gruppe
				public static readonly int d_iNumCellsLine = 3;

				// fixed width and height size 
				public static readonly double d_mmSingleImgHFix = 30;
				public static readonly double d_mmSingleImgWFix = 40.0 - d_mmVARNR;

				// fixed width and height size 
				public static readonly double d_mmMultiImgHFix = 30;
				/// <summary>
				/// 91 − 6 − 0 = 85 mm.
				/// </summary>
				public static readonly double d_mmMultiImgWFix = 91.0 - d_mmVARNR - DevisPosCellWs.DevisPosDateienCellWs.d_mmCORRECTION;
			}

			//  VarNr nicht in der Textzeile vorhanden, und sowieso weil man kann ein HTML file benennen, QUESTIONMARK_FUNCTIONREQUESTED.baz oder sowas
			public static class Opt4_FullRange
			{
				public static readonly double d_mmImageOrFileName = 105;
				/// <summary>
				/// With no VarNr cell, index 1 is used: 21 + 105 = 126 mm.
				/// </summary>
				public static readonly int d_icImageOrFileName = 1;

				// insgesamt in dieser Gruppe
				public static readonly int d_iNumCellsLine = 2;

				// fixed width and height size 
				public static readonly double d_mmSingleImgHFix = 30;
				public static readonly double d_mmSingleImgWFix = 40.0;

				// fixed width and height size 
				public static readonly double d_mmMultiImgHFix = 30;
				/// <summary>
				/// 105 − 0 = 105 mm, equal to d_mmImageOrFileName.
				/// </summary>
				public static readonly double d_mmMultiImgWFix = 105.0 - DevisPosCellWs.DevisPosDateienCellWs.d_mmCORRECTION;
			}
        }


        public static class DevisPrdDetailCellWs
        {
            // controls the relative position of the VarNr compared to above PosCells
            // width offset to "d_mmTEXTorMEGL"
            // -3.0 means text starts at -3.0 - d_mmTEXTorMEGL
            private static readonly double d_mmCORRECTION = 0.0;


            // default values of <div> or <span> container with float:right b64png (or e.g. SVG-doubled-triangle for floats)
            // if anything goes wrong then we infer to gettings default sizes
            public static readonly double d_mmDfltSingleImgHFix = 10;
            public static readonly double d_mmDfltSingleImgWFix = 14;

            // vertical lines have been destarted; depruecated!
            // first cell of the group - distance from left to first cell's begin
            public static readonly double d_mmDist00 = DevisPosCellWs.d_mmPOS;
            public static readonly int d_icDist00 = 0;

            // FLOW MIT LAUFENDER NUMMER
            // ===========================

            //  Number:BegrenzungsBereich kommet vor
            public static class Opt1_SmallRangeWithVarNr
            {
                // extra cell containing a VarNr Fraction
                public static readonly double d_mmVARNR = 6;
                public static readonly int d_icVARNR = 1;

                // positions the following cell after some free place after the imgPath
                public static readonly double d_mmTextOrImage = 64;
                /// <summary>
                /// The line spans 21 + 6 + 64 = 91 mm, matching Opt2_SmallRange.
                /// </summary>
                public static readonly int d_icTextOrImage = 2;

                // insgesamt in dieser Gruppe
                public static readonly int d_iNumCellsLine = 3;

                // fixed width and height size 
                public static readonly double d_mmSingleImgHFix = 30;
                /// <summary>
                /// 40 − 6 = 34 mm.
                /// </summary>
                public static readonly double d_mmSingleImgWFix = 40.0-d_mmVARNR;

                // fixed width and height size 
                public static readonly double d_mmMultiImgHFix = 30;
                /// <summary>
                /// 64 − 6 + 0 = 58 mm. Here d_mmCORRECTION is added, the opposite of
                /// DevisPosDateienCellWs.
                /// </summary>
                public static readonly double d_mmMultiImgWFix = 64.0-d_mmVARNR+DevisPosCellWs.DevisPrdDetailCellWs.d_mmCORRECTION;
            }

            //  VarNr NICHT in der Textzeile (zwar im Feldschluessel, aber nicht im MerkmalBereich/Begrenzungsbereich) vorhanden
            public static class Opt2_SmallRange
            {
                // positions the following cell after some free place after the imgPath
                public static readonly double d_mmTextOrImage = 70;
                public static readonly int d_icTextOrImage = 1;

                // insgesamt in dieser Gruppe
                public static readonly int d_iNumCellsLine = 2;

                // fixed width and height size 
                public static readonly double d_mmSingleImgHFix = 30;
                public static readonly double d_mmSingleImgWFix = 40.0;

                // fixed width and height size 
                public static readonly double d_mmMultiImgHFix = 30;
                /// <summary>
                /// 70 + 0 = 70 mm.
                /// </summary>
                public static readonly double d_mmMultiImgWFix = 70.0 + DevisPosCellWs.DevisPrdDetailCellWs.d_mmCORRECTION;
            }


            // FULL RANGE
            // ===========================

            //  VarNr in der Textzeile (im Feldschluessel und im MerkmalBereich/Begrenzungsbereich) vorhanden
            public static class Opt3_FullRangeWithVarNr
            {
                // extra cell containing a VarNr Fraction
                public static readonly double d_mmVARNR = 6;
                public static readonly int d_icVARNR = 1;

                // positions the following cell after some free place after the imgPath
                public static readonly double d_mmTextOrImage = 99;
                /// <summary>
                /// The line spans 21 + 6 + 99 = 126 mm, matching Opt4_FullRange.
                /// </summary>
                public static readonly int d_icTextOrImage = 2;

                // insgesamt in dieser Gruppe
                public static readonly int d_iNumCellsLine = 3;

                // fixed width and height size 
                public static readonly double d_mmSingleImgHFix = 30;
                public static readonly double d_mmSingleImgWFix = 40.0 - d_mmVARNR;

                // fixed width and height size 
                public static readonly double d_mmMultiImgHFix = 30;
                /// <summary>
                /// 99 − 6 + 0 = 93 mm.
                /// </summary>
                public static readonly double d_mmMultiImgWFix = 99.0 - d_mmVARNR + DevisPosCellWs.DevisPrdDetailCellWs.d_mmCORRECTION;
            }

            //  VarNr nicht in der Textzeile vorhanden, und sowieso weil man kann ein HTML file benennen, QUESTIONMARK_FUNCTIONREQUESTED.baz oder sowas
            public static class Opt4_FullRange
            {
                public static readonly double d_mmTextOrImage = 105;
                public static readonly int d_icTextOrImage = 1;

                // insgesamt in dieser Gruppe
                public static readonly int d_iNumCellsLine = 2;

                // fixed width and height size 
                public static readonly double d_mmSingleImgHFix = 30;
                public static readonly double d_mmSingleImgWFix = 40.0;

                // fixed width and height size 
                public static readonly double d_mmMultiImgHFix = 30;
                /// <summary>
                /// 105 + 0 = 105 mm.
                /// </summary>
                public static readonly double d_mmMultiImgWFix = 105.0 + DevisPosCellWs.DevisPrdDetailCellWs.d_mmCORRECTION;
            }
        }


        //  ENDE:  Positionstext Dateien
        ////////////////////////////////////////////////////////////////////////////// 

        //////////////////////////////////////////////////////////////////////////////
        //	Mengeberechnungspos - a combination of.CellRegions
        //	==========
        //
        //	Layout on Page:

        //	A. pPtPointSf mmTableLeftBorder + (Tab.Stops are only at mmTableLeftBorder)
        //
        //								|------------------( rightends sum = mmTableRightBorder)
        //	A1. pPtPointSf +     ICN_POS_ORIG|  ICN_ART_ORIG|  ICN_BETRAG_ORIG|
        //	2. pPtPointSf +     ICN_TEXTMEGL_HOFFS|  ICN_MENGE_ORIG|   ICN_MEH_ORIG |  ICN_PREIS_ORIG|  ICN_BETRAG_ORIG|
        //							even columns icHOFFS_BETRAG_ORIG = 25mm, ICN_ART_ORIG_ORIG = 9mm +1mm air + 4mm preis

        //	3. Piece of blank space between table border with PosNum and begin of PosText

        //	4.	Schnitt 1	==>	ICN_POS_ORIG = 21.0
        //	5.	Schnitt 2=?=> ICN_TEXTMEGL_HOFFS     =  0.0(not existing)
        //	6.	Schnitt 3	==>	ICN_MENGE_ORIG     = 40.5
        //	7.	Schnitt 4	==>	ICN_MEH_ORIG    =  0.0(not existing)
        //	8.	Schnitt 5	==>	ICN_PREIS_ORIG    = 25.0 !! even Columns
        //	9.	Schnitt 6	==>	ICN_BETRAG_ORIG    = 25.0 !! even Columns wehn present

        //
        //	ACHTUNG: da alle CellRegions Tabs besitzen, schneiden sich nur +  Fluss
        //	der Textanwendung der MEGL 
        //
        public static class DevisPosMengengliederungCellWs
        {
            public static readonly double d_mmTabLeftIndent = 0.0;

            /// <summary>
            /// Reads the outer POS width, which is already set, so 21 mm. Each of the lines _a to
            /// _d copies it in turn.
            /// </summary>
            public static readonly double d_mmDist00 = DevisPosCellWs.d_mmPOS;
            public static readonly int d_icDist00 = 0;


            // "hier" ist "hinter" dih = "Spalte MEGL/TX"
            public static readonly double d_mmKA = 14.0;
            public static readonly int d_icKA = 1;

            // "hier" ist "hinter" d_mmKA = "Mengenansatz / Liste.Repräsentant"
            public static readonly double d_mmOGL = 28.0;
            public static readonly int d_icOGL = 2;

            // "hier" ist "hinter" d_mmOGL = "Einzelansatz / Extrem.Wert"
            public static readonly double d_mmEA = 14.0;
            public static readonly int d_icEA = 3;

            // Insgesamt
            public static readonly int d_iNumCellsLine1 = 4;
            /// <summary>
            /// 4 − 2 = 2. This follows DevisPosCellWs.d_icART if that index changes.
            /// </summary>
            public static readonly int d_icLine1OffsetGrp3 = d_iNumCellsLine1 - DevisPosCellWs.d_icART;




            // Abzug & Aufschlag
            public static readonly double d_mmDist00_a = d_mmDist00;
            public static readonly int d_icDist00_a = 0;

            public static readonly double d_mmOffset00_a = 5.0;
            public static readonly int d_icOffset00_a = 1;

            public static readonly double d_mmTYP_a = 17.0;
            public static readonly int d_icTYP_a = 2;

            public static readonly double d_mmVAR_a = 17.0;
            public static readonly int d_icVAR_a = 3;

            public static readonly double d_mmPREISVB_a = 17.0;
            public static readonly int d_icPREISVB_a = 4;

            // Insgesamt
            public static readonly int d_iNumCellsLine2_a = 5;


            // NGL/RGL
            public static readonly double d_mmDist00_b = d_mmDist00;
            /// <summary>
            /// Line _b spans 21 + 5 + 28 + 28 = 82 mm.
            /// </summary>
            public static readonly int d_icDist00_b = 0;

            public static readonly double d_mmOffset00_b = 5.0;
            public static readonly int d_icOffset00_b = 1;

            public static readonly double d_mmNGL_b = 28.0;
            public static readonly int d_icNGL_b = 2;

            public static readonly double d_mmRGL_b = 28.0;
            public static readonly int d_icRGL_b = 3;

            // Insgesamt
            public static readonly int d_iNumCellsLine2_b = 4;





            // Umrechnung in euro
            public static readonly double d_mmDist00_c = d_mmDist00;
            public static readonly int d_icDist00_c = 0;

            /// <summary>
            /// This is read through the full class path, but it is still a field of this class
            /// declared above, so it gets 5 mm. If it were placed before d_mmOffset00_a it would
            /// read 0.0.
            /// </summary>
            public static readonly double d_mmOffset00_c = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOffset00_a;
            public static readonly int d_icOffset00_c = 1;

            /// <summary>
            /// Line _c spans 21 + 5 + 130 = 156 mm. Line _d below has the same layout.
            /// </summary>
            public static readonly double d_mmVRG_c = 130.0;
            public static readonly int d_icVRG_c = 2;

            // Insgesamt
            public static readonly int d_iNumCellsLineVRG_c = 3;





            // mehrwertsteuer
            public static readonly double d_mmDist00_d = d_mmDist00;
            public static readonly int d_icDist00_d = 0;

            public static readonly double d_mmOffset00_d = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOffset00_a;
            public static readonly int d_icOffset00_d = 1;

            public static readonly double d_mmMWST_d = 130.0;
            public static readonly int d_icMWST_d = 2;

            // Insgesamt
            public static readonly int d_iNumCellsLineMWST_d = 3;
        }
        //  ENDE:  Mengeberechnungspos


        //////////////////////////////////////////////////////////////////////////////
        //	Total Pages: Col Pos x,x,x SWTL - Summe ohne Kosten Mehrwertsteuer
        //	==========
        //
        public static class DevisTotalMengengliederungCellWs
        {
            /// <summary>
            /// The total cells reuse the Mengengliederung widths (14, 28, 14 / 17, 17, 17 / 28,
            /// 28), so changing a width there moves both tables together.
            /// </summary>
            public static readonly double d_cell01MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmKA;
            public static readonly double d_cell02MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOGL;
            public static readonly double d_cell03MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmEA;

            public static readonly double d_cell01aMM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmTYP_a;
            public static readonly double d_cell02aMM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmVAR_a;
            public static readonly double d_cell03aMM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmPREISVB_a;

            public static readonly double d_cell01bMM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmNGL_b;
            public static readonly double d_cell02bMM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmRGL_b;
        }
        //  ENDE Total Pages: Col Pos x,x,x SWTL - Summe ohne Kosten Mehrwertsteuer


    }


    public static class AusmasszeilenType1CellWs
    {
        /// <summary>
        /// The first three widths, 21 + 40 + 25 = 86 mm, equal POS + TEXTorMEGL + ART (21 + 56 +
        /// 9). The rest are read from DevisPosCellWs, so both tables end at 186 mm with their
        /// amount columns aligned.
        /// </summary>
        public static readonly double d_mmDist00 = 21.0;
        public static readonly int d_icDist00 = 0;

        public static readonly double d_mmLABEL = 40.0;
        public static readonly int d_icLABEL = 1;

        public static readonly double d_mmDESC = 25.0;
        public static readonly int d_icDESC = 2;

        public static readonly double d_mmMENGE = DevisPosCellWs.d_mmMENGE;
        public static readonly int d_icMENGE = 3;

        public static readonly double d_mmDist01 = DevisPosCellWs.d_mmMEH;
        public static readonly int d_icDist01 = 4;

        public static readonly double d_mmPREIS = DevisPosCellWs.d_mmPREIS;
        public static readonly int d_icPREIS = 5;

        public static readonly double d_mmBETRAG = DevisPosCellWs.d_mmBETRAG;
        public static readonly int d_icBETRAG = 6;

        public static readonly int d_numCells = 7;
    }


    public static class AusmasszeilenDataCellWs
    {
        /// <summary>
        /// ETAPPE to FORMEL add up to 7 + 14 + 37 + 28 = 86 mm, the same lead-in as
        /// AusmasszeilenType1CellWs, so MENGE and the later columns line up. This row has eight
        /// cells, one more than the Type1 row.
        /// </summary>
        public static readonly double d_mmETAPPE = 7.0;
        public static readonly int d_icETAPPE = 0;

        public static readonly double d_mmZEILE = 14.0;
        public static readonly int d_icZEILE = 1;

        public static readonly double d_mmDESC = 37.0;
        public static readonly int d_icDESC = 2;

        public static readonly double d_mmFORMEL = 28.0;
        public static readonly int d_icFORMEL = 3;

        public static readonly double d_mmMENGE = AusmasszeilenType1CellWs.d_mmMENGE;
        public static readonly int d_icMENGE = 4;

        public static readonly double d_mmDist01 = AusmasszeilenType1CellWs.d_mmDist01;
        public static readonly int d_icDist01 = 5;

        public static readonly double d_mmPREIS = AusmasszeilenType1CellWs.d_mmPREIS;
        public static readonly int d_icPREIS = 6;

        public static readonly double d_mmBETRAG = AusmasszeilenType1CellWs.d_mmBETRAG;
        public static readonly int d_icBETRAG = 7;

        public static readonly int d_numCells = 8;
    }


    public static class KonditionenCellWs
    {
        /// <summary>
        /// These are const, so their values are compiled into callers, and other assemblies using
        /// them must be rebuilt after a change. Indices run 0 to 10 and d_iCellCnt is 11.
        /// </summary>
        public const int d_icSt = 0;
        public const int d_icBe = 1;
        public const int d_icID = 2;
        public const int d_icArt = 3;
        public const int d_icKondDesc = 4;
        public const int d_icKondFrist = 5;
        public const int d_icKondBezugsBetrag = 6;
        public const int d_icKondAnsatz = 7;
        public const int d_icKondBA = 8;
        public const int d_icKondKondBetrag = 9;
        public const int d_icKondZwSumme = 10;
        public const int d_iCellCnt = 11;

        public static readonly double d_reg01Cell01MM = 5.0;
        public static readonly double d_reg01Cell02MM = 5.0;
        public static readonly double d_reg01Cell03MM = 8.0;
        public static readonly double d_reg01Cell04MM = 5.0;

        public static readonly double d_cellsRegion01MM = d_reg01Cell01MM + d_reg01Cell02MM + d_reg01Cell03MM + d_reg01Cell04MM;


        public static readonly double d_reg02TempCell01MM = 34.0;
        public static readonly double d_reg02TempCell02MM = 16.0;
        public static readonly double d_reg02TempCell03MM = 26.0;
        public static readonly double d_reg02TempCell04MM = 17.0;
        public static readonly double d_reg02TempCell05MM = 7.0;
        public static readonly double d_reg02TempCell06MM = 26.0;

        /// <summary>
        /// 34 + 16 + 26 + 17 + 7 + 26 = 126 mm. With region 01 and the 38 mm region 03, the regions
        /// total 187 mm, and their 4 + 6 + 1 cells equal d_iCellCnt.
        /// </summary>
        public static readonly double d_cellsRegion02MM = d_reg02TempCell01MM + d_reg02TempCell02MM + d_reg02TempCell03MM +
                                                            d_reg02TempCell04MM + d_reg02TempCell05MM + d_reg02TempCell06MM;


        public static readonly double d_reg03Cell01MM = 38.0;
    }


    public static class KondLinkDetailCellWs
    {
        /// <summary>
        /// Region 00 is 8 + 16 = 24 mm.
        /// </summary>
        public static readonly double d_reg00Cell01MM = 8.0;
        public static readonly double d_reg00Cell02MM = 16.0;

        public static readonly double d_reg01Cell01MM = 20.0;

        /// <summary>
        /// Region 02 mirrors all eight Mengengliederung widths, 163 mm in total.
        /// </summary>
        public static readonly double d_reg02Cell01MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmKA;
        public static readonly double d_reg02Cell02MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmOGL;
        public static readonly double d_reg02Cell03MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmEA;
        public static readonly double d_reg02Cell04MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmTYP_a;
        public static readonly double d_reg02Cell05MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmVAR_a;
        public static readonly double d_reg02Cell06MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmPREISVB_a;
        public static readonly double d_reg02Cell07MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmNGL_b;
        public static readonly double d_reg02Cell08MM = DevisPosCellWs.DevisPosMengengliederungCellWs.d_mmRGL_b;
    }

    public static class AusmassEtappenDataCellWs
    {
        /// <summary>
        /// Four equal 27 mm columns, 108 mm in total.
        /// </summary>
        public static readonly double d_mmNUMMER = 27.0;
        public static readonly int d_icNUMMER = 0;

        public static readonly double d_mmSTATUS = 27.0;
        public static readonly int d_icSTATUS = 1;

        public static readonly double d_mmDATUM = 27.0;
        public static readonly int d_icDATUM = 2;

        public static readonly double d_mmDESC = 27.0;
        public static readonly int d_icDESC = 3;

        public static readonly int d_iNumCells = 4;
    }
}
