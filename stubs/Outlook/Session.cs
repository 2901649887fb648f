// Stand-in for Microsoft.Office.Interop.Outlook (Application, NameSpace, SelectNamesDialog, Recipients, Recipient and
// the enums): Outlook is a host program that can't be had here. Written for PRIDALOR from its caller OutlookMgr; only
// the members it uses, plain classes, no COM. The address book lives in memory (StandInAddressBook), filled by the host.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlAddressListType { olOutlookAddressList, olExchangeGlobalAddressList, olExchangeContainer }

    public enum OlAddressEntryUserType
    {
        olExchangeUserAddressEntry, olExchangeDistributionListAddressEntry, olOutlookContactAddressEntry,
        olOutlookDistributionListAddressEntry, olLdapAddressEntry, olSmtpAddressEntry
    }

    public enum OlRecipientSelectors { olShowNone, olShowTo }

    // The stand-in's address book (Outlook's profile): the host adds lists and contacts, and plays the user who picks
    // names in the selection dialog.
    public static class StandInAddressBook
    {
        public static AddressLists Lists { get; } = new AddressLists();

        // Called by SelectNamesDialog.Display(): returns the entries the user picks; null = the dialog is cancelled.
        public static Func<SelectNamesDialog, IEnumerable<AddressEntry>> UserPicks { get; set; }

        // Adds a contact to the Outlook contacts list of that name (created if missing).
        public static AddressEntry AddContact(string addressBookName, ContactItem contact)
        {
            AddressList list = Lists.d_lists.Find(l => l.Name == addressBookName);
            if (list == null)
            {
                list = new AddressList(addressBookName, OlAddressListType.olOutlookAddressList);
                Lists.Add(list);
            }
            AddressEntry entry = new AddressEntry(contact);
            list.AddressEntries.Add(entry);
            return entry;
        }
    }

    public class Application
    {
        public NameSpace GetNamespace(string type) { return new NameSpace(); }
    }

    public class ApplicationClass : Application { }

    public class NameSpace
    {
        internal NameSpace() { }

        public AddressLists AddressLists => StandInAddressBook.Lists;
        public SelectNamesDialog GetSelectNamesDialog() { return new SelectNamesDialog(); }
        public void Logoff() { }
    }

    public class SelectNamesDialog
    {
        internal SelectNamesDialog() { }

        public Recipients Recipients { get; } = new Recipients();
        public AddressList InitialAddressList { get; set; }
        public bool ShowOnlyInitialAddressList { get; set; }
        public bool AllowMultipleSelection { get; set; } = true;
        public OlRecipientSelectors NumberOfRecipientSelectors { get; set; } = OlRecipientSelectors.olShowTo;
        public string ToLabel { get; set; }

        // Shows the dialog: the picks become the recipients; true when it is closed with OK.
        public bool Display()
        {
            IEnumerable<AddressEntry> picks = StandInAddressBook.UserPicks?.Invoke(this);
            if (picks == null)
                return false;
            foreach (AddressEntry e in picks)
                Recipients.d_list.Add(new Recipient(e));
            return true;
        }
    }

    public class Recipients
    {
        internal readonly List<Recipient> d_list = new List<Recipient>();

        public int Count => d_list.Count;
        public Recipient this[int index] => d_list[index - 1];   // 1-based, as in Outlook
        public void Remove(int index) { d_list.RemoveAt(index - 1); }
    }

    public class Recipient
    {
        internal Recipient(AddressEntry entry) { AddressEntry = entry; }

        public int Type => 1;   // olTo: the dialog's only recipient selector here
        public AddressEntry AddressEntry { get; }
    }
}
