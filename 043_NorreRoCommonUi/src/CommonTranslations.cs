/*
 * Defines the "Common" set of UI strings shared across screens, such as buttons, dialog answers
 * and notification headings, as a Translation subclass. Each string property forwards to the base
 * class's Get and Set with a key equal to the property name. Init assigns the English text through
 * those same setters. Adding a string therefore needs a new property with a matching key and an
 * assignment in Init.
 */
namespace NorreRo.CommonUi
{
    using PRIRONOR.Translations;

    [TranslationAttribute("Common", "Common")]
    public class CommonTranslations : Translation
    {
        /// <summary>
        /// Fills every key with its English default by going through the property setters, so the
        /// keys written here are the same ones the getters read back.
        /// </summary>
        protected override void Init()
        {
            CertificateId = "Certificate ID";
            Ok = "Ok";
            Cancel = "Cancel";
            Finish = "Finish";
            Suspend = "Suspend";
            Next = "Next";
            Back = "Back";
            Yes = "Yes";
            No = "No";
            AsLeft = "As left";
            TestingFinished = "Testing Finished";
            SaveAndClose = "Save & Close";
            Notifications = "Notifications";
            Information = "Information";
            Warnings = "Warnings";
            Errors = "Errors";
        }

        /// <summary>
        /// The key in the getter must match the one in the setter; otherwise this property would
        /// read a different entry than it writes.
        /// </summary>
        public string CertificateId
        {
            get => Get("CertificateId");
            set => Set(value, "CertificateId");
        }

        public string Ok
        {
            get => Get("Ok");
            set => Set(value, "Ok");
        }
        public string Cancel
        {
            get => Get("Cancel");
            set => Set(value, "Cancel");
        }

        public string Finish
        {
            get => Get("Finish");
            set => Set(value, "Finish");
        }
        public string Suspend
        {
            get => Get("Suspend");
            set => Set(value, "Suspend");
        }
        public string Next
        {
            get => Get("Next");
            set => Set(value, "Next");
        }
        public string Back
        {
            get => Get("Back");
            set => Set(value, "Back");
        }

        public string Yes
        {
            get => Get("Yes");
            set => Set(value, "Yes");
        }
        public string No
        {
            get => Get("No");
            set => Set(value, "No");
        }

        public string AsLeft
        {
            get => Get("AsLeft");
            set => Set(value, "AsLeft");
        }

        public string TestingFinished
        {
            get => Get("TestingFinished");
            set => Set(value, "TestingFinished");
        }

        public string SaveAndClose
        {
            get => Get("SaveAndClose");
            set => Set(value, "SaveAndClose");
        }

        public string Notifications
        {
            get => Get("Notifications");
            set => Set(value, "Notifications");
        }

        public string Information
        {
            get => Get("Information");
            set => Set(value, "Information");
        }

        public string Warnings
        {
            get => Get("Warnings");
            set => Set(value, "Warnings");
        }

        /// <summary>
        /// Like the other properties, Errors keeps no text of its own; its value sits under the
        /// "Errors" key in the base class.
        /// </summary>
        public string Errors
        {
            get => Get("Errors");
            set => Set(value, "Errors");
        }

    }
}
