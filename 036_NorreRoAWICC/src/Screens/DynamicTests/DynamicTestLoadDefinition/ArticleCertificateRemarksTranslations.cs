/*
 * Supplies the default English text for a dialog that asks why eccentricity testing can be skipped
 * for a dynamic test load. The text is a title, a prompt, two predefined reasons, an "Other"
 * choice and an OK label. Init assigns every default through the property setters, and each
 * property reads and writes its text through the base class's Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition
{
    [Translation("Awicc", "Article-CertificateRemarks")]
    public class ArticleCertificateRemarksTranslations : Translation
    {
        protected override void Init()
        {
            Title = "Certificate remarks";
            Description = "Provide a reason why Eccentricity testing is not required for Dynamic Test Load:";
            // This is one of two predefined reasons, PhysicalGuides being the other, and Other
            // covers any reason outside them.
            PackageWideEnough = "The package is wide enough to occupy most of the lane, precluding the ability to test effectively test it in the left or right band.";
            PhysicalGuides = "Physical guides/rails orient all loads to the center band";
            Other = "Other";
            Ok = "Ok";
        }

        public string Title
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Description
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string PackageWideEnough
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string Other
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Ok
        {
            get { return Get(); }
            set { Set(value);}
        }

        public string PhysicalGuides
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
