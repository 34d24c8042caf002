/*
 * Holds the default English captions for the customer screen as string properties, one per heading
 * or field label. No property has a backing field of its own: reads go through the inherited Get
 * and writes through Set, so the values live in the Translation base. Init fills each of the 22
 * properties with its default text. The class attribute tags this set with the two names "Common"
 * and "Customer".
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.Customer
{
    /// <summary>
    /// Translations for customer screen.
    /// </summary>
    [Translation("Common", "Customer")]
    public class CustomerTranslations : Translation
    {
        /// <summary>
        /// Header.
        /// </summary>
        public string Header
        {
            // Get and Set are called with no key, so every property below is the same pair and
            // differs only by its name. A new label needs this pair plus a default in Init.
            get { return Get(); }
            set { Set(value); }
        }

        public string CustomerInformation
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CustomerContactDetails
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string InternalMemo
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CustomerId
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// The four customer name captions differ only by their trailing number, matching the
        /// defaults "Customer Name 1" to "Customer Name 4" set in Init.
        /// </summary>
        public string CustomerName1
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CustomerName2
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CustomerName3
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CustomerName4
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Address1 to Address5 follow the same numbered pattern, with defaults "Address 1" to
        /// "Address 5".
        /// </summary>
        public string Address1
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Address2
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Address3
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Address4
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Address5
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string City
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string StateProvince
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string PostalCode
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Country
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ContactName
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Email
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Phone
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CustomerOrderNumber
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Each default goes through the property's setter, so it reaches the base through Set in
        /// the same way as any later assignment. A property left out here is not given a default by
        /// this class.
        /// </summary>
        protected override void Init()
        {
            Header = "Customer";
            CustomerInformation = "Customer Information";
            CustomerContactDetails = "Customer Contact Details";
            InternalMemo = "Internal Memo";
            CustomerId = "Customer ID";
            CustomerName1 = "Customer Name 1";
            CustomerName2 = "Customer Name 2";
            CustomerName3 = "Customer Name 3";
            CustomerName4 = "Customer Name 4";
            Address1 = "Address 1";
            Address2 = "Address 2";
            Address3 = "Address 3";
            Address4 = "Address 4";
            Address5 = "Address 5";
            City = "City";
            // One caption joins both words with a slash, so a single field label covers both state
            // and province.
            StateProvince = "State/Province";
            PostalCode = "Postal Code";
            Country = "Country";
            ContactName = "Contact Name";
            Email = "Email";
            Phone = "Phone";
            CustomerOrderNumber = "Customer Order Number";
        }
    }
}
