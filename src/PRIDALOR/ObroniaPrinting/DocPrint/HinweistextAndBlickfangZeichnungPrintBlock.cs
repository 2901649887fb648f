/*
 * Prints a KatalogPosition's Hinweistext lines and its Blickfangzeichnung image in a small table.
 * SetData extracts both only when there are hint lines or an image. BuildDocElements asks the base
 * class for a table with one row, or two rows when both are present. AppendPrint adds spacing,
 * inserts the table only when SetDoInsert(true) was called, and fills it. Hint lines go into the
 * first row; the image goes into the first row when there is no hint and into the second
 * otherwise. The image is inserted through the DocumentBuilder and then rescaled against fixed
 * millimetre limits.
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
  public class HinweistextAndBlickfangZeichnungPrintBlock : KatalogRandspaltePrintBlock, IPrintableBlock
  {
    // key fields for iface IPrintableBlock
    private const bool d_useBkColors = false;  
    
    /// <summary>
    /// Holds the position number in eShortGerman format; it stays empty until SetData extracts
    /// data.
    /// </summary>
    private string d_sPosNum="";
    private readonly System.Drawing.Color         d_bkCol        = System.Drawing.Color.LightGray;



    // data EXTRACT:
    private DataIMAGE             d_imgData;
    /// <summary>
    /// d_hintData and d_imgData are each null when absent; BuildDocElements and AppendPrint branch
    /// on which of them are set.
    /// </summary>
    private BlickfangDataHINT     d_hintData;

    // build support:
    private bool        d_doInsert;
    private Paragraph   dp_imgPara;

    // outputs / results
    private Aspose.Words.Tables.Table             d_tabRand;

    private Aspose.Words.Tables.Row               d_rowTitle;
    private Aspose.Words.Tables.Row               d_rowColumnsHeader;
    private List<Aspose.Words.Tables.Row>         d_rowsEntryList;
    
    
    // formatting:
    private void ApplyImageTitleFontNameAndSize( Aspose.Words.Inline aInl )
    {
      aInl.Font.Name          = d_sFontName;
      aInl.Font.Size          = d_fontSize;
      aInl.Font.Color         = System.Drawing.Color.LightGray;
    }

    private void ApplyImageColHeaderFontNameAndSize( Aspose.Words.Inline aInl )
    {
      aInl.Font.Name          = d_sFontName;
      aInl.Font.Size          = d_fontSize;
      aInl.Font.Color         = System.Drawing.Color.LightGray;
    }

    private void ApplyRandspalteEntryFontNameAndSize( Aspose.Words.Inline aInl )
    {
      aInl.Font.Name          = d_sFontName;
      aInl.Font.Size          = d_fontSize;
      aInl.Font.Color         = System.Drawing.Color.LightGray;
    }



    // ********************************************************
    public void SetDoInsert( bool doInsert )
    {
      // When false, AppendPrint still fills the table but does not add it to the body.
      d_doInsert = doInsert;
    }

    public override void InitializeFrom( PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts )
    {
      base.InitializeFrom(itsFact, config, pOpts);
    }


    /// <summary>
    /// Hint lines alone or an image alone are enough to trigger extraction; with neither, the data
    /// fields and d_sPosNum keep their previous values.
    /// </summary>
    public void SetData( KatalogPosition d5Pos )
    {
      // image can be NULL !
      if( d5Pos.Hinweistext.CountTextzeilen != 0 || d5Pos.Blickfangzeichnung != null )
      {
        ExtractData( d5Pos, out d_hintData, out d_imgData );

        d_sPosNum   = d5Pos.Posnum.ToString(eToStringFormat.eShortGerman);
      }
    }
    
    
    public void BuildDocElements( Aspose.Words.Document aDoc )
    {
      if( d_hintData != null || d_imgData != null  )
      {
        System.Drawing.Color aTgtColor = System.Drawing.Color.Transparent; 

        // we distinguish cases:
        //   hint data has primacy, image alone occupies first row only
        int rawRows = 1;

        // One row holds either piece on its own; with both present, the hint takes row 0 and the
        // image row 1.
        if( d_hintData != null && d_imgData != null )
        {
          // image on second row
          rawRows = 2;
        }
          
        d_tabRand = BuildTableRand( aDoc, rawRows, aTgtColor, false, d_bkCol, out d_rowTitle, out d_rowColumnsHeader, out d_rowsEntryList );
      }
    }

    /// <summary>
    /// Returns null until BuildDocElements has built the table. After AppendPrint the table holds
    /// the hint and image content even if it was not inserted into the body.
    /// </summary>
    public Aspose.Words.Tables.Table GetRandTable()
    {
      return d_tabRand;
    }

    public void AppendPrint( Aspose.Words.Document aDoc,  DocumentBuilder aDocBld, AppendPrintParams aParams)
    {
      if( d_hintData != null || d_imgData != null  )
      {
        if( d_tabRand != null)
        {
          Aspose.Words.Body aTgtBody = aDoc.Sections[ aDoc.Sections.Count -1 ].Body;

          // The spacer is exactly 1 mm (about 2.8 pt) high and kept with the next node.
          Paragraph aBrk = new Paragraph( aDoc );
          {
            aBrk.ParagraphFormat.LineSpacingRule        = LineSpacingRule.Exactly;
            aBrk.ParagraphFormat.LineSpacing            = Aspose.Words.ConvertUtil.MillimeterToPoint( 1 );
            aBrk.ParagraphFormat.KeepWithNext           = true;

            Run aEtc2 = new Run( aDoc,"" );
            aBrk.ChildNodes.Add( aEtc2 );
          }
          aTgtBody.ChildNodes.Add( aBrk );
        
          // TABLE
          if( d_doInsert == true )
          {
            // Shifts the table right by DevisPosCellWs.d_mmPOS millimetres and narrows the first
            // cell of every row by 30 mm, about 85 pt.
            d_tabRand.LeftIndent = Aspose.Words.ConvertUtil.MillimeterToPoint( DevisPosCellWs.d_mmPOS );

            int rowOffset= 0;
            foreach( Aspose.Words.Tables.Row aTgtRow in d_tabRand.Rows )
            {
              ++rowOffset;

              Cell aTgtCell = aTgtRow.Cells[ 0 ];

              double dRandMm = 30.0;
              {
                aTgtCell.CellFormat.Width = aTgtCell.CellFormat.Width - Aspose.Words.ConvertUtil.MillimeterToPoint( dRandMm );
              }
            }

            aTgtBody.ChildNodes.Add( d_tabRand );
          }

          // The 6 mm trailing gap is added whether or not the table was inserted.
          Paragraph aEtc1 = new Paragraph( aDoc );
          {
            aEtc1.ParagraphFormat.LineSpacingRule        = LineSpacingRule.Exactly;
            aEtc1.ParagraphFormat.LineSpacing            = Aspose.Words.ConvertUtil.MillimeterToPoint( 6 );
          }
          aTgtBody.ChildNodes.Add( aEtc1 );


          // Stays -1.0. It is the width bound that the fit tests below compare against, so
          // widthSpecFits comes out true for any image with a positive width.
          double        dRandWs   = -1.0;

          // Init/Build VIEW COMPONENTS:
          //
          // We're using a table - all labels, col headers, line items
          // are singular text. Therefore we can simply append one after
          // the other without explicit formatting.
          // For the image the DocBldr has to navigate to its paragraph.

          if( d_rowsEntryList != null && d_rowsEntryList.Count > 0 )
          {
            int rowOffset = -1;
         
            foreach( Aspose.Words.Tables.Row aTgtRow in d_rowsEntryList )
            {
              ++rowOffset;

              Boolean doHint = false;
              Boolean doImg  = false;

              // Row 0 takes the hint if there is one, otherwise the image; row 1 exists only when
              // both are present, and then it takes the image.
              if( rowOffset == 0 )
              {
                if( d_hintData != null )
                {
                  doHint = true;
                }
                else if( d_imgData != null )
                {
                  doImg = true;
                }
              }
              
              if( rowOffset == 1 )
              {
                // can only be AND second to last
                doImg = d_imgData != null;
              }

              // Only column 0 receives content; any other cell gets an empty paragraph.
              for( int icol=0; icol < aTgtRow.Cells.Count ; icol++ )
              {
                Cell aTgtCell = aTgtRow.Cells[ icol ];
                Paragraph aTgtPara = new Paragraph( aDoc );
                {
                  aTgtCell.ChildNodes.Add( aTgtPara );

                  if( icol == 0 )
                  {
                    if( doHint == true )
                    {                  
                      aTgtPara.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                      // Lines are joined by line breaks inside one italic paragraph, with no break
                      // after the last: three lines give L1, break, L2, break, L3.
                      int ctlins = d_hintData.HintLines.Count();
                      int tlcntr = 0;

                      foreach( String sH in d_hintData.HintLines )
                      {
                        ++tlcntr;

                        Run etc = new Run( aDoc, sH );
                        ApplyFontNameAndSize( etc );
                        etc.Font.Italic = true;

                        aTgtPara.ChildNodes.Add( etc );

                        if( tlcntr != ctlins )
                        {
                          Run etcBrk = new Run( aDoc, ControlChar.LineBreak );
                          aTgtPara.ChildNodes.Add( etcBrk );
                        }
                      }
                    }


                    if( doImg == true )
                    {
                      // A null byte array leaves the cell with an empty, right-aligned paragraph.
                      byte[] dataB = d_imgData.DataBytes;
                      
                      aTgtPara.ParagraphFormat.Alignment = ParagraphAlignment.Right;

                      // important to have a set size not to 'fat' the 
                      // re-loaded file when we try to save a final doc 
                      // back to Mng !
                      if( dataB != null )
                      {
                        // InsertImage places the shape at the builder's cursor, so the builder
                        // must first move into this cell's paragraph.
                        aDocBld.MoveTo( aTgtPara ); // for image drawing !

                        // Overwrites the display spec held by the base class, so the fixed-width
                        // insert and sizing path below is the one taken here.
                        d_showSpec = ImgShowSpec.eStretchToFixWidth;

                        var imgHorPos = Aspose.Words.Drawing.RelativeHorizontalPosition.Character;
                        var imgVerPos = Aspose.Words.Drawing.RelativeVerticalPosition.Paragraph;

                        double imgHorOfs = 0.0;
                        double imgVerOfs = 0.0;

                        double autoWidth  = -1.0;
                        double autoHeight = -1.0;

                        // The limits are 27 mm high (about 76.5 pt) and 36 mm wide (about 102.05
                        // pt).
                        double maxHeight = Aspose.Words.ConvertUtil.MillimeterToPoint( 27.0 );
                        double maxWidth  = Aspose.Words.ConvertUtil.MillimeterToPoint( 36.0 );

                        Aspose.Words.Drawing.WrapType aWrapType = Aspose.Words.Drawing.WrapType.Inline;
                        
                        Aspose.Words.Drawing.Shape         aShp = null;

                        if( d_showSpec == ImgShowSpec.eStretchToFixHeight )
                        {
                          aWrapType = Aspose.Words.Drawing.WrapType.Inline;
                          aShp = aDocBld.InsertImage( dataB, imgHorPos, imgHorOfs, imgVerPos, imgVerOfs, autoWidth, maxHeight, aWrapType ); 
                        }

                        if( d_showSpec == ImgShowSpec.eStretchToFixWidth )
                        {
                          aWrapType = Aspose.Words.Drawing.WrapType.Inline;
                          // The image is inserted inline with width maxWidth and with the -1.0
                          // held in autoHeight as its height.
                          aShp = aDocBld.InsertImage( dataB, imgHorPos, imgHorOfs, imgVerPos, imgVerOfs, maxWidth, autoHeight, aWrapType ); 
                        }

                        Boolean        isInline = aShp.IsInline;
                        var            origW3   = aShp.ImageData.ImageType;
                        double         resol    = aShp.ImageData.ImageSize.HorizontalResolution;
                        // iSize holds the image's own dimensions in points; the shape's size is
                        // compared against it below.
                        var iSize = aShp.ImageData.ImageSize;

                        // These are the ratios of inserted size to native size; for example, a 100
                        // pt high image inserted 50 pt high gives an origHeightScaleFactor of 0.5.
                        double origHeightScaleFactor = aShp.Height / iSize.HeightPoints;
                        double origWidthScaleFactor  = aShp.Width  / iSize.WidthPoints;

                        // stretched size required according to image fitting spec
                        // after inserting image (inline) of orig size:

                        double newHeightScaleFactor = 0.0;
                        double newWidthScaleFactor  = 0.0;
                        {
                          Boolean heightSpecFits = true;
                          Boolean widthSpecFits  = true;

                          // In the fixed-height case, used directly or as the fallback of
                          // eKeepOrigSizeIf, the height factor maps the native height onto
                          // maxHeight.
                          if( d_showSpec == ImgShowSpec.eStretchToFixHeight || ( d_showSpec == ImgShowSpec.eKeepOrigSizeIf && d_showSpecFallback == ImgShowSpec.eStretchToFixHeight ) )
                          {
                            newHeightScaleFactor = maxHeight / iSize.HeightPoints;
                            newWidthScaleFactor  = dRandWs   / iSize.WidthPoints;

                            // Each SpecFits flag is true when the native dimension is larger than
                            // its bound, that is, when the original size is over the limit.
                            heightSpecFits = iSize.HeightPoints > maxHeight;
                            widthSpecFits  = iSize.WidthPoints  > dRandWs;
                          }

                          // newHeightScaleFactor reduces to origHeightScaleFactor, because tmp is
                          // divided back by the same native height. Example: a native 200 × 100 pt
                          // image inserted 50 pt high gives a height factor of 0.5 and a width
                          // factor of 102.05 / 200 ≈ 0.51.
                          if( d_showSpec == ImgShowSpec.eStretchToFixWidth || ( d_showSpec == ImgShowSpec.eKeepOrigSizeIf && d_showSpecFallback == ImgShowSpec.eStretchToFixWidth ) )
                          {
                            // --> careful: this is the pic inserted height: the orig pic size is bigger
                            double tmp = iSize.HeightPoints * origHeightScaleFactor;

                                  newHeightScaleFactor = tmp / iSize.HeightPoints;
                            newWidthScaleFactor  = maxWidth / iSize.WidthPoints;

                            heightSpecFits = iSize.HeightPoints > maxHeight;
                            widthSpecFits  = iSize.WidthPoints  > dRandWs;
                          }

                          // Wherever both sides are scaled together, the smaller factor is used so
                          // the aspect ratio is kept; in the example, min(0.5, 0.51) = 0.5 gives a
                          // 100 × 50 pt shape.
                          double effectiveScaleFactor = Math.Min( newHeightScaleFactor, newWidthScaleFactor );
                          double effectiveScaleFactor_or = Math.Max( newHeightScaleFactor, newWidthScaleFactor );

                          // True only when neither native dimension is over its bound.
                          Boolean origSizeFits = heightSpecFits == false && widthSpecFits == false;
                          // else sizes have to be scaled below

                          if( d_showSpec == ImgShowSpec.eKeepOrigSizeIf && origSizeFits == true )
                          {
                            // For eKeepOrigSizeIf with an image that fits, the native size
                            // replaces the size set at insert time.
                            aShp.Height = iSize.HeightPoints;
                            aShp.Width  = iSize.WidthPoints;
                          }
                          else
                          {
                            // eKeepOrigSizeIf with an image that does not fit uses
                            // d_showSpecFallback; any other spec is used as it is.
                            ImgShowSpec actImgShowSpec = d_showSpec == ImgShowSpec.eKeepOrigSizeIf 
                                                       ? d_showSpecFallback 
                                                       : d_showSpec 
                                                       ;
                            if( actImgShowSpec == ImgShowSpec.eStretchToFixHeight )
                            {
                              // Fixed height with the native height over the limit: if both
                              // dimensions are over, both are scaled by the smaller factor; if
                              // only the height is over, just the width is set from the height
                              // factor and the height keeps its inserted value.
                              if( heightSpecFits == true )
                              {
                                if( widthSpecFits == true )
                                {
                                  aShp.Height = iSize.HeightPoints * effectiveScaleFactor;
                                  aShp.Width  = iSize.WidthPoints  * effectiveScaleFactor;
                                }
                                else
                                {
                                  // height OK: scale by height factor
                                  aShp.Width  = iSize.WidthPoints  * newHeightScaleFactor;
                                }
                              }
                              else
                              {
                                // Height within the limit and width over it: the smaller factor
                                // decides. If the height factor is smaller, only the width
                                // changes; otherwise both sides use the width factor.
                                if( widthSpecFits == true )
                                {
                                  // height not OK: scale by the smaller scale factor
                                  if( newHeightScaleFactor < newWidthScaleFactor )
                                  {
                                    aShp.Width  = iSize.WidthPoints  * newHeightScaleFactor;
                                  }
                                  else
                                  {
                                    aShp.Height = iSize.HeightPoints * newWidthScaleFactor;
                                    aShp.Width  = iSize.WidthPoints  * newWidthScaleFactor;
                                  }
                                }
                              }

                              // Both dimensions within their bounds: both are scaled by the
                              // smaller factor.
                              if( heightSpecFits == false && widthSpecFits == false )
                              {
                                aShp.Height = iSize.HeightPoints  * effectiveScaleFactor;
                                aShp.Width  = iSize.WidthPoints   * effectiveScaleFactor;
                              }
                            }

                            if( actImgShowSpec == ImgShowSpec.eStretchToFixWidth )
                            {
                              // Fixed width with both dimensions over their bounds: uniform
                              // scaling by the smaller factor, as in the worked example.
                              if( heightSpecFits == true )
                              {
                                if( widthSpecFits == true )
                                {
                                  aShp.Width  = iSize.WidthPoints  * effectiveScaleFactor;
                                  aShp.Height = iSize.HeightPoints * effectiveScaleFactor;
                                }
                              }

                              // Width over and height within: only the height is set from the
                              // width factor, and the width keeps the maxWidth it was inserted
                              // with.
                              if( widthSpecFits == true && heightSpecFits == false )
                              {
                                aShp.Height = iSize.HeightPoints * newWidthScaleFactor;
                              }
                          
                              // Width within and height over: the smaller factor decides. If the
                              // width factor is smaller, only the height changes; otherwise both
                              // sides use the height factor.
                              if( widthSpecFits == false )
                              {
                                if( heightSpecFits == true )
                                {
                                  if( newWidthScaleFactor < newHeightScaleFactor )
                                  {
                                    aShp.Height = iSize.HeightPoints  * newWidthScaleFactor;
                                  }
                                  else
                                  {
                                    aShp.Width  = iSize.WidthPoints   * newHeightScaleFactor;
                                    aShp.Height = iSize.HeightPoints  * newHeightScaleFactor;
                                  }
                                }
                              }

                              // Both dimensions within their bounds: both are scaled by the
                              // smaller factor.
                              if( widthSpecFits == false && heightSpecFits == false )
                              {
                                aShp.Width  = iSize.WidthPoints  * effectiveScaleFactor;
                                aShp.Height = iSize.HeightPoints * effectiveScaleFactor;
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }
}
