/*
 * Holds the English display strings for the master screen of the automatic weighing instrument
 * certificate, tagged with "Awicc" and "Master", as string properties whose values are stored
 * through the base class's Get and Set. Init writes a default into every property through its
 * setter. There is no other logic here, so each text a screen shows comes straight from the
 * property it binds to.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Master
{
    [Translation("Awicc", "Master")]
    public class MasterTranslations : Translation
    {
        public string Title { get => Get(); set => Set(value); }
        
        public string CertificateName { get => Get(); set => Set(value); }
        public string CertificateId { get => Get(); set => Set(value); }
        public string StaticTests { get => Get(); set => Set(value); }

        public string Lane { get => Get(); set => Set(value); }
        public string Conveyor { get => Get(); set => Set(value); }
        public string Selected { get => Get(); set => Set(value); }

        public string SerialNumber { get => Get(); set => Set(value); }
        public string Model { get => Get(); set => Set(value); }
        public string Class { get => Get(); set => Set(value); }
        public string AWIType { get => Get(); set => Set(value); }
        public string UnitOfMeasure { get => Get(); set => Set(value); }
        public string LanesConveyors { get => Get(); set => Set(value); }
        public string BiDirectional { get => Get(); set => Set(value); }
        public string Outbound { get => Get(); set => Set(value); }
        public string Inbound { get => Get(); set => Set(value); }
        public string Notifications { get => Get(); set => Set(value); }
        public string Information { get => Get(); set => Set(value); }
        public string Warnings { get => Get(); set => Set(value); }
        public string Errors { get => Get(); set => Set(value); }

        /// <summary>
        /// StageTitle is a composite format string with two slots: the first argument comes first
        /// and the second follows in parentheses, so "X" and "Y" give "X (Y)".
        /// </summary>
        public string AsFound { get => Get(); set => Set(value); }
        public string AsLeft { get => Get(); set => Set(value); }
        public string StageTitle { get => Get(); set => Set(value); }

        /// <summary>
        /// One display name per weight unit, each a plain word with no abbreviation.
        /// </summary>
        public string Gram { get => Get(); set => Set(value); }
        public string Kilogram { get => Get(); set => Set(value); }
        public string Pound { get => Get(); set => Set(value); }
        public string Microgram { get => Get(); set => Set(value); }
        public string Ounce { get => Get(); set => Set(value); }
        public string Carat { get => Get(); set => Set(value); }
        public string Milligram { get => Get(); set => Set(value); }
        public string Ton { get => Get(); set => Set(value); }

        /// <summary>
        /// Unlike the properties above, these five pass their own name to Get and Set through
        /// nameof, so renaming a property also renames the key it is stored under.
        /// </summary>
        public string Range { get => Get(nameof(Range)); set => Set(value, nameof(Range)); }
        public string D { get => Get(nameof(D)); set => Set(value, nameof(D)); }
        public string HighResolution { get => Get(nameof(HighResolution)); set => Set(value, nameof(HighResolution)); }
        public string E { get => Get(nameof(E)); set => Set(value, nameof(E)); }
        public string Capacity { get => Get(nameof(Capacity)); set => Set(value, nameof(Capacity)); }
                
        /// <summary>
        /// All 36 properties above get a value here. A property added to the class needs its own
        /// line here too, or this class gives it no default.
        /// </summary>
        protected override void Init()
        {
            Title = "MiraCal+ :: AWICC";
            CertificateName = "Automatic Weighing Instrument Calibration Certificate";
            CertificateId = "Certificate ID";
            StaticTests = "Static Tests";
            Lane = "Lane";
            Conveyor = "Conveyor";
            Selected = "Selected";
            SerialNumber = "Serial #";
            Class = "Class";
            Model = "Model";
            AWIType = "AWI Type";
            UnitOfMeasure = "Unit of measure";
            LanesConveyors = "Lanes : Conveyors";
            BiDirectional = "Bidirectional";
            // Both values begin with the " / " separator, so whatever displays them gets " /
            // Inbound" or " / Outbound" rather than a bare word.
            Inbound = " / Inbound";
            Outbound = " / Outbound";
            Notifications = "Notifications";
            Information = "Information";
            Warnings = "Warnings";
            Errors = "Errors";

            AsFound = "As Found";
            AsLeft = "As Left";
            StageTitle = "{0} ({1})";

            Gram = "Gram";
            Kilogram = "Kilogram";
            Pound = "Pound";
            Microgram = "Microgram";
            Ounce = "Ounce";
            Carat = "Carat";
            Milligram = "Milligram";
            Ton = "Ton";
            Range = "Range";
            HighResolution = "High Res";
            D = "d";
            E = "e";
            Capacity = "Capacity";
        }
    }
}
