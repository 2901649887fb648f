// Stand-in for Microsoft.Office.Interop.Outlook (AddressLists, AddressList, MAPIFolder, AddressEntries, AddressEntry,
// ExchangeUser, ExchangeDistributionList, ContactItem): Outlook can't be had here. Written for PRIDALOR from its caller
// OutlookMgr; only the members it uses, plain in-memory classes that the host fills.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Unlike Outlook, where these objects come only from a running session, each class here is
    /// built with new and filled by the host.
    /// </summary>
    public class AddressLists
    {
        internal readonly List<AddressList> d_lists = new List<AddressList>();

        public int Count => d_lists.Count;
        /// <summary>
        /// An index outside 1 to Count throws ArgumentOutOfRangeException from the list here, where
        /// Outlook raises a COM error.
        /// </summary>
        public AddressList this[int index] => d_lists[index - 1];   // 1-based
        public void Add(AddressList list) { d_lists.Add(list); }
    }

    public class AddressList
    {
        public AddressList(string name, OlAddressListType type)
        {
            Name = name;
            AddressListType = type;
        }

        public string Name { get; }
        public OlAddressListType AddressListType { get; }
        public AddressEntries AddressEntries { get; } = new AddressEntries();

        // Only an Outlook contacts list has a contacts folder; its address book name is the list's name.
        public MAPIFolder GetContactsFolder()
        {
            return AddressListType == OlAddressListType.olOutlookAddressList ? new MAPIFolder(Name) : null;
        }
    }

    public class MAPIFolder
    {
        internal MAPIFolder(string addressBookName) { AddressBookName = addressBookName; }

        public string AddressBookName { get; }
    }

    public class AddressEntries
    {
        internal readonly List<AddressEntry> d_list = new List<AddressEntry>();

        public int Count => d_list.Count;
        public AddressEntry this[int index] => d_list[index - 1];   // 1-based
        public void Add(AddressEntry entry) { d_list.Add(entry); }
    }

    public class AddressEntry
    {
        private readonly ContactItem d_contact;

        public AddressEntry(string name, OlAddressEntryUserType userType)
        {
            Name = name;
            AddressEntryUserType = userType;
        }

        // The entry of an Outlook contact.
        public AddressEntry(ContactItem contact) : this(contact.FullName, OlAddressEntryUserType.olOutlookContactAddressEntry)
        {
            d_contact = contact;
            Address = contact.Email1Address;
            Type = contact.Email1AddressType;
        }

        public string Name { get; set; }
        public string Address { get; set; }
        public string Type { get; set; }   // address type, e.g. "SMTP", "EX", "Mobile"
        public OlAddressEntryUserType AddressEntryUserType { get; }
        /// <summary>
        /// Always an empty collection here, even for entries that are not groups, where Outlook
        /// gives null.
        /// </summary>
        public AddressEntries Members { get; } = new AddressEntries();   // a group's members

        public ContactItem GetContact() { return d_contact; }
        public ExchangeUser GetExchangeUser() { return this as ExchangeUser; }
        public ExchangeDistributionList GetExchangeDistributionList() { return this as ExchangeDistributionList; }
    }

    public class ExchangeUser : AddressEntry
    {
        public ExchangeUser(string name) : base(name, OlAddressEntryUserType.olExchangeUserAddressEntry) { Type = "EX"; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string StreetAddress { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string PrimarySmtpAddress { get; set; }
    }

    public class ExchangeDistributionList : AddressEntry
    {
        public ExchangeDistributionList(string name) : base(name, OlAddressEntryUserType.olExchangeDistributionListAddressEntry) { Type = "EX"; }
    }

    public class ContactItem
    {
        public string FullName { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Email1Address { get; set; }
        public string Email1DisplayName { get; set; }
        public string Email1AddressType { get; set; }
    }
}
