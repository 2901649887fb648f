/*
 * Prints the Etappen of an NPKDevis as a four-column table of number, status, date and
 * description. The calls must come in order. InitializeFrom configures the base class. SetData
 * extracts rows only when the document type may print measurements and the list is non-empty.
 * BuildDocElements obtains the empty table with its title, header and entry rows from
 * BuildTableEtappen. AppendPrint attaches the table to the end of the document and then fills its
 * cells. When SetData extracts nothing, d_etapDataList stays null and the later two steps add
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

using Aspose.Words;
using Aspose.Words.Tables;
using System.Drawing;


using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;


namespace PRIDALOR.ObroniaPrinting.DocPrint
{
  public class DocumentAsmEtappenPrintBlock : AsmEtappenPrintBlock, IPrintableBlock
  {
    // key fields for iface IPrintableBlock
    private const bool d_useBkColors = false;  
    /// <summary>
    /// These alternating background colours are passed to BuildTableEtappen.
    /// </summary>
    private readonly System.Drawing.Color         d_bkCol1       = System.Drawing.Color.LightYellow;
    private readonly System.Drawing.Color         d_bkCol2       = System.Drawing.Color.LightGray;



    /// <summary>
    /// Null until SetData finds printable stages; its count sizes the table, and its indices line
    /// up with d_rowsEntryList.
    /// </summary>
    private List<DataETAP>    d_etapDataList;

    // outputs / results
    private Aspose.Words.Tables.Table             d_tabEtaps;

    private Aspose.Words.Tables.Row               d_rowEtapsTitle;
    private Aspose.Words.Tables.Row               d_rowColumnsHeader;
    private List<Aspose.Words.Tables.Row>         d_rowsEntryList;
    
    
    // formatting:
    private void ApplyEtapTitleFontNameAndSize( Aspose.Words.Inline aInl )
    {
      aInl.Font.Name          = d_sFontName;
      aInl.Font.Size          = d_fontSize;
    }

    /// <summary>
    /// Column headers use a fixed 8 pt size, unlike the title, which uses the configured
    /// d_fontSize.
    /// </summary>
    private void ApplyEtapColHeaderFontNameAndSize( Aspose.Words.Inline aInl )
    {
      aInl.Font.Name          = d_sFontName;
      aInl.Font.Size          = 8.0;
    }

    private void ApplyEtapEntryFontNameAndSize( Aspose.Words.Inline aInl )
    {
        ConfiguredPrintBlock.ApplyFontNameAndSizeASMZ(ConfiguredPrintBlock.PrintContext.eEtappen, ConfiguredPrintBlock.CellContext.eText, aInl);
    }

    public override void InitializeFrom( PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts )
    {
      base.InitializeFrom(itsFact, config, pOpts);
    }


    /// <summary>
    /// When the capability check or the list check fails, any earlier list is left as it was; on
    /// success a fresh list is filled by ExtractEtappenData.
    /// </summary>
    public void SetData( NPKDevis d5Devis )
    {
      if( d_asmOpts.TheDokTypeInfo.ItsDokCaps.CanPrintAusmasse == true )
      {
        if( d5Devis.EtappenListe != null && d5Devis.EtappenListe.Count != 0 )
        {
          d_etapDataList = new List<DataETAP>();
        
          ExtractEtappenData( d5Devis, d_etapDataList );
        }
      }
    }
    
    
    /// <summary>
    /// The table is sized from the data count, so there is one entry row per DataETAP; the title,
    /// header and entry rows come back through out parameters for AppendPrint to fill.
    /// </summary>
    public void BuildDocElements( Aspose.Words.Document aDoc )
    {
      if( d_etapDataList != null )
      {
        d_tabEtaps = BuildTableEtappen( aDoc, d_etapDataList.Count, d_asmOpts.d_borderColor, false, d_bkCol1, d_bkCol2, out d_rowEtapsTitle, out d_rowColumnsHeader, out d_rowsEntryList );
      }
    }



    public void AppendPrint( Aspose.Words.Document aDoc,  DocumentBuilder aDocBld, AppendPrintParams aParams)
    {
      if( d_etapDataList != null && d_tabEtaps != null)
      {
        // Everything goes to the end of the body of the document's last section.
        Aspose.Words.Body aTgtBody = aDoc.Sections[ aDoc.Sections.Count -1 ].Body;

        // The spacer above the table is exactly 6 mm (about 17 pt) high and kept with the next
        // node, so it stays on the same page as the table.
        Paragraph aBrk = new Paragraph( aDoc );
        {
          aBrk.ParagraphFormat.LineSpacingRule        = LineSpacingRule.Exactly;
          aBrk.ParagraphFormat.LineSpacing            = Aspose.Words.ConvertUtil.MillimeterToPoint( 6 );
          aBrk.ParagraphFormat.KeepWithNext           = true;

            Run aEtc2 = new Run( aDoc,"" );
            aBrk.ChildNodes.Add( aEtc2 );
        }
        aTgtBody.ChildNodes.Add( aBrk );
        
        // TABLE
        aTgtBody.ChildNodes.Add( d_tabEtaps );

        // A matching 6 mm gap follows the table; it has no KeepWithNext, so a page may break after
        // it.
        Paragraph aEtc1 = new Paragraph( aDoc );
        {
          aEtc1.ParagraphFormat.LineSpacingRule        = LineSpacingRule.Exactly;
          aEtc1.ParagraphFormat.LineSpacing            = Aspose.Words.ConvertUtil.MillimeterToPoint( 6 );
        }
        aTgtBody.ChildNodes.Add( aEtc1 );


        // Init/Build VIEW COMPONENTS:
        //
        // We're using a table - all labels, col headers, line items
        // are singular text. Therefore we can simply append one after
        // the other without explicit formatting.

        // Table-Title Entry:
        {
          // Build aEtgTitle
          String sEtgTabTitle = String.Format("{0}", d_asmOpts.d_sEtapTableTitle );
          // Only the first cell of the title row receives text.
          Cell aTgtCell = d_rowEtapsTitle.Cells[0];
          {
            Paragraph aTgtPara = new Paragraph( aDoc );
            aTgtCell.ChildNodes.Add( aTgtPara );
            // KeepWithNext on the title and header paragraphs keeps them together with the
            // following rows.
            aTgtPara.ParagraphFormat.KeepWithNext = true;

            Run aEtgTitle = new Run( aDoc,sEtgTabTitle );
            ApplyEtapTitleFontNameAndSize( aEtgTitle );

            aTgtPara.ChildNodes.Add( aEtgTitle );
          }
        }

        // Header labels are chosen by column index 0 to 3. Any further cell gets an empty,
        // left-aligned paragraph because sCtent stays null. The number column is right-aligned,
        // matching its data column.
        for( int icol=0; icol < d_rowColumnsHeader.Cells.Count ; icol++ )
        {
          Cell aTgtCell = d_rowColumnsHeader.Cells[ icol ];
          Paragraph aTgtPara = new Paragraph( aDoc );
          {
            aTgtCell.ChildNodes.Add( aTgtPara );
            aTgtPara.ParagraphFormat.KeepWithNext = true;
            
            ParagraphAlignment aTgtFmt  = ParagraphAlignment.Left;
            string             sCtent   = null;

            switch( icol )
            {
              case 0: // etappe num
              {
                aTgtFmt = ParagraphAlignment.Right;

                sCtent = "ETAPPE NUMMER";
                break;
              }

              case 1: // etappe stand
              {
                sCtent = "STAND";
                break;
              }

              case 2: // etappe datum
              {
                sCtent = "DATUM";
                break;
              }

              case 3: // etappe beschreibung
              {
                sCtent = "BESCHREIBUNG";
                break;
              }
            }

            aTgtPara.ParagraphFormat.Alignment = aTgtFmt;

            if( !String.IsNullOrEmpty(sCtent) )
            {
              Run aCtent = new Run( aDoc, sCtent );
              ApplyEtapColHeaderFontNameAndSize( aCtent );
              aTgtPara.ChildNodes.Add( aCtent );
            }
          }
        }

        // data rows *************************
        if( d_rowsEntryList != null && d_rowsEntryList.Count > 0 )
        {
          // Starts at -1 so the pre-increment gives 0 for the first row. Row i reads
          // d_etapDataList[i], which relies on the table having been built with the same count.
          int rowOffset = -1;
         
          foreach( Aspose.Words.Tables.Row aTgtRow in d_rowsEntryList )
          {
            ++rowOffset;

            DataETAP       itsData = d_etapDataList[ rowOffset ];


            for( int icol=0; icol < aTgtRow.Cells.Count ; icol++ )
            {
              Cell aTgtCell = aTgtRow.Cells[ icol ];
              Paragraph aTgtPara = new Paragraph( aDoc );
              {
                aTgtCell.ChildNodes.Add( aTgtPara );

                ParagraphAlignment aTgtFmt  = ParagraphAlignment.Left;
                string             sCtent   = null;

                switch( icol )
                {
                  case 0: // etappe num
                  {
                    aTgtFmt = ParagraphAlignment.Right;

                    sCtent = itsData.sEtapNum;
                    break;
                  }

                  case 1: // etappe stand
                  {
                    sCtent = itsData.sEtpStatus;
                    break;
                  }

                  case 2: // etappe datum
                  {
                    sCtent = itsData.sDatum;
                    break;
                  }

                  case 3: // etappe beschreibung
                  {
                    sCtent = itsData.sDesc;
                    break;
                  }
                }


                // Applied to every entry paragraph, including ones that stay empty, before any run
                // is added.
                ConfiguredPrintBlock.ApplyBreakFontNameAndSizeASMZ(ConfiguredPrintBlock.PrintContext.eEtappen, aTgtPara);

                aTgtPara.ParagraphFormat.Alignment = aTgtFmt;

                // A null or empty field leaves the cell with an empty paragraph rather than an
                // empty run.
                if( !String.IsNullOrEmpty(sCtent) )
                {
                  Run aCtent = new Run( aDoc, sCtent );
                  ApplyEtapEntryFontNameAndSize( aCtent );

                  aTgtPara.ChildNodes.Add( aCtent );
                }
              }
            }
          }
        }
      }
    }

  }
}
