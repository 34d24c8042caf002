/*
 * Holds the user-facing strings for the test load lookup screen, registered by the Translation
 * attribute under "Common" and "TestLoadLookup". Init assigns default English text to every
 * property.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
    [Translation("Common", "TestLoadLookup")]
    public class TestLoadLookupTranslations : Translation
    {
        /// <summary>
        /// Declared apart from the properties region, but it reads and writes through the same
        /// base-class Get and Set as the other properties. Its default is the validation message
        /// assigned in Init.
        /// </summary>
        public string SelectedLoadInvalid
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        #region overriden members

        /// <summary>
        /// Assigns one default to each of the fifteen string properties declared in this class,
        /// going through their setters.
        /// </summary>
        protected override void Init()
        {
            Title = "Test load lookup";
            
            RevertSelection = "Revert selection";
            ShowCorrectOnly = "Show Correct Only";
            ShowAll = "Show All";

            IssueDate = "Issue date";
            DueDate = "Due date";
            Nominal = "Nominal";
            Cmv = "CMV";
            Order = "Order";
            Description = "Description";
            RequiredLoad = "Required load";
            SelectedLoad = "Selected load";
            SelectedLoadInvalid = "Selection must match test load";
            Pin = "Pin";
            Unpin = "Unpin";
        }

        #endregion
        #region properties

        /// <summary>
        /// Every getter and setter calls the base Get and Set without arguments, so none of these
        /// properties declares a backing field of its own.
        /// </summary>
        public string Title { get { return Get(); } set { Set(value); } }
        public string Nominal { get { return Get(); } set { Set(value); } }
        public string Cmv { get { return Get(); } set { Set(value); } }
        public string Order { get { return Get(); } set { Set(value); } }
        public string Description { get { return Get(); } set { Set(value); } }
        public string DueDate { get { return Get(); } set { Set(value); } }
        public string IssueDate { get { return Get(); } set { Set(value); } }
        public string RequiredLoad { get { return Get(); } set { Set(value); } }
        public string SelectedLoad { get { return Get(); } set { Set(value); } }
        public string RevertSelection { get { return Get(); } set { Set(value); } }
        public string ShowCorrectOnly { get { return Get(); } set { Set(value); } }
        public string ShowAll { get { return Get(); } set { Set(value); } }
        public string Pin { get { return Get(); } set { Set(value); } }
        public string Unpin { get { return Get(); } set { Set(value); } }
        #endregion
    }
}
