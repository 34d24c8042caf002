/*
 * Holds the default English error texts for the customer contact fields. They are read and written
 * through the inherited Get and Set in the same way as the screen labels, and Init sets all seven
 * defaults.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.Customer
{
    /// <summary>
    /// Translations for validation.
    /// </summary>
    [Translation("Common", "Customer-Validation")]
    public class CustomerValidationTranslations : Translation
    {
        /// <summary>
        /// Contact name is required.
        /// </summary>
        public string ContactNameRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ContactNameToLong
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string EmailToLong
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string EmailInvalid
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string PhoneInvalid
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string OrderNumberInvalid
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string InernalMemoToLong
        {
            get { return Get(); }
            set { Set(value); }
        }

        protected override void Init()
        {
            // The limits named in these texts are only words in the messages, and nothing in this
            // class checks a length. ContactNameToLong and EmailToLong share the same 50-character
            // wording, while the phone and order number texts state limits of 30 and 20
            // characters.
            ContactNameRequired = "Contact name is required.";
            ContactNameToLong = "Maximum of 50 alphanumeric characters allowed.";
            EmailToLong = "Maximum of 50 alphanumeric characters allowed.";
            EmailInvalid = "Invalid e-mail address.";
            PhoneInvalid = "Maximum of 30 alphanumeric characters allowed.";
            OrderNumberInvalid = "Maximum of 20 alphanumeric characters allowed.";
            // The memo text names the largest limit, 500 characters.
            InernalMemoToLong = "Maximum of 500 alphanumeric characters allowed.";
        }
    }
}
