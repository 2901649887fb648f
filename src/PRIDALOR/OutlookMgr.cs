/*
 * Lets the user pick people and organisations in Outlook's select-names dialog and turns the picks
 * into SerialAdEntry records. The Outlook application, its MAPI session and one reusable dialog
 * are held in static fields. CheckOutlookExistence creates them lazily and must run before
 * DoSelectionDialog, which otherwise returns an empty list; End releases them again.
 * DoSelectionDialog sets up and shows the dialog, ExtractRecipientItems sorts each selected
 * recipient into contact items, Exchange users or ready-built entries, and the Build helpers map
 * those onto SerialAdEntry in the requested format. Problems met on the way are collected as text
 * and shown in message boxes afterwards.
 */
using System;
using System.Collections.Generic;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using System.Windows;
using System.Diagnostics;

namespace PRIDALOR
{
    public class OutlookMgr
    {
        // Application process name
        private const string sMS01 = "OUTLOOK";

        // object instances 
        private static Outlook.Application d_oapp = null;
        private static string d_appVers = "";
        /// <summary>
        /// MAPI session taken from the application; FindAdressListByName searches its address lists
        /// and ReleaseAll logs it off.
        /// </summary>
        private static Outlook.NameSpace d_appSess = null;
        /// <summary>
        /// One dialog instance is reused across calls, which is why DoSelectionDialog first clears
        /// the recipients left from the previous call.
        /// </summary>
        private static Outlook.SelectNamesDialog d_oSelDlg = null;

        // ----------------------------------------------------------
        public enum eContactExtractFormat
        {
            /// <summary>
            /// eAll fills every field; the other values fill only name and postal address, only the
            /// phone, or only the e-mail.
            /// </summary>
            ePostalOnly,
            eTelOnly,
            eEMailOnly,
            eAll
        }
        // ===================================================================================

        public static void CheckOutlookExistence ()
        {
            // Each object is created only while its field is null, so repeated calls reuse the
            // existing connection, and after End all three are rebuilt. When no application object
            // can be obtained, the message from GetOutlookApplicationObject is thrown as a plain
            // Exception.
            if ( d_oapp == null )
            {
                string sErr;
                d_oapp = GetOutlookApplicationObject ( out sErr );
                if ( d_oapp == null )
                    throw new Exception ( sErr );
            }
            if ( d_appSess == null )
                d_appSess = d_oapp.GetNamespace ( "MAPI" );
            if ( d_oSelDlg == null )
                d_oSelDlg = d_appSess.GetSelectNamesDialog ( );
        }
        // ===================================================================================

        public static void End ()
        {
            // Releases dialog, session and application, logging the session off first.
            ReleaseAll ( /* isAfterException = */ false);
        }
        // ===================================================================================

        private static void MyQuitMethod ()
        {

            ReleaseAll ( /* isAfterException = */ false);

        } // MyQuitMethod
        // ===================================================================================

        public static List<SerialAdEntry> DoSelectionDialog ( string sInitAdBookName, 
                                            bool allowInitListOnly, bool allowMultiSelect, eContactExtractFormat eFmt)
        {
            // Stays empty when CheckOutlookExistence has not created the dialog.
            List<SerialAdEntry> serList = new List<SerialAdEntry> ( );

            // Reset selected persons
            if ( d_oSelDlg != null )
            {
                if ( d_oSelDlg.Recipients.Count != 0 )
                {
                    // Outlook collections are 1-based, so removing index 1 until the count reaches
                    // zero clears the recipients left from the previous call.
                    while ( d_oSelDlg.Recipients.Count != 0 )
                    {
                        d_oSelDlg.Recipients.Remove ( 1 );
                    };
                }

                // The "initial" address book (we take the 1st one from all config dialogs Microsoft.Office.Interop.Outlook.SelectNamesDialog)
                Outlook.AddressList initialAdressList = null;

                // If an init address book name has been passed, find it and link it
                if ( !string.IsNullOrEmpty ( sInitAdBookName ) )
                {
                    // Returns null when no address list matches the name; the dialog then keeps
                    // whatever initial list it already had.
                    initialAdressList = FindAdressListByName ( sInitAdBookName );
                }

                // set init address book
                if ( initialAdressList != null )
                {
                    d_oSelDlg.InitialAddressList = initialAdressList;
                }

                // Set whether to show only init address book
                if ( allowInitListOnly )
                {
                  // The dialog is limited to the initial list only when such a list was found;
                  // otherwise the flag is left unchanged.
                  if ( initialAdressList != null )
                    d_oSelDlg.ShowOnlyInitialAddressList = allowInitListOnly;
                }

                // (Dis)allow multiselect from init. address book
                if (
                       ! allowMultiSelect
                     )
                {
                    // Single selection: no recipient well is shown and only one entry can be
                    // picked.
                    d_oSelDlg.AllowMultipleSelection = false;
                    d_oSelDlg.NumberOfRecipientSelectors = Outlook.OlRecipientSelectors.olShowNone;
                }
                else
                {
                    d_oSelDlg.AllowMultipleSelection = true;
                    // Multi-selection collects picks in the To well, whose label is replaced
                    // below.
                    d_oSelDlg.NumberOfRecipientSelectors = Outlook.OlRecipientSelectors.olShowTo;
                    d_oSelDlg.ToLabel = "PRIDALOR";
                }

                // Do the selection dialog
                bool bOk = d_oSelDlg.Display ( );

                // container for data
                List<string> infolist = null;
                List<string> errlist = null;

                // anything selected
                if ( bOk )
                {
                    // Display returned true, meaning the user confirmed the dialog, so the
                    // selected recipients are read.
                    Outlook.Recipients rl = d_oSelDlg.Recipients;
                    if ( rl != null )
                    {
                        // extract 
                        List<Outlook.ExchangeUser> exuList;
                        List<Outlook.ContactItem> ctList;
                        List<SerialAdEntry> serAdList;
                        // ExtractRecipientItems leaves all three item lists null when nothing was
                        // selected, hence the null checks below.
                        ExtractRecipientItems ( rl, out exuList, out ctList, out serAdList, out infolist, out errlist );

                        if ( ctList != null )
                            foreach ( Outlook.ContactItem ct in ctList )
                            {
                                // Contacts are converted first, then Exchange users, then the
                                // prebuilt entries, so the result is grouped by kind rather than
                                // kept in selection order. Each COM item is released as soon as it
                                // has been converted.
                                SerialAdEntry ser = BuildFromContactItem ( ct, eFmt );
                                serList.Add ( ser );

                                Marshal.ReleaseComObject ( ct );
                            }

                        if ( exuList != null )
                            foreach ( Outlook.ExchangeUser exu in exuList )
                            {
                                SerialAdEntry ser = BuildFromExchangeUser ( exu, eFmt );
                                serList.Add ( ser );

                                Marshal.ReleaseComObject ( exu );
                            }

                        if ( serAdList != null )
                            if ( serAdList.Count != 0 )
                            {
                                serList.AddRange ( serAdList );
                            }

                        Marshal.ReleaseComObject ( rl );
                    }

                }

                // clean up 
                if ( initialAdressList != null )
                {
                    // FindAdressListByName kept the matching list alive for the dialog; it is
                    // released here together with the dialog's reference to it.
                    Marshal.ReleaseComObject ( initialAdressList );
                    Marshal.ReleaseComObject ( d_oSelDlg.InitialAddressList );
                }

                // show messages
                if ( errlist != null )
                  if ( errlist.Count != 0 )
                  {
                      string caption = "Fehler bei Übernahme von Adressen";
                      string caption2 = "Folgende Fehler sind aufgetreten";
                      // Errors are shown before informational notes.
                      ShowMessageList ( caption, caption2, MessageBoxImage.Error, errlist );
                  }

                if ( infolist != null )
                  if ( infolist.Count != 0 )
                  {
                      string caption = "Inforrmation zur Übernahme von Adressen";
                      string caption2 = "Hinweise";
                      ShowMessageList ( caption, caption2, MessageBoxImage.Information, infolist );
                  }

            }

            // In single-select mode only one entry is kept. Entries are removed from the front, so
            // the last one survives; for example, three entries lose the first two.
            if ( !allowMultiSelect )
              if ( serList.Count > 1 )
            {
                while ( serList.Count != 1 )
                {
                    serList.RemoveAt ( 0 );
                }

            }

            return serList;
        } // DoSelectionDialog


        // -----------------------------------------------------------------------------------

        private static void ExtractRecipientItems ( Outlook.Recipients recList, out List<Outlook.ExchangeUser> exuList,
                                                            out List<Outlook.ContactItem> ctList, out List<SerialAdEntry> serAdList, out List<string> sInfoList, out List<string> sErrorList )
        {
            // Both message lists are always created, while the three item lists stay null when
            // nothing was selected. The caller converts and releases the COM items returned in
            // exuList and ctList.
            exuList = null;
            ctList = null;
            serAdList = null;
            sInfoList = new List<string> ( );
            sErrorList = new List<string> ( );

            if ( recList.Count == 0 )
            {
                sInfoList.Add ( "Keine Einträge ausgewählt!" );
                return;
            }

            exuList = new List<Outlook.ExchangeUser> ( );
            ctList = new List<Outlook.ContactItem> ( );
            serAdList = new List<SerialAdEntry> ( );

            // recipients
            for ( int iRec = 1; iRec <= recList.Count; iRec++ )
            {
                // Recipient indexes run from 1 to Count, as in all Outlook collections.
                Outlook.Recipient rec = recList [ iRec ];

                var recTp = rec.Type;

                // Type : anezeige im Namensauswahldialog
                // 1 = olTo
                // 2 = olCC
                // 3 = olBCC

                // addres entry for recipient
                Outlook.AddressEntry adEntry = rec.AddressEntry;

                #region allowed usertypes
                // allowed
                HashSet<Outlook.OlAddressEntryUserType> allowedUserTypes = new HashSet<Outlook.OlAddressEntryUserType> ( );

                // Only these four entry kinds are processed. Any other kind is reported as an
                // information message, not an error, and skipped after its COM objects are
                // released.
                allowedUserTypes.Add ( Outlook.OlAddressEntryUserType.olOutlookContactAddressEntry );
                allowedUserTypes.Add ( Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry );
                allowedUserTypes.Add ( Outlook.OlAddressEntryUserType.olOutlookDistributionListAddressEntry );
                allowedUserTypes.Add ( Outlook.OlAddressEntryUserType.olLdapAddressEntry );

                var adTp = adEntry.AddressEntryUserType;

                if ( ! allowedUserTypes.Contains ( adTp ) )
                {
                    // for each person/org

                    string errMsg = string.Format ( "Eintrag '{0}': Diese Art von Outlook-Einträgen ({1}) kann PRIDALOR nicht verarbeiten!", 
                                                                   adEntry.Name, adTp.ToString ( ) );
                    sInfoList.Add ( errMsg );

                    Marshal.ReleaseComObject ( adEntry );
                    Marshal.ReleaseComObject ( rec );

                    continue;
                }

                #endregion

                // A personal contact yields its ContactItem; when GetContact returns null, the
                // recipient is dropped without a message.
                if ( adTp == Outlook.OlAddressEntryUserType.olOutlookContactAddressEntry )
                {
                    // pretty much OUTLOOK representation

                    Outlook.ContactItem ctItem = adEntry.GetContact ( );

                    if ( ctItem != null )
                    { 
                        ctList.Add ( ctItem );
                    }
                }

                // Exchange user entries are treated the same way, via GetExchangeUser.
                if ( adTp == Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry )
                {
                    // pretty much OUTLOOK representation

                    Outlook.ExchangeUser exoItem = adEntry.GetExchangeUser ( );

                    if ( exoItem != null )
                    {
                       exuList.Add ( exoItem );
                    }
                }

                // Directory entries are tried in a fixed order, and bDone stops at the first
                // success: a contact item, then an Exchange user, then (when the entry type is
                // "Mobile") an entry that takes the address as phone number, and finally a
                // name-only entry. An entry with an empty name produces neither of the last two
                // and is dropped.
                if ( adTp == Outlook.OlAddressEntryUserType.olLdapAddressEntry )
                {
                    string sName = adEntry.Name;

                    // GAL entry may also not to have exchange user etc. we try to get info anyway

                    bool bDone = false;

                    if ( ! bDone )
                    {
                        Outlook.ContactItem ctItem = adEntry.GetContact ( );

                        if ( ctItem != null )
                        {
                            ctList.Add ( ctItem );
                            bDone = true;
                        }
                    }

                    if ( ! bDone )
                    {
                        Outlook.ExchangeUser exoItem = adEntry.GetExchangeUser ( );

                        if ( exoItem != null )
                        {
                            exuList.Add ( exoItem );
                            bDone = true;
                        }
                    }

                    if (!bDone) 
                      if (adEntry.Type == "Mobile")
                    {
                         string adNm = adEntry.Address;

                        SerialAdEntry se = BuildFromMobileData ( adEntry.Name, adEntry.Address );
                        if (se != null)
                        {
                            serAdList.Add ( se );
                            bDone = true;
                        }

                    }


                    if ( !bDone )
                    {
                        SerialAdEntry se = BuildFromEmptyData ( adEntry.Name );
                        if ( se != null )
                        {
                            serAdList.Add ( se );
                            bDone = true;
                        }

                    }

                }

                // Each member of an Outlook distribution list is handled by its own type. Exchange
                // users and contacts are resolved, or reported as errors when they cannot be. SMTP
                // members go through a fallback chain like directory entries, ending with an entry
                // built from name and e-mail address. Members of other types are skipped without a
                // message.
                if ( adTp == Outlook.OlAddressEntryUserType.olOutlookDistributionListAddressEntry )
                {
                    // Outlook distribution list

                    // ok
                    string sNm = adEntry.Name;

                    Outlook.AddressEntries sList = adEntry.Members;

                    // This is a Outlook Group
                    if ( sList != null )
                    {
                        for ( int it=1; it <= sList.Count; it++) 
                        {
                            Outlook.AddressEntry se = sList [ it ];
                            if ( se != null )
                            {
                                string nm = se.Name;

                                Outlook.AddressEntry addrEntry = se;
                                {
                                    var iTp = addrEntry.Type;

                                    Outlook.OlAddressEntryUserType oltyp = addrEntry.AddressEntryUserType;

                                    if ( oltyp == Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry )
                                    {

                                        Outlook.ExchangeUser exu = addrEntry.GetExchangeUser ( );
                                        if (exu != null)
                                        {
                                           exuList.Add ( exu );

                                        } else {

                                            // In the message, {1} is the member name, {0} the
                                            // group name and {2} the type string of the group
                                            // entry, not of the member.
                                            string msg = string.Format( "{1} aus Gruppe {0}, Adresse (Exchange-User) nicht gefunden ({2})!", sNm, nm, adEntry.Type );
                                            sErrorList.Add ( msg );
                                        }

                                    }
                                    if ( oltyp == Outlook.OlAddressEntryUserType.olOutlookContactAddressEntry )
                                    {
                                        Outlook.ContactItem con = addrEntry.GetContact ( );

                                        if (con != null)
                                        {
                                            ctList.Add ( con );

                                        } else {

                                            string msg = string .Format( "{1} aus Gruppe {0}, Adresse (Contact Item) nicht gefunden ({2})!", sNm, nm, adEntry.Type );
                                            sErrorList.Add ( msg );
                                        }
                                    }

                                    // complex
                                    if ( oltyp == Outlook.OlAddressEntryUserType.olSmtpAddressEntry )
                                    {
                                        bool bDone = false;

                                        if ( !bDone )
                                        {
                                            Outlook.ContactItem ctItem = addrEntry.GetContact ( );

                                            if ( ctItem != null )
                                            {
                                                ctList.Add ( ctItem );
                                                bDone = true;
                                            }
                                        }

                                        if ( !bDone )
                                        {
                                            Outlook.ExchangeUser exsItem = addrEntry.GetExchangeUser ( );

                                            if ( exsItem != null )
                                            {
                                                exuList.Add ( exsItem );
                                                bDone = true;
                                            }
                                        }

                                        if ( !bDone )
                                        {
                                            SerialAdEntry aEnt = BuildFromSmtpData ( addrEntry.Name, addrEntry.Address );
                                            if ( aEnt != null )
                                            {
                                                serAdList.Add ( aEnt );
                                            }


                                        }
                                    }


                                }
                                // Each member entry is released once it has been processed.
                                Marshal.ReleaseComObject ( se );
                            }
                        }

                    }

                }
                if ( adTp == Outlook.OlAddressEntryUserType.olExchangeDistributionListAddressEntry )
                {
                    // This is a distribution list (DL/DG) if we have an expansion folder type linked

                    string sName = adEntry.Name;

                    // The Exchange distribution list is only looked up and released; no entries
                    // are added from it.
                    Outlook.ExchangeDistributionList exList = adEntry.GetExchangeDistributionList ( );
                    if ( exList != null )
                    {
                        string nm = exList.Name;
                        var nm2 = exList.AddressEntryUserType;

                        Marshal.ReleaseComObject ( exList );
                    }

                }


                // Entry and recipient are released at the end of each pass; the skip branch above
                // releases them itself before continuing.
                Marshal.ReleaseComObject ( adEntry );



                Marshal.ReleaseComObject ( rec );
            }
        } // ExtractRecipientItems

        // -----------------------------------------------------------------------------------

        private static void ShowMessageList ( string sTitle, string sPre, MessageBoxImage msgT, List<string> sMsgList )
        {
           // Builds one bullet line "- text" per message, each ended by Environment.NewLine, under
           // the heading sPre followed by a colon and a blank line. Example: sPre "Hinweise" with
           // messages "a" and "b" shows "Hinweise:", a blank line, "- a" and "- b". Nothing is
           // shown for an empty list.
           if ( sMsgList.Count != 0 )
           { 
               string sMsg = "";
               foreach ( string s in sMsgList)
               {
                   sMsg += "- " ; 
                   sMsg += s;
                   sMsg += System.Environment.NewLine;
               }

               string allMsgs = string.Format( "{0}:\n\n{1}", sPre, sMsg);

               MessageBox.Show ( allMsgs, sTitle, MessageBoxButton.OK, msgT );
           }

        } // ShowMessageList
        // ===================================================================================

        private static Outlook.AddressList FindAdressListByName ( string sTrgBookNm )
        {
            // Walks the session's address lists, and the loop condition stops at the first match.
            // Returns null when there is no session or no list matches.
            Outlook.AddressList adList = null;

            if ( d_appSess != null )
            {
                Outlook.AddressLists coll = d_appSess.AddressLists;
                if ( coll != null )
                {
                    for ( int ix = 1; ix <= coll.Count && adList == null; ix++ )
                    {
                        Outlook.AddressList coll2 = coll [ ix ];
                        if ( coll2 != null )
                        {
                            // Outlook contact lists are matched by the address book name of their
                            // contacts folder, not by the list name.
                            if ( coll2.AddressListType == Outlook.OlAddressListType.olOutlookAddressList )
                            {
                                Outlook.MAPIFolder mapiFol = coll2.GetContactsFolder ( );
                                if ( mapiFol != null )
                                {
                                    string fName = mapiFol.AddressBookName;
                                    // string.Compare without options compares culture-aware and
                                    // case-sensitive, so the name must match in case.
                                    if ( string.Compare ( fName, sTrgBookNm ) == 0 )
                                    {
                                        adList = coll2;
                                    }

                                    Marshal.ReleaseComObject ( mapiFol );
                                }
                            }

                            // The global address list and Exchange containers are matched by their
                            // list name.
                            if ( coll2.AddressListType == Outlook.OlAddressListType.olExchangeGlobalAddressList )
                            {
                                string nm = coll2.Name;
                                if ( string.Compare ( nm, sTrgBookNm ) == 0 )
                                {
                                    adList = coll2;
                                }
                            }

                            if ( coll2.AddressListType == Outlook.OlAddressListType.olExchangeContainer )
                            {
                                string nm = coll2.Name;

                                if ( string.Compare ( nm, sTrgBookNm ) == 0 )
                                {
                                    adList = coll2;

                                }
                                else
                                {
                                    for ( int ixx = 1; ixx <= coll2.AddressEntries.Count; ixx++ )
                                    {
                                        Outlook.AddressEntry adEntry = coll2.AddressEntries [ ixx ];

                                        var tadEn = adEntry.AddressEntryUserType;
                                        var nametest = adEntry.Name;

                                        int xx = adEntry.Members != null ? adEntry.Members.Count : 0;
                                    }
                                }

                            }





                            // Lists that did not match are released; the matching one is returned,
                            // and the caller must release it.
                            if ( adList == null )
                            {
                                Marshal.ReleaseComObject ( coll2 );
                            }

                        }
                    }

                    // clean up
                    Marshal.ReleaseComObject ( coll );
                }
            }

            return adList;

        } // FindAdressListByName
        // ===================================================================================

        private static Outlook.Application GetOutlookApplicationObject ( out string sErr )
        {
            // Returns null with sErr set only when attaching to a running Outlook fails. Any
            // exception releases all static objects, without logging off, and is rethrown.
            Outlook.Application oApp = null;

            sErr = "";

            try
            {
                IntPtr mainWndHandle;
                bool isOlRunning = IsOutlookRunning ( out mainWndHandle );

                if ( isOlRunning )
                {
                    bool isNull = (mainWndHandle == IntPtr.Zero);

                    // A running instance is attached through the running object table; the as-cast
                    // yields null instead of throwing when the object has another type.
                    oApp = Marshal.GetActiveObject ( "Outlook.Application" ) as Outlook.Application;

                    if ( oApp == null )
                    {
                        sErr = "Fehler beim Verbinden auf das bereits laufende Outlook!";
                    }
                }
                else
                {
                    // No Outlook process was found, so a new instance is started through COM.
                    oApp = new Outlook.ApplicationClass ( );
                }

            }
            catch ( Exception ex )
            {
                ReleaseAll ( /* aae */ true );

                string sMsg = ex.Message;
                sErr = sMsg;

                throw ex;
            }

            return oApp;
        } // GetOutlookApplicationObject
        // ===================================================================================

        private static void ReleaseAll ( bool isAfterException )
        {
            // Objects are released in reverse order of creation (dialog, session, application),
            // and each field is set to null so CheckOutlookExistence recreates it.
            if ( d_oSelDlg != null )
            {
                Marshal.ReleaseComObject ( d_oSelDlg );
                d_oSelDlg = null;
            }

            if ( d_appSess != null )
            {
                // After an exception the session is only released, not logged off.
                if ( ! isAfterException )
                {
                    d_appSess.Logoff ( );
                }
                Marshal.ReleaseComObject ( d_appSess );
                d_appSess = null;
            }

            if ( d_oapp != null )
            {
                d_appVers = "";

                Marshal.ReleaseComObject ( d_oapp );
                d_oapp = null;
             }

        } // ReleaseAll
        // ===================================================================================

        private static bool IsOutlookRunning ( out IntPtr mainWndHandle )
        {
            bool bIsRunning = false;
            mainWndHandle = IntPtr.Zero;

            // Looks for processes named by sMS01; when several run, only the first one's main
            // window handle is returned.
            Process [] pl = Process.GetProcessesByName ( sMS01 );

            if ( pl.Length > 0 )
            {
                // In der Regel 1 Eintrag pl[0] vom Typ System.Diagnostic.Process

                Process process = pl [ 0 ];

                mainWndHandle = process.MainWindowHandle;

                // Reading MainModule can throw Win32Exception, for example for a process of
                // another user or bitness. It is ignored, and Outlook is still reported as
                // running.
                try
                {
                    ProcessModule pm = process.MainModule;
                    FileVersionInfo fv = pm.FileVersionInfo;

                    string s = fv.ProductName;
                    string s2 = fv.FileName;
                    int rev = fv.ProductMajorPart;
                    string vers = fv.ProductVersion;
                }
                catch ( System.ComponentModel.Win32Exception )
                {
                }

                bIsRunning = true;
            }
            return bIsRunning;
        }  // IsOutlookRunning
        // ===================================================================================

        #region build serial entry overloads
        private static SerialAdEntry BuildFromContactItem ( Outlook.ContactItem ct, eContactExtractFormat eFmt )
        {
            // Returns null when ct is null or eFmt is not one of the four formats.
            SerialAdEntry sEntry = null;

            if ( ct != null )
            {
                string fName = ct.FullName;
                string sStreet = ct.BusinessAddressStreet;
                string sPLZ = ct.BusinessAddressPostalCode;
                string sCity = ct.BusinessAddressCity;
                string sLand = ct.BusinessAddressCountry;
                string sPhone = ct.BusinessTelephoneNumber;
                string mailadr = ct.Email1Address;
                string mailname = ct.Email1DisplayName;

                string sEMail = "";
                // The e-mail comes from the first e-mail slot: the address itself for SMTP, the
                // display name for Exchange ("EX") entries, and empty for any other type.
                if ( ct.Email1AddressType == "SMTP" ) { sEMail = mailadr; }
                if ( ct.Email1AddressType == "EX" ) { sEMail = mailname; }


                switch ( eFmt )
                {
                    case eContactExtractFormat.eAll:
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, fName, sStreet, sPLZ, sCity, sLand, sPhone, sEMail );
                        break;

                    case eContactExtractFormat.eTelOnly:
                        // Phone-only and e-mail-only entries start blank and get just that one
                        // field set.
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, "", "", "", "" );
                        sEntry.STel = sPhone;
                        break;

                    case eContactExtractFormat.ePostalOnly:
                        // Postal-only keeps name, street, postcode and city but no country.
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, fName, sStreet, sPLZ, sCity );
                        break;

                    case eContactExtractFormat.eEMailOnly:
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, "", "", "", "" );
                        sEntry.SEMail = sEMail;
                        break;
                }
            }
            return sEntry;
        }  // BuildFromContactItem
        // ----------------------------------------

        private static SerialAdEntry BuildFromExchangeUser ( Outlook.ExchangeUser exu, eContactExtractFormat eFmt )
        {
            SerialAdEntry sEntry = null;

            if ( exu != null )
            {
                // First and last name are joined with a space, so a user with neither gives " ".
                string fName = exu.FirstName + " " + exu.LastName;

                string sStreet = exu.StreetAddress;
                string sPLZ = exu.PostalCode;
                string sCity = exu.City;
                // Exchange users supply no country here, so it is always empty.
                string sLand = "";
                string sPhone = exu.BusinessTelephoneNumber;
                string sEMail = exu.PrimarySmtpAddress;

                switch ( eFmt )
                {
                    case eContactExtractFormat.eAll:
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, fName, sStreet, sPLZ, sCity );
                        sEntry.STel = sPhone;
                        sEntry.SCountry = sLand;
                        sEntry.SEMail = sEMail;
                        break;

                    case eContactExtractFormat.ePostalOnly:
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, fName, sStreet, sPLZ, sCity );
                        break;

                    case eContactExtractFormat.eTelOnly:
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, "", "", "", "" );
                        sEntry.STel = sPhone;
                        break;

                    case eContactExtractFormat.eEMailOnly:
                        sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, "", "", "", "" );
                        sEntry.SEMail = sEMail;
                        break;
                }
            }
            return sEntry;
        }  // BuildFromExchangeUser

        /// <summary>
        /// Returns null when the name is empty; the e-mail is set only when present.
        /// </summary>
        private static SerialAdEntry BuildFromSmtpData( string sName, string sSmptEMail )
        {
            SerialAdEntry sEntry = null;

            if ( ! string.IsNullOrEmpty (sName ) )
            {
                sEntry = new SerialAdEntry ( SerialAdEntry.DataSourceE.eOutlook, sName, "", "", "");

                if (! string.IsNullOrEmpty( sSmptEMail)  )
                {                    
                    sEntry.SEMail = sSmptEMail;
                }

            }

            return sEntry;
        }  // BuildFromSmtpData

        /// <summary>
        /// Like BuildFromSmtpData, but the second value is stored as the phone number.
        /// </summary>
        private static SerialAdEntry BuildFromMobileData(string sName, string sMobileTel)
        {
            SerialAdEntry sEntry = null;

            if (!string.IsNullOrEmpty(sName))
            {
                sEntry = new SerialAdEntry(SerialAdEntry.DataSourceE.eOutlook, sName, "", "", "");

                if (!string.IsNullOrEmpty(sMobileTel))
                {
                    sEntry.STel = sMobileTel;
                }
            }

            return sEntry;
        }  // BuildFromMobileData

        /// <summary>
        /// Name-only entry, or null for an empty name; it is the last fallback for directory
        /// entries.
        /// </summary>
        private static SerialAdEntry BuildFromEmptyData(string sName)
        {
            SerialAdEntry sEntry = null;

            if (!string.IsNullOrEmpty(sName))
            {
                sEntry = new SerialAdEntry(SerialAdEntry.DataSourceE.eOutlook, sName, "", "", "");
                
            }

            return sEntry;
        }  // BuildFromEmptyData
        #endregion
    }
}
