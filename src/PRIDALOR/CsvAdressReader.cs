/*
 * Reads a delimited text file into one header row and a list of data rows for CsvAdressImporter.
 * The first line is split plainly, while later lines keep double-quoted sections together; every
 * double quote is then removed from each field. Each call replaces OutHdData.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows;

namespace PRIDALOR
{
    public class CsvAdressReader
    {
        public List<string[]>    OutHdData;
        public List<string[]>    OutAdData;

        public CsvAdressReader()
        {
        }

        /// <summary>
        /// Reads with Encoding.Default. A data row with the header's field count or fewer is kept,
        /// and a row with more fields is left out. An empty data line becomes one empty field and
        /// is kept. An unlisted separator leaves sc null, and string.Split(null) then splits on
        /// white space.
        /// </summary>
        public void ReadData( string sFNm, CsvAdressImporter.CsvSepE eSepChar )
        {
            char[]       sc       = null;

            switch ( eSepChar )
            {
                case CsvAdressImporter.CsvSepE.eComma:             sc = new char[] { ',' };      break;
                case CsvAdressImporter.CsvSepE.eSemicolon:         sc = new char[] { ';' };      break;
                case CsvAdressImporter.CsvSepE.eCommaOrSemicolon:  sc = new char[] { ',', ';' }; break;
                case CsvAdressImporter.CsvSepE.eTabulator:         sc = new char[] { '\t' };     break;
            }

            OutHdData            =  new List<string[]>();
            using ( var sWriter  =  new StreamReader( sFNm, Encoding.Default ) )
            {
               int n, nF;
               n            =  0;
               var iaF      =  new List<int>();
               var iaT1     =  new List<int>();
               int nOHD     =  0;
               string ztext;

               while( null != ( ztext = sWriter.ReadLine() ) )
               {
                  n++;
                  bool isFirstLine  =  n == 1;
                  if( isFirstLine )
                  {
                     string[] sA    =  ztext.Split( sc );
                     string[] sA1   =  RemoveGuillmmets( sA );
                     nOHD           =  sA1.Length;
                     OutHdData.Add( sA1 );
                     // OutAdData is created here, so it is reset only when the file has at least
                     // one line.
                     OutAdData      =  new List<string[]>();
                  }
                  else
                  {
                     string[] sA    =  SplitQuoted( ztext, sc );
                     string[] sA1   =  RemoveGuillmmets( sA );
                     nF             =  sA1.Length;
                     if( nOHD == nF )
                         OutAdData.Add( sA1 );
                     else if( nF < nOHD )
                     {
                        OutAdData.Add( sA1 );
                        iaT1.Add( n );
                     }
                     else
                        iaF.Add( n );
                  }
               } // while()
            } // using sWriter
        }

        private string[] RemoveGuillmmets( string[] strArr )
        {
            string[] sT = new string[strArr.Length];
            for( int i = 0; i < strArr.Length; ++i )
               sT[i]  =  RemoveGuillmmets( strArr[i] );
            return sT;
        }

        private string RemoveGuillmmets( string sT )
        {
            string s = sT.Replace( "\"", "" );
            return s;
        }

        /// <summary>
        /// Splits on any char in sc outside double quotes; quote chars stay in the field and toggle
        /// the state. Example with ',': the line "Muster, Hans",Bern gives the fields "Muster,
        /// Hans" (quotes included) and Bern.
        /// </summary>
        private static string[] SplitQuoted( string sT, char[] sc )
        {
            if( sc == null )
               return sT.Split( sc );
            var parts = new List<string>();
            var sb    = new StringBuilder();
            bool inQ  = false;
            foreach( char c in sT )
            {
               if( c == '"' )
                  inQ = !inQ;
               if( !inQ && Array.IndexOf( sc, c ) >= 0 )
               {
                  parts.Add( sb.ToString() );
                  sb.Clear();
               }
               else
                  sb.Append( c );
            }
            parts.Add( sb.ToString() );
            return parts.ToArray();
        }
    } // class CsvAdressReader
}
