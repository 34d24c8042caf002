namespace NorreRo.TCC.Screens.DSensCalibration
{
    using PRIRONOR.Translations;

    /// <summary>
    /// Translation provider for Digital Polarized sensor calibration screen
    /// </summary>
    [Translation("TCC", "DSensScreen")]
    public class DSensScreenTranslations : global::PRIRONOR.Translations.Translation
    {
        /// <summary>
        /// Initialize's the screen translations
        /// </summary>
        protected override void Init()
        {
            // These English texts are set in Init as defaults; the Translation attribute binds
            // them to the TCC and DSensScreen keys.
            this.Header =
                "Digital Polarized Sensor Calibration";
            // The title names only the UPol polarization mode.
            this.ContentTitle =
                "Polarization mode: UPol";
            this.SetPolarization =
                "Set polarization";
            // Units are written in square brackets inside column headers, such as voltage in mV.
            this.Voltage =
                "voltage [mV]";
            this.Mean =
                "Mean";
            this.RandomError =
                "Random error";
            // The DMM columns show a current calculated from the DMM reading next to the voltage
            // the DMM measured.
            this.CalculatedCurrentValueDMM =
                "Calculated current value DMM [µA]";
            this.ValueMeasuredByDMM =
                "DMM Value [mV]";
            // The sensor reports current in µA, while the DMM reports voltage in mV.
            this.ValueMeasuredBySensor =
                "Sensor Value [µA]";
            this.Error =
                "Error";
            this.Limit =
                "Limit";
            this.Status =
                "Status";
            this.MeasurementUncertainty =
                "Measurement uncertainty";
            this.PolarizationGain =
                "Polarization gain";
            this.PolarizationOffset =
                "Polarization offset";
            this.MeasurementGain =
                "Measurement gain";
            this.MeasurementOffset =
                "Measurement offset";
            // MPE is kept as its abbreviation and is also the prefix of both MPE headings below.
            this.MPE = 
                "MPE";
            this.PolarizationVoltageMPE =
                "Polarization Voltage MPE";
            // The polarization gain limit is relative to the setting, for example ± 5 mV at a 1000
            // mV setting.
            this.PolarizationGainError =
                "Gain Error: ± 0.5% of setting";
            // The offset limit is a fixed ± 1 mV and is applied in addition to the gain limit.
            this.PolarizationOffsetError =
                "Offset Error: ± 1 mV"; 
            this.CurrentMeasurementMPE =
                "Current Measurement MPE";
            // The measurement gain limit is relative to the reading, for example ± 0.5 µA at a 100
            // µA reading.
            this.MeasurementGainError =
                "Gain Error: ± 0.5% of reading";
            // The current offset limit is a fixed ± 0.12 µA, whatever the reading.
            this.MeasurementOffsetError =
                "Offset Error: ± 0.12 µA";
            // The unit texts are kept apart from the headings so values can be shown with their
            // unit.
            this.MiliVoltUnit =
                "mV";
            this.MicroAmpereUnit =
                "µA";
            this.Results =
                "Results";
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Header property
        /// </summary>
        public string Header
        {
            get
            {
                // Each getter reads the stored text by a key equal to the property name; renaming
                // the property without its key would break the lookup.
                return this.Get("Header");
            }

            set
            {
                // The setter writes under the same key the getter reads, so the text set in Init
                // is the one shown until it is replaced.
                this.Set(value, "Header");
            }
        }
        /// <summary>
        /// Gets or sets the ContentTitle property
        /// </summary>
        public string ContentTitle
        {
            get
            {
                return this.Get("ContentTitle");
            }

            set
            {
                this.Set(value, "ContentTitle");
            }
        }
        /// <summary>
        /// Gets or sets the SetPolarization property
        /// </summary>
        public string SetPolarization
        {
            get
            {
                return this.Get("SetPolarization");
            }

            set
            {
                this.Set(value, "SetPolarization");
            }
        }
        /// <summary>
        /// Gets or sets the Voltage property
        /// </summary>
        public string Voltage
        {
            get
            {
                return this.Get("Voltage");
            }

            set
            {
                this.Set(value, "Voltage");
            }
        }
        /// <summary>
        /// Gets or sets the Mean property
        /// </summary>
        public string Mean
        {
            get
            {
                return this.Get("Mean");
            }

            set
            {
                this.Set(value, "Mean");
            }
        }
        /// <summary>
        /// Gets or sets the RandomError property
        /// </summary>
        public string RandomError
        {
            get
            {
                return this.Get("RandomError");
            }

            set
            {
                this.Set(value, "RandomError");
            }
        }
        /// <summary>
        /// Gets or sets the CalculatedCurrentValueDMM property
        /// </summary>
        public string CalculatedCurrentValueDMM
        {
            get
            {
                return this.Get("CalculatedCurrentValueDMM");
            }

            set
            {
                this.Set(value, "CalculatedCurrentValueDMM");
            }
        }
        /// <summary>
        /// Gets or sets the ValueMeasuredByDMM property
        /// </summary>
        public string ValueMeasuredByDMM
        {
            get
            {
                return this.Get("ValueMeasuredByDMM");
            }

            set
            {
                this.Set(value, "ValueMeasuredByDMM");
            }
        }
        /// <summary>
        /// Gets or sets the ValueMeasuredBySensor property
        /// </summary>
        public string ValueMeasuredBySensor
        {
            get
            {
                return this.Get("ValueMeasuredBySensor");
            }

            set
            {
                this.Set(value, "ValueMeasuredBySensor");
            }
        }
        /// <summary>
        /// Gets or sets the Error property
        /// </summary>
        public string Error
        {
            get
            {
                return this.Get("Error");
            }

            set
            {
                this.Set(value, "Error");
            }
        }
        /// <summary>
        /// Gets or sets the Limit property
        /// </summary>
        public string Limit
        {
            get
            {
                return this.Get("Limit");
            }

            set
            {
                this.Set(value, "Limit");
            }
        }
        /// <summary>
        /// Gets or sets the Status property
        /// </summary>
        public string Status
        {
            get
            {
                return this.Get("Status");
            }

            set
            {
                this.Set(value, "Status");
            }
        }
        /// <summary>
        /// Gets or sets the MeasurementUncertainty property
        /// </summary>
        public string MeasurementUncertainty
        {
            get
            {
                return this.Get("MeasurementUncertainty");
            }

            set
            {
                this.Set(value, "MeasurementUncertainty");
            }
        }
        /// <summary>
        /// Gets or sets the PolarizationGain property
        /// </summary>
        public string PolarizationGain
        {
            get
            {
                return this.Get("PolarizationGain");
            }

            set
            {
                this.Set(value, "PolarizationGain");
            }
        }
        /// <summary>
        /// Gets or sets the PolarizationOffset property
        /// </summary>
        public string PolarizationOffset
        {
            get
            {
                return this.Get("PolarizationOffset");
            }

            set
            {
                this.Set(value, "PolarizationOffset");
            }
        }
        /// <summary>
        /// Gets or sets the MeasurementGain property
        /// </summary>
        public string MeasurementGain
        {
            get
            {
                return this.Get("MeasurementGain");
            }

            set
            {
                this.Set(value, "MeasurementGain");
            }
        }
        /// <summary>
        /// Gets or sets the MeasurementOffset property
        /// </summary>
        public string MeasurementOffset
        {
            get
            {
                return this.Get("MeasurementOffset");
            }

            set
            {
                this.Set(value, "MeasurementOffset");
            }
        }
        /// <summary>
        /// Gets or sets the MPE
        /// </summary>
        public string MPE
        {
            get
            {
                // The key is a literal string, so it must match the property name and the Init
                // assignment exactly.
                return this.Get("MPE");
            }

            set
            {
                this.Set(value, "MPE");
            }
        }
        /// <summary>
        /// Gets or sets the PolarizationVoltageMPE property
        /// </summary>
        public string PolarizationVoltageMPE
        {
            get
            {
                return this.Get("PolarizationVoltageMPE");
            }

            set
            {
                this.Set(value, "PolarizationVoltageMPE");
            }
        }
        /// <summary>
        /// Gets or sets the PolarizationGainError property
        /// </summary>
        public string PolarizationGainError
        {
            get
            {
                return this.Get("PolarizationGainError");
            }

            set
            {
                this.Set(value, "PolarizationGainError");
            }
        }
        /// <summary>
        /// Gets or sets the PolarizationOffsetError property
        /// </summary>
        public string PolarizationOffsetError
        {
            get
            {
                return this.Get("PolarizationOffsetError");
            }

            set
            {
                this.Set(value, "PolarizationOffsetError");
            }
        }
        /// <summary>
        /// Gets or sets the CurrentMeasurementMPE property
        /// </summary>
        public string CurrentMeasurementMPE
        {
            get
            {
                return this.Get("CurrentMeasurementMPE");
            }

            set
            {
                this.Set(value, "CurrentMeasurementMPE");
            }
        }
        /// <summary>
        /// Gets or sets the MeasurementGainError property
        /// </summary>
        public string MeasurementGainError
        {
            get
            {
                return this.Get("MeasurementGainError");
            }

            set
            {
                this.Set(value, "MeasurementGainError");
            }
        }
        /// <summary>
        /// Gets or sets the MeasurementOffsetError property
        /// </summary>
        public string MeasurementOffsetError
        {
            get
            {
                return this.Get("MeasurementOffsetError");
            }

            set
            {
                this.Set(value, "MeasurementOffsetError");
            }
        }
        /// <summary>
        /// Gets or sets the MiliVoltUnit property
        /// </summary>
        public string MiliVoltUnit
        {
            get
            {
                return this.Get("MiliVoltUnit");
            }

            set
            {
                this.Set(value, "MiliVoltUnit");
            }
        }
        /// <summary>
        /// Gets or sets the MicroAmpereUnit property
        /// </summary>
        public string MicroAmpereUnit
        {
            get
            {
                return this.Get("MicroAmpereUnit");
            }

            set
            {
                this.Set(value, "MicroAmpereUnit");
            }
        }
        /// <summary>
        /// Gets or sets the Results
        /// </summary>
        public string Results
        {
            get
            {
                // Results closes the list; any new text needs a property with a matching key and a
                // default set in Init.
                return this.Get("Results");
            }

            set
            {
                this.Set(value, "Results");
            }
        }

        #endregion
    }
}
