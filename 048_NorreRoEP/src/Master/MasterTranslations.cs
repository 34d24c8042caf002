/*
 * Supplies the display texts for the EP master certificate screens as string properties on a
 * Translation subclass. Each property reads and writes through the base class's Get and Set. Init
 * assigns the English default for every one of them, so the values a view binds to come from that
 * override. The class also implements ICertificateTranslations, and EpMainHeaderContentModel
 * builds its certificate title from CertificateName through a new instance of it.
 */
using NorreRo.Engine.Translations;
using PRIRONOR.Translations;

namespace NorreRo.EP.Master
{
   [Translation("Ep", "Master")]
    public class MasterTranslations : Translation, ICertificateTranslations
       
    {
        #region Overrides of Translation

        /// <summary>
        /// Runs as the base class's initialisation hook and gives every property declared below a
        /// value, so a new property needs a matching line here or it gets no default.
        /// </summary>
        protected override void Init()
       {
            Title = "MiraCal+ : Pharmacopeia Certificate";
            CertificateName = "Pharmacopeia Certificate";
            CertificateId = "Certificate ID";
            SerialNumber = "Serial #";
            Class = "Class";
            Model = "Model";
            UnitOfMeasure = "Unit of measure";
            Range = "Range";
            Capacity = "Capacity";
            // Readability and Verification use the short symbols d and e, matching the DValue and
            // EValue that DeviceInfoViewModel copies into each device range.
            Readability = "d";
            Verification = "e";

            #region Notifications

            Notifications = "Notifications";
            Information = "Information";
            Warnings = "Warnings";
            Errors = "Errors";
            #endregion

        }
        #endregion


        #region Notifications

        public string Notifications
        {
            get => Get();
            set => Set(value);
        }

        public string Information {
            get => Get();
            set => Set(value);
        }

        public string Warnings {
            get => Get();
            set => Set(value);
        }

        public string Errors {
            get => Get();
            set => Set(value);
        }

        #endregion

        #region Props

        public string Title {
            get => Get();
            set => Set(value);
        }

        public string CertificateName {
            get => Get();
            set => Set(value);
        }
       
        public string CertificateId {
            get => Get();
            set => Set(value);
        }

        public string SerialNumber {
            get => Get();
            set => Set(value);
        }
        public string Model {
            get => Get();
            set => Set(value);
        }
        
        public string Class {
            get => Get();
            set => Set(value);
        }

        public string UnitOfMeasure {
            get => Get();
            set => Set(value);
        }

        public string Range {
            get => Get();
            set => Set(value);
        }

        public string Capacity {
            get => Get();
            set => Set(value);
        }

        public string Readability {
            get => Get();
            set => Set(value);
        }

        public string Verification {
            get => Get();
            set => Set(value);
        }

        #endregion
    }
}
